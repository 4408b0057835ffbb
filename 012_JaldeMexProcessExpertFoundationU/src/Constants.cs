namespace JaldeMex.ProcessExpert.FoundationUtils
{
  using System;
  using JaldeMex.ProcessExpert.Branding;

  /// <summary>
  /// Constants
  /// </summary>
  public static class Constants
  {
    /// <summary>
    /// Company attribute <value>JaldeMex</value>.
    /// </summary>
    public const string Company = "JaldeMex";

    /// <summary>
    /// Constant variable for server configuration extension.
    /// </summary>
    public const string ServerConfigurationExtension = "ServerConfigExtensions";

    /// <summary>
    /// Constant variable for "Installed and Available Extensions:".
    /// </summary>
    public const string InstalledAndAvailable = "Installed and Available Extensions:";

    /// <summary>
    /// Constant variable for "Installed and Not Available Extensions:".
    /// </summary>
    public const string InstalledAndNotAvailable = "Installed and Not Available Extensions:";

    /// <summary>
    /// Constant variable for "Nil".
    /// </summary>
    public const string Nil = "NIL";

    /// <summary>
    /// Constant variable for "Server Configuration Extensions:".
    /// </summary>
    public const string ServerConfigExt = "Server Configuration Extensions:";

    /// <summary>
    /// Constant variable for "VM Extensions:".
    /// </summary>
    public const string VmExt = "VM Extensions:";

    /// <summary>
    /// Constant variable for "VMFolderExtensions".
    /// </summary>
    public const string VmExtension = "VMFolderExtensions";

    /// <summary>
    /// Constant variable for "ExtensionBackup".
    /// </summary>
    public const string ExtensionsBackup = "ExtensionBackup";

    /// <summary>
    /// Constant variable for "UserExtensions.xml".
    /// </summary>
    public const string UserExtensionPath = "UserExtensions.xml";
    
    /// <summary>
    /// Server Manager Service Name
    /// </summary>
    public const string ServerManagerService = "SE-ServerManager-EcoStruxureProcessExpert";

    /// <summary>
    /// System Server Exe Path
    /// </summary>
    public const string ServerExePath = "SystemServer.exe";

    /// <summary>
    /// The service controller exe path
    /// </summary>
    public static readonly string SCEXEPath = @"C:\Windows\system32\sc.exe";

    /// <summary>
    /// Service Autostart registry path.
    /// </summary>
    public static readonly string ServiceAutoStartKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run\";

    /// <summary>
    /// Service Auto Start Key.
    /// </summary>
    public static readonly string ServiceAutoStartKey = "SystemServerConsole";

    /// <summary>
    /// Server Service Startup Type.
    /// </summary>
    public static readonly string ServerServiceStartupType = "ServerServiceStartupType";

    /// <summary>
    /// Product uses the dashboard name and can be reassigned at runtime; the ProductName* fields
    /// below use the app-data name and are fixed at type load.
    /// </summary>
    private static string product = BrandingResourceMapper.ProductNameForDashBoard + " " + BrandingResourceMapper.SoftwareVersion;

    private static string productName = BrandingResourceMapper.ProductNameForDashBoard;

    /// <summary>
    /// Gets Product name with version.
    /// </summary>
    public static readonly string ProductNameWithVersion = BrandingResourceMapper.ProductNameForAppData + " " + BrandingResourceMapper.SoftwareVersion;

    /// <summary>
    /// Gets Product name without version.
    /// </summary>
    public static readonly string ProductNameWithoutVersion = BrandingResourceMapper.ProductNameForAppData;

    /// <summary>
    /// Gets or sets product.
    /// </summary>
    public static string Product
    {
      get
      {
        return product;
      }

      set
      {
        product = value;
      }
    }

    /// <summary>
    /// Gets product name.
    /// </summary>
    public static string ProductName
    {
      get
      {
        return productName;
      }
    }

    /// <summary>
    /// Gets product and without version name.
    /// </summary>
    /// <param name="value">to validate configuration product,product name and without name version.</param>
    /// <returns>Product.</returns>
    public static string Get(string value)
    {
      // Matching is case-insensitive; ProductName is not reachable through this lookup, and any
      // other key, including null, gives null.
      string result = null;

      if (string.Compare(value, "Company", StringComparison.OrdinalIgnoreCase) == 0)
      {
        result = Company;
      }
      else if (string.Compare(value, "Product", StringComparison.OrdinalIgnoreCase) == 0)
      {
        // Returns the current value, so a change made through the Product setter shows in later
        // log output.
        result = Product;
      }
      else if (string.Compare(value, "ProductNameWithVersion", StringComparison.OrdinalIgnoreCase) == 0)
      {
        result = ProductNameWithVersion;
      }
      else if (string.Compare(value, "ProductNameWithoutVersion", StringComparison.OrdinalIgnoreCase) == 0)
      {
        result = ProductNameWithoutVersion;
      }
      else
      {
        result = null;
      }

      return result;
    }
  }
}
