/*
 * Signs strings and checks their signatures with a certificate's RSA key, using SHA-256 and PKCS#1
 * v1.5 padding. SignStringData turns the UTF-8 bytes into a signature, then Base64, then
 * URL-encodes it; ValidateStringSignature runs the same steps in reverse before verifying. Both
 * methods report any failure as null or false instead of throwing. The static SignatureHelper can
 * be replaced by another ISignatureHelper.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;

namespace OceanSync.Core.Model
{
    public static class DtoDataValidator
    {
        /// <summary>
        /// This is a public mutable static, so replacing it changes signing and verification for
        /// every caller in the process.
        /// </summary>
        public static ISignatureHelper SignatureHelper = new SignatureHelper();

        public static bool ValidateStringSignature(X509Certificate2 cert, string stringData,
            string signature = null)
        {
            try
            {
                // A null or malformed signature makes the Base64 decode throw, and the catch turns
                // that into false.
                signature = HttpUtility.UrlDecode(signature);
                var originalBytes = Encoding.UTF8.GetBytes(stringData);
                var signatureBytes = Convert.FromBase64String(signature);
                return SignatureHelper.VerifyData(cert, originalBytes, 
                    signatureBytes,HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            }
            catch (Exception)
            {
            }

            return false;
        }

        public static string SignStringData(X509Certificate2 cert, string strData)
        {
            try
            {
                var byteArrayToSign = Encoding.UTF8.GetBytes(strData);
                var signature = SignatureHelper.SignData(cert, byteArrayToSign,HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var base64 = Convert.ToBase64String(signature);
                // URL-encoding turns the Base64 characters '+', '/' and '=' into percent escapes,
                // which UrlDecode in ValidateStringSignature reverses.
                return HttpUtility.UrlEncode(base64);
            }
            catch (Exception)
            {
            }

            // A null result covers any failure, for example a certificate that has no private key.
            return null;
        }
    }    
    
    public class SignatureHelper : ISignatureHelper
    {
        public bool VerifyData(X509Certificate2 cert, byte[] objectByteArray,  byte[] signatureBytes, HashAlgorithmName hashAlgo, RSASignaturePadding padding)
        {
            // Verification needs only the public key, so a certificate without its private key
            // will do.
            using var rsa = cert.GetRSAPublicKey();
            return rsa.VerifyData(objectByteArray, signatureBytes, hashAlgo, padding);
        }

        public byte[] SignData(X509Certificate2 cert, byte[] objectToByteArray,  HashAlgorithmName hashAlgo, RSASignaturePadding padding)
        {
            using var rsa = cert.GetRSAPrivateKey();
            return rsa.SignData(objectToByteArray, hashAlgo, padding);
        }
    }
}
