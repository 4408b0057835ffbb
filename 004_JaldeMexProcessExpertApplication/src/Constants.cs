using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea
{
    /// <summary>
    /// Class Constants defines the constants that are used within <see cref="ApplicationWorkArea"/>.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The stage
        /// </summary>
        public const string Stage = "Application";

        /// <summary>
        /// The application only work area context
        /// </summary>
        public const string ApplicationTemplateBrowserContext = "ApplicationTemplateBrowser";

        /// <summary>
        /// The valid model types filter
        /// </summary>
        public const string ValidApplicationTemplatesFilter = "ValidApplicationTemplates";

        /// <summary>
        /// The instance editor context
        /// </summary>
        public const string InstanceEditorContext = "InstanceEditor";

        /// <summary>
        /// The links editor context.
        /// </summary>
        public const string LinksEditorContext = "LinkEditor";

        /// <summary>
        /// The default category
        /// </summary>
        public const string DefaultCategory = "$System";

        /// <summary>
        /// The selection property
        /// </summary>
        public const string SelectionProperty = "$Selection";

        /// <summary>
        /// The instance unique identifier property
        /// </summary>
        public const string InstanceIdProperty = "$InstanceID";

        /// <summary>
        /// The ending statement separator character.
        /// </summary>
        public const char Semicolon = ';';

        /// <summary>
        /// The Assignment operator character.
        /// </summary>
        public const char Colon = ':';

        /// <summary>
        /// The context specifying left side port
        /// </summary>
        public const string LinkEditorLeftPortContext = "LeftPort";

        /// <summary>
        /// The context specifying right side port
        /// </summary>
        public const string LinkEditorRightPortContext = "RightPort";

        /// <summary>
        /// The application icon resource key.
        /// </summary>
        public const string ApplicationIconKey = "Application";

        /// <summary>
        /// The loading ellipsis
        /// </summary>
        public const string LoadingEllipsis = "...";

        /// <summary>
        /// The folder properties
        /// </summary>
        public const string FolderProperties = "FolderProperties";

        /// <summary>
        /// The folder parameters
        /// </summary>
        public const string FolderParameters = "FolderParameters";

        /// <summary>
        /// Default column count of composite grouped default layout panel.
        /// </summary>
        public const int DefaultCompositeGroupedColumnCount = 2;

        /// <summary>
        /// Default column count of facet grouped default layout panel.
        /// </summary>
        public const int DefaultFacetGroupedColumnCount = 1;

        /// <summary>
        /// Property Browser Layout XML context for Application
        /// </summary>
        public const string ApplicationEditors = "ApplicationEditors";

        /// <summary>
        /// The panel link editor item
        /// </summary>
        public const string LinkEditorItemPanel = "Panel";

        /// <summary>
        /// The link editor selected visuals string
        /// </summary>
        public const string LinkEditorSelectedVisuals = "VisualSelection";

        /// <summary>
        /// The propery name for the instance's description.
        /// </summary>
        public const string InstanceDescription = "$Description";

        /// <summary>
        /// The interface rule valid field
        /// </summary>
        public const string IsInterfaceRuleValid = "IsInterfaceRuleValid";

        /// <summary>
        /// The interface element rule valid field
        /// </summary>
        public const string IsInterfaceElementRuleValid = "IsInterfaceElementRuleValid";

        /// <summary>
        /// The is valid field
        /// </summary>
        public const string IsValid = "IsValid";

        /// <summary>
        /// Left Angular Bracket
        /// </summary>
        public const string LeftAngleBracket = "<";

        /// <summary>
        /// The is enabled field
        /// </summary>
        public const string IsEnabled = "IsEnabled";

        /// <summary>
        /// Right Angular Bracket
        /// </summary>
        public const string RightAngleBracket = ">";

        /// <summary>
        /// The Template
        /// </summary>
        public const string Template = "Template";

        /// <summary>
        ///  Instance Grid
        /// </summary>
        public const string InstanceGrid = "InstancesGrid";
        
        /// <summary>
        /// Width of Filter Popup
        /// </summary>
        public const int FilterPopupWidth = 232;

        /// <summary>
        /// Height of Filter Popup
        /// </summary>
        public const int FilterPopupHeight = 70;

        /// <summary>
        /// Vertical Offset
        /// </summary>
        public const int VerticalOffset = 40;

        /// <summary>
        /// Const representing the xml attribute name of root nodes in visualization XAML.
        /// </summary>
        public const string Root = "Root";

        /// <summary>
        /// TimeSpan in mili seconds for layout time
        /// </summary>
        public const int TimeSpan = 200;

        /// <summary>
        /// Const represents the NodeSeparation parameters for layout
        /// </summary>
        public const int NodeSeparation = 36;

        /// <summary>
        /// Const represents the Action parameters for Update
        /// </summary>
        public const string UpdateAction = "Update";

        /// <summary>
        /// Const represents the Action parameters for Create
        /// </summary>
        public const string CreateAction = "Create";

        /// <summary>
        /// Const represents the Action parameters for Skip
        /// </summary>
        public const string SkipAction = "Skip";

        /// <summary>
        /// Constant represents the Adjust vertical offset
        /// </summary>
        public const int AdjustVerticalOffset = 30;

        /// <summary>
        /// The instance editor view lock
        /// </summary>
        public const string InstanceEditorViewLock = "instance modification";

        /// <summary>
        /// The links editor view lock
        /// </summary>
        public const string LinksEditorViewLock = "editing links";

        /// <summary>
        /// The workspace editor view lock
        /// </summary>
        public const string WorkspaceEditorViewLock = "editing workspace";

        /// <summary>
        /// Not assigned text.
        /// </summary>
        public const string NotAssigned = "NotAssigned";

        /// <summary>
        /// The link editor icon.
        /// </summary>
        public const string LinksEditorIcon = "LinkEditorIcon";

        /// <summary>
        /// The workspace editor icon.
        /// </summary>
        public const string WorkspaceEditorIcon = "WorkspaceEditorIcon";

        /// <summary>
        /// The asset workspace icon.
        /// </summary>
        public const string AssetWorkspaceIcon = "IxWorkspaceEditor";

        /// <summary>
        /// The Folder.
        /// </summary>
        public const string Folder = "Folder";

        /// <summary>
        /// The display name.
        /// </summary>
        public const string DisplayName = "DisplayName";
        
        /// <summary>
        /// The Expression property.
        /// </summary>
        public const string Expression = "Expression";

        /// <summary>
        /// The Description property.
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// The registry key/path to store user preferences.
        /// </summary>
        public static readonly string UserPreferencesKeyName = CommonResources.Constants.RegistryKey + @"\UserPreferences";

        /// <summary>
        /// The registry key name to store the file path exported/imported for mapping files.
        /// </summary>
        public static readonly string HWMappingFilePathKeyName = UserPreferencesKeyName + @"\PE_HWMappingExportImportFilePath";

        /// <summary>
        /// The registry key name to store the file path exported/imported for hardware mapping files.
        /// </summary>
        public static readonly string ExportImportFilePathKeyName = UserPreferencesKeyName + @"\PE_HWMapping_App_ExportImportFilePath";

        /// <summary>
        /// The application work area
        /// </summary>
        public const string ApplicationWorkArea = "ApplicationWorkArea";

        /// <summary>
        /// The project stage
        /// </summary>
        public const string ProjectStage = "Project";

        /// <summary>
        /// The composite application design context
        /// </summary>
        public const string CompositeAppDesign = "TwsCompositeAppDesign";
    }
}
