/*
 * Holds a user's name and authorization string, both set through the constructor.
 */
namespace Chimera.Destinations.Tenzing
{
  public class TenzingUser
  {
    public string Name { get; set; }
    public string Authorization { get; set; } = "";

    public TenzingUser(string N, string A)
    {
      Name = N;
      Authorization = A;
    }
  }
}
