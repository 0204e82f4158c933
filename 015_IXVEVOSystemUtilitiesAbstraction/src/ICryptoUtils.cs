/*
 * Contract to encrypt bytes with key text in PEM form and to read a named claim from a JWT.
 */
namespace IXVEVO.SystemUtilities.Abstractions
{
    public interface ICryptoUtils
    {
        byte[] Encrypt(string pemText, byte[] data);
        string GetClaimFromJwt(string jwt, string claimName, bool validateCert = true);

    }
}
