/*
 * Checks X.509 certificates for System.IdentityModel. Validate rejects a certificate that is
 * outside its validity dates, fails the platform's Verify check, or does not chain to one
 * particular issuer. That issuer is found in the Root store by the serial number given to the
 * constructor. Every failure throws SecurityTokenValidationException with the same message.
 * GetIssuer is an independent static helper that returns a certificate's direct issuer.
 */
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// This class validates certificates against a trusted issuer certificate identified by its serial number.
    /// </summary>
    public class CustomX509CertificateValidator : X509CertificateValidator
    {
        /// <summary>
        /// Serial number of the required issuer; it is looked up afresh on every validation.
        /// </summary>
        readonly string activeCertificateSerialNumber;

        public CustomX509CertificateValidator(string issuerCertificateSerialNumber)
        {
            activeCertificateSerialNumber = issuerCertificateSerialNumber;
        }

        /// <summary>
        /// Validiate the passed certificate.
        /// </summary>
        /// <param name="certificate">certificate to be validiated.</param>
        public override void Validate(X509Certificate2 certificate)
        {
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            // NotBefore and NotAfter are local times, like DateTime.Now. A certificate is accepted
            // at both its first and its last valid instant, since only strictly earlier or later
            // times fail.
            if (certificate.NotBefore > DateTime.Now || certificate.NotAfter < DateTime.Now)
            {
                throw new SecurityTokenValidationException("Certificate is not valid!");
            }

            // Verify builds and checks a chain under the platform's default policy; the
            // issuer-specific check runs only if this passes.
            if (!certificate.Verify())
            {
                throw new SecurityTokenValidationException("Certificate is not valid!");
            }

            if (CheckChainPolicyTrust(certificate) == false)
            {
                throw new SecurityTokenValidationException("Certificate is not valid!");
            }
        }

        /// <summary>
        /// Check the trust of chain by passing the valid certificate.
        /// </summary>
        /// <param name="certificate">certificate to be validiated for certificate chain policy.</param>
        /// <returns>false or true indicating the result of validation.</returns>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        private bool CheckChainPolicyTrust(X509Certificate2 certificate)
        {
            // A null from the lookup means the configured issuer is not in the Root store, and
            // validation fails.
            var issuer = SecurityHelper.FetchCertificateBySerialNumber(StoreName.Root, activeCertificateSerialNumber);
            if (issuer == null)
            {
                return false;
            }

            // This chain ignores revocation and tolerates an unknown root, so acceptance rests on
            // the thumbprint test in the return expression. The zero timeout stops it waiting on
            // network retrieval of missing certificates.
            var chain = new X509Chain
            {
                ChainPolicy =
               {
                RevocationMode = X509RevocationMode.NoCheck,
                RevocationFlag = X509RevocationFlag.ExcludeRoot,
                VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority,
                VerificationTime = DateTime.Now, // Adjust as needed
                UrlRetrievalTimeout = new TimeSpan(0, 0, 0)    // Adjust as needed
            }
            };

            // Adding the issuer to ExtraStore gives Build a place to find it while building the
            // chain.
            chain.ChainPolicy.ExtraStore.Add(issuer);

            // Validate chain
            return chain.Build(certificate) && chain.ChainElements.Cast<X509ChainElement>().Any(x => x.Certificate.Thumbprint == issuer.Thumbprint);
        }

        /// <summary>
        /// Get the certificate info for the specified certificate.
        /// </summary>
        /// <param name="leafCert">leaf certificate to be checked.</param>
        /// <returns>Certificate info.</returns>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public static X509Certificate2 GetIssuer(X509Certificate2 leafCert)
        {
            // A self-signed certificate, whose Subject and Issuer strings are equal, is its own
            // issuer and is returned unchanged.
            if (leafCert.Subject == leafCert.Issuer)
            {
                return leafCert;
            }

            X509Chain dryrun = new X509Chain()
            {
                ChainPolicy = { RevocationMode = X509RevocationMode.NoCheck },
            };

            // The Build result is ignored; the method only inspects the elements that were found.
            // For a leaf, an intermediate and a root the elements are leaf, intermediate, root,
            // and index 1, the intermediate, is returned. When no issuer is found the chain holds
            // only the leaf, and null is returned.
            dryrun.Build(leafCert);

            X509Certificate2 issuer = null;

            if (dryrun.ChainElements.Count > 1)
            {
                issuer = dryrun.ChainElements[1].Certificate;
            }

            dryrun.Reset();

            return issuer;
        }
    }
}
