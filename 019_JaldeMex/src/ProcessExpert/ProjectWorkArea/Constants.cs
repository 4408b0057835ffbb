using System;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    /// <summary>
    /// Static strings used in this namespace
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Key of Project Icon
        /// </summary>
        public const string ProjectIconKey = "Project";

        /// <summary>
        /// File management Resource Provider
        /// </summary>
        public const string FileManagementResourceProvider = "FileManagementResourceProvider";

        /// <summary>
        /// Assignment Explorer Image Icon Resource Key
        /// </summary>
        public const string AssignmentExplorerIconKey = "AssignmentExplorerIcon";

        /// <summary>
        /// The project stage
        /// </summary>
        public const string Stage = "Project";

        /// <summary>
        /// Services Icon Key
        /// </summary>
        public const string ServicesIconKey = "Services";

        /// <summary>
        /// Executables
        /// </summary>
        public const string ExecutablesIconKey = "Executables";

        /// <summary>
        /// Standard Brush Key
        /// </summary>
        public const string BrushKey = "BR_SE_Sky_Blue";

        /// <summary>
        /// Honeysuckle brush key
        /// </summary>
        public const string HoneysuckleBrushKey = "BR_SE_Honeysuckle_orange";

        /// <summary>
        /// The systems explorer
        /// </summary>
        public const string SystemsExplorer = "SystemsExplorer";

        /// <summary>
        /// The project explorer
        /// </summary>
        public const string ProjectExplorer = "ProjectExplorer";

        /// <summary>
        /// The File Management explorer
        /// </summary>
        public const string FileManagementExplorer = "FileManagementExplorer";

        /// <summary>
        /// The project resource provider
        /// </summary>
        public const string ProjectResourceProvider = "ProjectResourceProvider";

        /// <summary>
        /// The assignment editor resource provider
        /// </summary>
        public const string AssignmentEditorResourceProvider = "AssignmentEditorResourceProvider";

        /// <summary>
        /// Resource path for loading resources
        /// </summary>
        public const string ResourceProviderPath = @"Source\Explorer\Themes\MainResDictionary.xaml";

        /// <summary>
        /// The project explorer view model provider
        /// </summary>
        public const string ProjectExplorerViewModelProvider = "ProjectExplorerViewModelProvider";

        /// <summary>
        /// The container explorer template selector
        /// </summary>
        public const string ContainerExplorerTemplateSelector = "ContainerExplorerTemplateSelector";

        /// <summary>
        /// The container explorer
        /// </summary>
        public const string ContainerExplorer = "ContainerExplorer";

        /// <summary>
        /// The containers grid
        /// </summary>
        public const string ContainersGrid = "ContainersGrid";

        /// <summary>
        /// The container properties context
        /// </summary>
        public const string ContainerPropertiesContext = "ContainerProperties";

        /// <summary>
        /// The communication mapping context
        /// </summary>
        public const string CommunicationMappingContext = "CommunicationMappingEditor";

        /// <summary>
        /// The container grid work area
        /// </summary>
        public const string ContainerGridWorkArea = "ContainerGridWorkArea";

        /// <summary>
        /// The refinement work area
        /// </summary>
        public const string RefinementWorkArea = "RefinmentWorkArea";

        /// <summary>
        /// The assignment editor grid work area
        /// </summary>
        public const string AssignmentContainersGrid = "AssignmentContainersGrid";

        /// <summary>
        /// The dot
        /// </summary>
        public const char Dot = '.';

        /// <summary>
        /// The colon
        /// </summary>
        public const string Colon = ":";

        /// <summary>
        /// The usage count
        /// </summary>
        public const string UsageCount = "UsageCount";

        /// <summary>
        /// The assignment editor
        /// </summary>
        public const string AssignmentEditor = "AssignmentEditor";

        /// <summary>
        /// The tags
        /// </summary>
        public const string Tags = "Tags";

        /// <summary>
        /// The cannot drop
        /// </summary>
        public const string CannotDrop = "{0} cannot be dropped here.";

        /// <summary>
        /// The edit properties
        /// </summary>
        public const string EditProperties = "EditProperties";

        /// <summary>
        /// The candidate state column
        /// </summary>
        public const string Candidate = "CandidateState";

        /// <summary>
        /// Candidate Property
        /// </summary>
        public const string CandidateProperty = "Candidate";

        /// <summary>
        /// The is assigned property
        /// </summary>
        public const string IsAssigned = "IsAssigned";

        /// <summary>
        /// The export icon key
        /// </summary>
        public const string ExportIconKey = "IxExport";

        /// <summary>
        /// The import icon key
        /// </summary>
        public const string ImportIconKey = "IxImport";

        /// <summary>
        /// Executables
        /// </summary>
        public const string Executables = "Executables";

        /// <summary>
        /// Constituent file
        /// </summary>
        public const string ConstituentFile = "Constituent File";

        /// <summary>
        /// Is enabled
        /// </summary>
        public const string IsEnabled = "IsEnabled";

        /// <summary>
        /// The export domain file name
        /// </summary>
        public const string DomainFileName = "Domain.xml";

        /// <summary>
        /// Version
        /// </summary>
        public const string Version = "Version";

        /// <summary>
        /// The assignment state
        /// </summary>
        public const string AssignmentState = "AssignmentState";

        /// <summary>
        /// The generation state
        /// </summary>
        public const string GenerationState = "GenerationState";

        /// <summary>
        /// The In use column
        /// </summary>
        public const string InUseColumn = "AssignmentState";

        /// <summary>
        /// The extension name for graphic design name
        /// </summary>
        public const string GraphicDesignName = "GraphicDesign.Name";

        /// <summary>
        /// The extension name for Full Path
        /// </summary>
        public const string FullPath = "FullPath";

        /// <summary>
        /// The tooltip for empty container name
        /// </summary>
        public const string EmptyContainerTooltip = "Container name is empty. Please give valid container name";

        /// <summary>
        /// The tooltip for a disabled OK button when selected containers have empty names
        /// </summary>
        public const string DisabledOKTooltip = "Selected containers have empty container name. Please give valid container name";

        /// <summary>
        /// Built participant project
        /// </summary>
        public const string BuiltParticipantProject = "Built Participant Project";

        /// <summary>
        /// The Default Folder Path
        /// </summary>
        public const string DefaultFolderPath = @"Root\HierarchyNotDefined";

        /// <summary>
        /// The create action
        /// </summary>
        public const string CreateAction = "Create";

        /// <summary>
        /// The skip action
        /// </summary>
        public const string SkipAction = "Skip";
    }

    /// <summary>
    /// Contextual Help Project constants
    /// </summary>
    public static class ProjectContextualHelpConstants
    {
        /// <summary>
        /// System folder root
        /// </summary>
        public const string SystemFolderRoot = "PE.SystemrootFolderEntity";

        /// <summary>
        /// The control project root
        /// </summary>
        public const string ControlProjectRoot = "PE.ControlProjectrootFolderEntity";

        /// <summary>
        /// The control project browser
        /// </summary>
        public const string ControlProjectBrowser = "PE.ControlProjectBrowser";

        /// <summary>
        /// The supervision project root
        /// </summary>
        public const string SupervisionProjectRoot = "PE.SupervisionrootFolderEntity";

        /// <summary>
        /// The supervision project project browser
        /// </summary>
        public const string SupervisionProjectBrowser = "PE.SupervisionProjectBrowser";

        /// <summary>
        /// The project explorer
        /// </summary>
        public const string ProjectExplorer = "PE.ProjectExplorer";

        /// <summary>
        /// The section properties
        /// </summary>
        public const string SectionProperties = "PE.FBDSectionSectionProperties";
    }
}
