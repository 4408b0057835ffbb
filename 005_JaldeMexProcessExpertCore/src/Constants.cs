using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Constant definitions used in iEditLib
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The 'System' identifier
        /// </summary>
        public const string System = "$System";

        /// <summary>
        /// The 'name' property
        /// </summary>
        public const string Name = "$Name";

        /// <summary>
        /// The 'area' property
        /// </summary>
        public const string Area = "$Area";

        /// <summary>
        /// The 'version' label name.
        /// </summary>
        public const string VersionLabel = "Version";

        /// <summary>
        /// The allowed Path length.
        /// </summary>
        public const int FilepathAllowedLength = 255;

        /// <summary>
        /// Folder per row group label.
        /// </summary>
        public const string FolderPerRow = "FolderPerRow";

        /// <summary>
        /// File group label.
        /// </summary>
        public const string FileGroup = "File";

        /// <summary>
        /// Parent reference property
        /// </summary>
        public const string Parent = "Parent";

        /// <summary>
        /// The 'description' property
        /// </summary>
        public const string Description = "$Description";

        /// <summary>
        /// Holds hot-fix key value
        /// </summary>
        public readonly static string HotFixKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\JaldeMex\" + BrandingResourceMapper.ProductNameForRegistry + @"\" + PesVersion;

        /// <summary>
        /// Holds hot-fix registry key value
        /// </summary>
        public readonly static string HotFixRegistryKey = @"SOFTWARE\JaldeMex\" + BrandingResourceMapper.ProductNameForRegistry + @"\" + PesVersion;

        /// <summary>
        /// Holds hot-fix key value for 64bit machines
        /// </summary>
        public readonly static string HotFixKey64Bit = @"HKEY_LOCAL_MACHINE\SOFTWARE\Wow6432Node\JaldeMex\" + BrandingResourceMapper.ProductNameForRegistry + @"\" + PesVersion;
        
        /// <summary>
        /// Holds registry key value for 64bit machines
        /// </summary>
        public readonly static string RegistryKey64Bit = @"SOFTWARE\Wow6432Node\JaldeMex\" + BrandingResourceMapper.ProductNameForRegistry + @"\" + PesVersion;
        
        /// <summary>
        /// The backslash path separator.
        /// </summary>
        public const string BackslashPathSeparator = @"\";

        /// <summary>
        /// Client frame lock for edition
        /// </summary>
        public const string EditorViewLock = "Exclusive frame lock for editor";

        /// <summary>
        /// Holds InterSystems database path
        /// </summary>
        public const string InterSystemsPath = @"SOFTWARE\Intersystems";

        /// <summary>
        /// Holds InterSystems configuration
        /// </summary>
        public const string InterSystemsConfiguration = @"SOFTWARE\InterSystems\Cache\Configurations\STRUXUREWARE" + "PEv461";

        /// <summary>
        /// Holds InterSystems configuration for 64bit machines
        /// </summary>
        public const string InterSystemsConfiguration64Bit = @"SOFTWARE\Wow6432Node\InterSystems\Cache\Configurations\STRUXUREWARE" + "PEv461";
        
        /// <summary>
        /// Version
        /// </summary>
        public const string Version = "Version";

        /// <summary>
        /// PES Version in xx.xx format
        /// </summary>
        public const string PesVersion = "04.70";

        /// <summary>
        /// EPE Version in xx.xx format
        /// NEVER CHANGE THIS VALUE! It was decided (3/2014) that we don't want to change because this value
        /// will be used in: Cache, database server names, Cache startup service, cachesys etc.
        /// </summary>
        public const string EpeVersion = "04.61";

        /// <summary>
        /// Release To Market string
        /// </summary>
        public const string ReleaseToMarket = "RTM";

        /// <summary>
        /// String used to separate the Name and Description of the file header info
        /// </summary>
        public const string Hyphen = " - ";

        /// <summary>
        /// File
        /// </summary>
        public const string File = "&File";

        /// <summary>
        /// File->Close menu path to be used with IMenuBarItemCommand
        /// </summary>
        public const string FileCloseMenuItemPath = "&Close";

        /// <summary>
        /// File->Exit menu path to be used with IMenuBarItemCommand
        /// </summary>
        public const string FileExitMenuItemPath = "E&xit";

        /// <summary>
        /// Edition occurs in the Global repository.
        /// </summary>
        public const string Global = "Global";

        /// <summary>
        /// Login client host name field for login token encryption
        /// </summary>
        public const string LoginTokenClientHostNameField = ":ClientHostName:";

        /// <summary>
        /// Internal session user name.
        /// Should be replaced in PES with a create anonymous session potentially restrained to specific paths.
        /// </summary>
        public const string InternalSessionUserName = "InternalSession";

        /// <summary>
        /// Constant for user info state key.
        /// </summary>
        public const string UserInfoStateKey = "UserInfoVisibilityState";

        /// <summary>
        /// Server Zero maintenance mode
        /// </summary>
        public const string ServerMaintenanceMode = "Maintenance";

        /// <summary>
        /// localhost format string
        /// </summary>
        public const string LocalHostFormat = "{0}.{1}.{2}.{3}";

        /// <summary>
        /// installRegistryPath
        /// </summary>
        public const string InstallRegistryPath = "installRegistryPath";

        /// <summary>
        /// Install64BitRegistryPath
        /// </summary>
        public const string Install64BitRegistryPath = "install64BitRegistryPath";

        /// <summary>
        /// nested context for the template context.
        /// </summary>
        public const string TemplateExplorerContext = "TemplateExplorer";

        /// <summary>
        /// nested context for the composite editor
        /// </summary>
        public const string CompositeEditorContext = "CompositeEditorViewModel";

        /// <summary>
        /// The facet editor context.
        /// </summary>
        public const string FacetEditorContext = "FacetEditorViewModel";

        /// <summary>
        /// The interface editor context.
        /// </summary>
        public const string InterfaceEditorContext = "InterfaceEditorViewModel";

        /// <summary>
        /// Min value for secure backup pwd length 
        /// </summary>
        public const int MinOfflinePasswordLength = 8;

        /// <summary>
        /// Max value for secure backup pwd length 
        /// </summary>
        public const int MaxOfflinePasswordLength = 16;
    }
}
