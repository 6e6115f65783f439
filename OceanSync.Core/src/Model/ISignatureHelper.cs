/*
 * Declares RSA signing and verification with a certificate: SignData returns signature bytes, and
 * VerifyData checks those bytes against the data using the hash and padding settings it is given.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace OceanSync.Core.Model;
public interface ISignatureHelper
{
  bool VerifyData(X509Certificate2 cert, byte[] objectByteArray, byte[] signatureBytes, HashAlgorithmName hashAlgo, RSASignaturePadding padding);

  byte[] SignData(X509Certificate2 cert, byte[] objectToByteArray, HashAlgorithmName hashAlgo, RSASignaturePadding padding);
}
