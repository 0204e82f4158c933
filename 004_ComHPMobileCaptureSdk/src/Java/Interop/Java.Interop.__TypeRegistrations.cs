/*
 * Registers empty package mappings with the type manager and offers a helper that maps a Java type
 * name to a .NET type, or to null.
 */
namespace Java.Interop {
	internal class __TypeRegistrations {
		public static void RegisterPackages ()
		{
			Java.Interop.TypeManager.RegisterPackages (
					new string[]{
					},
					new System.Converter<string, System.Type> [] {
					}
			);
		}
		private static System.Type Lookup (string[] mappings, string javaType)
		{
			var t = Java.Interop.TypeManager.LookupTypeMapping (mappings, javaType);
			return t == null ? null : System.Type.GetType (t);
		}
	}
}
