using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using OceanSync.Core.Model;

namespace OceanSync.Tests;

public class DtoDataValidatorTests
{
	[Fact]
	public void SignedBody_ValidatesOnlyUnchanged()
	{
		// same kind of certificate as CertificateHandler.BuildSelfSignedServerCertificate (its FriendlyName throws on Linux)
		using var rsa = RSA.Create(2048);
		var request = new CertificateRequest("CN=OceanSyncTest", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
		using var created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(1));
		using var cert = X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx, "pw"), "pw", X509KeyStorageFlags.UserKeySet);

		const string body = "{\"CommandId\":\"0a1b\",\"ReturnCode\":\"OK+/=\"}";
		var signature = DtoDataValidator.SignStringData(cert, body);
		var otherSignature = DtoDataValidator.SignStringData(cert, body + " ");

		Assert.True(DtoDataValidator.ValidateStringSignature(cert, body, signature));
		Assert.False(DtoDataValidator.ValidateStringSignature(cert, body.Replace("OK", "KO"), signature));
		Assert.False(DtoDataValidator.ValidateStringSignature(cert, body, otherSignature));
	}
}
