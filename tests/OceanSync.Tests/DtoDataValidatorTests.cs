using System.Security.Cryptography.X509Certificates;
using OceanSync.Core.Model;

namespace OceanSync.Tests;

public class DtoDataValidatorTests
{
	[Fact]
	public void SignedBody_ValidatesOnlyUnchanged()
	{
		// the certificate with its private key, as CertificateHandler loads it from the program's .pfx
		TestFolders.Use();
		var cert = CertificateHandler.GetCert();

		const string body = "{\"CommandId\":\"0a1b\",\"ReturnCode\":\"OK+/=\"}";
		var signature = DtoDataValidator.SignStringData(cert, body);
		var otherSignature = DtoDataValidator.SignStringData(cert, body + " ");

		Assert.True(DtoDataValidator.ValidateStringSignature(cert, body, signature));
		// the usual verifier holds only the public key
		using var publicOnly = X509CertificateLoader.LoadCertificate(cert.RawData);
		Assert.True(DtoDataValidator.ValidateStringSignature(publicOnly, body, signature));
		Assert.False(DtoDataValidator.ValidateStringSignature(cert, body.Replace("OK", "KO"), signature));
		Assert.False(DtoDataValidator.ValidateStringSignature(cert, body, otherSignature));
	}
}
