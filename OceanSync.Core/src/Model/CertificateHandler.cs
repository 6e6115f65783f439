/*
 * Supplies one process-wide X509 certificate that is kept as a .pfx file in the shared application
 * folder. GetCert loads that file once and caches the result in a static field. GetOrCreateCert
 * falls back to generating a new self-signed RSA certificate when the file is missing, and writes
 * both a password-protected PFX and a PEM-style .cer next to it. The newly generated certificate
 * is not put in the cache, so the next GetCert call reloads it from the PFX just written.
 */
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32.SafeHandles;
using OceanSync.Core.Helper;

namespace OceanSync.Core.Model
{
    public static class CertificateHandler
    {
        private static readonly string CertificateName = "oceansynccert";

        /// <summary>
        /// Set only by GetCert. Once set, it is returned without looking at the file again, so a
        /// later change to the PFX on disk goes unseen for the rest of the process.
        /// </summary>
        private static X509Certificate2 _certificate;

        public static X509Certificate2 GetCert()
        {
            if (_certificate != null)
                return _certificate;

            var filePath = Path.Join(AppDataFolderHelper.GetOceanSharedFolder(), $"{CertificateName}.pfx");
            if (File.Exists(filePath))
            {
                _certificate = new X509Certificate2(filePath, "<certificate-password>");
                return _certificate;
            }

            // GetOrCreateCert relies on this exact exception type to detect a missing file; other
            // load failures, such as a wrong password, propagate to the caller.
            throw new FileNotFoundException("Certificate does not exist");
        }

        public static X509Certificate2 GetOrCreateCert()
        {
            // Only FileNotFoundException is swallowed here, so any other error from loading an
            // existing file still reaches the caller.
            try
            {
                return GetCert();
            }
            catch (FileNotFoundException)
            {
            }
            
            var appFolder = AppDataFolderHelper.GetOceanSharedFolder();

            var filePathPfx = Path.Join(appFolder, $"{CertificateName}.pfx");
            var filePathCer = Path.Join(appFolder, $"{CertificateName}.cer");
            return BuildSelfSignedServerCertificate(filePathPfx, filePathCer);
        }

        public static X509Certificate2 BuildSelfSignedServerCertificate(string filePathPfx, string filePathCer)
        {
            var sanBuilder = new SubjectAlternativeNameBuilder();
            sanBuilder.AddIpAddress(IPAddress.Loopback);
            sanBuilder.AddIpAddress(IPAddress.IPv6Loopback);
            sanBuilder.AddDnsName("localhost");
            sanBuilder.AddDnsName(Environment.MachineName);

            var distinguishedName = new X500DistinguishedName($"CN={CertificateName}");

            using var rsa = RSA.Create(2048);
            var request = new CertificateRequest(distinguishedName, rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);

            request.CertificateExtensions.Add(
                new X509KeyUsageExtension(X509KeyUsageFlags.DataEncipherment | X509KeyUsageFlags.KeyEncipherment | X509KeyUsageFlags.DigitalSignature, false));

            // This OID is the server-authentication extended key usage.
            request.CertificateExtensions.Add(
                new X509EnhancedKeyUsageExtension(
                    new OidCollection {
                        new Oid("1.3.6.1.5.5.7.3.1")
                    }, false));

            request.CertificateExtensions.Add(sanBuilder.Build(critical: false));

            // Validity starts one day in the past so that clocks running slightly behind still
            // accept it, and it ends 3650 days (about ten years) from now.
            var certificate = request.CreateSelfSigned(new DateTimeOffset(DateTime.UtcNow.AddDays(-1)), new DateTimeOffset(DateTime.UtcNow.AddDays(3650)));
            certificate.FriendlyName = CertificateName;

            File.WriteAllBytes(filePathPfx, certificate.Export(X509ContentType.Pfx, "<certificate-password>"));
            // The .cer holds only the public certificate, as Base64 with line breaks between
            // BEGIN/END CERTIFICATE markers.
            File.WriteAllText(filePathCer, "-----BEGIN CERTIFICATE-----\r\n" + Convert.ToBase64String(certificate.Export(X509ContentType.Cert), Base64FormattingOptions.InsertLineBreaks) + "\r\n-----END CERTIFICATE-----");

            // The returned instance is re-imported from PFX bytes with UserKeySet, so its private
            // key is placed in the current user's key store.
            return new X509Certificate2(certificate.Export(X509ContentType.Pfx, "<certificate-password>"), "<certificate-password>", X509KeyStorageFlags.UserKeySet);
        }
        
    }
}
