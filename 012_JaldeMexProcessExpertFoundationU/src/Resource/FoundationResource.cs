/*
 * Holds fixed message texts and key names for server startup: certificate lookup and validation
 * messages, an IP format template, the product's registry base key, server configuration value
 * names, an internal session user name and a low disk space warning with its threshold.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils.Resource
{
using JaldeMex.ProcessExpert.Branding;

public static class FoundationResource
{
public const string NoCertificateFound = @"Unable to start server as Certificate is not found! Please generate and install the certificate using the Server Configuration-Wizard and try again";
public const string NoValidCertificate = @"Unable to start server as the installed Certificate is invalid! Please uninstall the certificate, then regenerate and install certificate again using the Server Configuration-Wizard and try again";
public const string NoRootCertificateFound = @"Unable to start server as Root CA Certificate is not found! Please generate and install the certificate using the Server Configuration-Wizard and try again";
public const string NoValidRootCertificate = @"Unable to start server as the installed Root CA Certificate is invalid! Please uninstall the certificate, then regenerate and install certificate again using the Server Configuration-Wizard and try again";

public const string CertGenLaunchMessage = "Please configure X.509 certificates for secure communication";
public const string ValidatingCertificate = "Finding and Validating {0} certificate";
public const string ValidationSuccess = "{0} certificate is validated";
public const string CertificateNotValid = "Certificate is not valid!";
/// <summary>
/// The four placeholders take the octets of a dotted IPv4 address, such as 192.168.0.1.
/// </summary>
public const string IpConfigurationFormat = "{0}.{1}.{2}.{3}";

/// <summary>
/// Built once at type initialization from the branding product name; the trailing backslash lets
/// subkeys or value names be appended directly.
/// </summary>
public static readonly string RegistryConfigBaseKey =
@"SOFTWARE\JaldeMex\" + BrandingResourceMapper.ProductNameForRegistry + @"\04.70\";

public const string ServerConfigMD5 = "ServerConfigKey";
public const string OverrideServerConfigMD5 = "OverrideServerConfigKey";

public const string IsSystemAndGlobalTemplateLevelSecured = "IsSystemAndGlobalTemplateLevelSecured";

public const string InternalSessionUserName = "InternalSession";

/// <summary>
/// In gigabytes; meant for the {3} placeholder of LowAvailableMemory.
/// </summary>
public const int RecommendedFreeSpace = 25;
/// <summary>
/// {0} is the free space in GB, {1} the disk name and {3} the recommended free GB.
/// </summary>
public const string LowAvailableMemory = "Only {0} GB of free space available on disk '{1}' of {2}. It is recommended to keep {3} GB free for VM-related processes.";
}
}
