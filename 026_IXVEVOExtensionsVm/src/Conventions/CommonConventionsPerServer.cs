namespace IXVEVO.ExtensionsVm.Conventions
{
    /// <summary>The conventions of the cloud server in use; UseServer names it (Pie, Stage or Prod).</summary>
    public class CommonConventionsPerServer
    {
        public static CommonConventionsPerServer Singleton { get; set; }

        public string UseServer { get; set; }
    }
}
