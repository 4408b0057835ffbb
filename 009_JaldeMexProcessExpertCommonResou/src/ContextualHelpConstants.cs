/*
 * Gives readable constant names to a long list of help identifier strings, all as public const
 * strings in one static class with no methods, state or call order. Most values are a short
 * upper-case prefix, a period and a name, sometimes with a middle segment, as in
 * "GT.CE.UsedByPane". A few values are bare words, phrases with spaces, or .htm file names.
 * Because these are const, the compiler copies each value into every assembly that uses it. A
 * changed value therefore reaches those assemblies only when they are rebuilt.
 */
namespace JaldeMex.ProcessExpert.CommonResources
{
    /// <summary>
    /// Defines the HelpTopicId constants required to perform contextual help
    /// </summary>
    public static class ContextualHelpConstants
    {
        /// <summary>
        /// The AE prefix is not kept in one block. Ids using it also appear further down, for
        /// example ApplicationTreeView, the template browser group, ContainerNamingRules and the
        /// asset workspace pair. Search by prefix, not by position, to find all of them.
        /// </summary>
        public const string ApplicationExplorer = "AE.ApplicationExplorer";

        /// <summary>
        /// Pane ids come in up to four forms: a plain form such as "GT.UsedByPane", and forms with
        /// a CE, FE or IE middle segment. Each form is its own string, so "GT.UsedByPane",
        /// "GT.CE.UsedByPane" and "GT.FE.UsedByPane" are three separate ids. A pane for another
        /// editor segment needs a new constant.
        /// </summary>
        public const string GlobalTemplateCompositeEditorBrowserPane = "GT.CE.TemplateBrowserPane";
        public const string GlobalTemplateFacetEditorBrowserPane = "GT.FE.TemplateBrowserPane";
        /// <summary>
        /// This name has no GlobalTemplate prefix, unlike its neighbours, yet its value still
        /// starts with "GT.CE.". The value is GlobalTemplateCompositeEditorBrowserPane's value with
        /// "Search" appended, so the two share their leading text and differ only at the end.
        /// </summary>
        public const string CompositeEditorBrowserPaneSearch = "GT.CE.TemplateBrowserPaneSearch";
        public const string GlobalTemplateInterfaceEditorBrowserPane = "GT.IE.TemplateBrowserPane";
        public const string GlobalTemplateDocumentOutlinePane = "GT.DocumentOutlinePane";
        public const string GlobalTemplateUsedByPane = "GT.UsedByPane";
        public const string GlobalTemplateDependencyTreePane = "GT.DependencyTreePane";
        public const string GlobalTemplateExternalReferencesPane = "GT.ExternalReferencesPane";
        public const string CompositeEditorUsedByPane = "GT.CE.UsedByPane";
        public const string CompositeEditorDependencyTreePane = "GT.CE.DependencyTreePane";
        public const string CompositeEditorExternalReferencesPane = "GT.CE.ExternalReferencesPane";
        public const string FacetEditorUsedByPane = "GT.FE.UsedByPane";
        public const string FacetEditorDependencyTreePane = "GT.FE.DependencyTreePane";
        public const string FacetEditorExternalReferencesPane = "GT.FE.ExternalReferencesPane";

        /// <summary>
        /// Constant names and values are independent here: ContextualHelpOnRadarView holds
        /// "GT.RadarView" and CompositeEditorTab holds "GT.ContextHelpOnCompositeEditor". Code that
        /// uses a constant receives only its value. Renaming a constant leaves the id unchanged,
        /// while editing a value changes the id for every user of that constant.
        /// </summary>
        public const string GlobalTemplateCompositeEditor = "GT.CompositeEditor";
        public const string GlobalTemplateDuplicateDialog = "GT.DuplicateDialog";
        public const string GlobalTemplateReplaceDialog = "GT.ReplaceDialog";
        public const string ContextualHelpOnRadarView = "GT.RadarView";
        public const string CompositeEditorTab = "GT.ContextHelpOnCompositeEditor";
        public const string GlobalTemplateFacetEditor = "GT.FacetEditor";
        /// <summary>
        /// FacetEditorTab holds "GT.GlobalTemplateExplorer", a different string from
        /// GlobalTemplateFacetEditor's "GT.FacetEditor". The two constants name two separate ids
        /// even though their names look related.
        /// </summary>
        public const string FacetEditorTab = "GT.GlobalTemplateExplorer";
        public const string GlobalTemplateInterfaceEditor = "GT.InterfaceEditor";
        public const string GlobalTemplateFolderEntity = "GT.FolderEntity";
        public const string GlobalTemplateRootFolder = "GT.RootFolder";
        public const string GlobalTemplateCompositeEditorPropertiesPane = "GT.CE.PropertiesPane";
        public const string GlobalTemplateFacetEditorPropertiesPane = "GT.FE.PropertiesPane";
        public const string GlobalTemplateEntity = "GT.TemplateEntity";
        public const string GlobalTemplateExpandedFolderEntity = "GT.ExpandedFolderEntity";
        public const string GlobalTemplateInterfaceRulesPane = "GT.InterfaceRulesPane";
        public const string GlobalTemplateElementRulesPane = "GT.ElementRulesPane";
        public const string GlobalTemplateEditExtendInterface = "GT.EditExtendInterface";
        /// <summary>
        /// The two role ids differ only in their final letter, A or B. Both sit under the "GT.IE."
        /// prefix shared with GlobalTemplateInterfaceEditorBrowserPane.
        /// </summary>
        public const string InterfaceRulesForRoleA = "GT.IE.InterfaceEditorForRoleA";
        public const string InterfaceRulesForRoleB = "GT.IE.InterfaceEditorForRoleB";
        public const string GlobalTemplateSaveDialog = "GT.TemplateSaveDialog";
        public const string GlobalTemplateUpdateDialog = "GT.TemplateUpdateDialog";
        public const string GlobalTemplateUpdateFolderDialog = "GT.TemplateUpdateFolderDialog";
        public const string GlobalTemplateAutoDeferSettings = "GT.TemplateAutoDeferSettingsDialog";
        public const string TemplatizerDialog = "GT.TemplatizerDialog";
        public const string TemplatizeGenie = "GT.TemplatizeGenie";
        public const string GlobalTemplatePurgeDialog = "GT.PurgeDialog";
        public const string GlobalTemplateCreateBindingDialog = "GT.CreateBindingDialog";
        public const string GlobalTemplateUpdateBindingDialog = "GT.UpdateBindingDialog";
        public const string GlobalTemplateImportDialog = "GT.ImportDialog";
        public const string GlobalTemplateExportDialog = "GT.ExportDialog";
        public const string GlobalTemplateResolveContentsConflictDialog = "GT.ResolveContentsConflictDialog";
        public const string GlobalTemplateSearchField = "GT.TemplateSearchField";
        public const string GlobalTemplate = "GT.GlobalTemplate";

        /// <summary>
        /// The values spell "ToolBoxPane" with a capital B while the names say Toolbox. C# string
        /// equality is ordinal and case-sensitive, so "GT.ToolBoxPane" and "GT.ToolboxPane" are not
        /// equal, and casing is part of each id as written.
        /// </summary>
        public const string GlobalTemplateToolboxPane = "GT.ToolBoxPane";
        public const string CompositeEditorToolboxPane = "GT.CE.ToolBoxPane";
        public const string FacetEditorToolboxPane = "GT.FE.ToolBoxPane";
        public const string InterfaceEditorToolboxPane = "GT.IE.ToolBoxPane";

        /// <summary>
        /// These two values have no prefix and no period, unlike the dotted ids around them.
        /// NotificationPanel's value is "Notificationpanel" with a lower-case p, and that exact
        /// casing is what callers receive.
        /// </summary>
        public const string NotificationPanel = "Notificationpanel";
        public const string BrowseUserContent = "BrowseUserContent";
 
        public const string ApplicationTreeView = "AE.ApplicationTreeView";

        public const string SystemDomainSystemProperties = "SE.SystemProperties";
        /// <summary>
        /// ContentRepositoryExplorer holds an EC value, while the next constant,
        /// ContentRepositorySaveDialog, holds a CR value. The prefix follows the value, not the
        /// constant name.
        /// </summary>
        public const string ContentRepositoryExplorer = "EC.ContentRepositoryexplorer";
        public const string ContentRepositorySaveDialog = "CR.SaveDialog";

        public const string EngineeringClientUi = "EC.EnginertingClientUI";
        public const string SystemBackup = "SE.SystemModelBackUp";
        public const string SystemDomainSystemEntity = "SE.SystemEntity";
        public const string EngineeringModelAbout = "EC.EngineeringModelAbout";
        public const string SystemDomainSystemFolder = "SE.SystemRootFolder";
        public const string SystemRestore = "SE.RestoreModelBackUp";

        /// <summary>
        /// Prefixes differ in length: OPE has three letters, while most groups have two. What ids
        /// in one group share is the text before the first period, not a fixed number of
        /// characters.
        /// </summary>
        public const string OperationClientMainUi = "OPE.OperationClientMainUI";
        public const string OperationClientViewer = "OPE.OperationClientViewer";
        public const string ProjectRefine = "PE.ProjectRefine";
        /// <summary>
        /// The safety variant has its own id, distinct from ProjectRefine's. The TE group below
        /// likewise gives the safety controller separate entity, configuration and verify ids.
        /// </summary>
        public const string M580SafetyControlProjectRefine = "PE.M580SafetyControlProjectRefine";
        
        public const string ClientLock = "EC.EngineeringModelLock";
        public const string SystemExplorer = "SE.SystenExplore";

        public const string ApplicationTemplateBrowser = "AE.ApplicationTemplateBrowser";
        public const string ApplicationTemplateSearch = "AE.TemplateSearch";
        public const string ApplicationLayoutSettingsPane = "AE.LayoutSettingsPane";
        public const string ApplicationRootFolder = "AE.Rootfolder";
        public const string ApplicationCanvasSearch = "AE.CanvasSearch";
        public const string AtvSearch = "AE.ApplicationTreeSearch";
        public const string ApplicationInstanceEditor = "AE.IntanceEditor";
        public const string ApplicationInstanceInspector = "AE.InstanceInspector";
        public const string ApplicationInstanceReplaceTemplateDialog = "AE.InstanceReplaceTemplateDialog";
        public const string ApplicationAssignmentViewerDialog = "AE.AssignmentViewerDialog";
        public const string ApplicationImportDialog = "AE.ImportDialog";
        public const string ApplicationShowWorkspacesDialog = "AE.ShowWorkspacesDialog";
        public const string ApplicationShowInstancesDialog = "AE.ShowInstancesDialog";
        public const string ApplicationGridModExpand = "AE.GridmodeExpanded";
        public const string ApplicationLinkEditorPane = "AE.LinkEditor";

        public const string AssignmentEditorProjectExplorer = "PE.AssignmentEditor";
        public const string AssignmentEditorInstancesPane = "PE.InstancesPane";
        public const string AssignmentEditorFacetsPane = "PE.FacetPane";
        public const string AssignmentEditorContainerPane = "PE.ContainerPane";
        public const string AssignmentEditorAssignmentsPane = "PE.AssignmentPane";

        /// <summary>
        /// The TE group is the largest, with entity, properties, configuration and dialog ids for
        /// each kind of element. Its controller ids and station-node ids follow parallel naming.
        /// </summary>
        public const string EthernetProperties = "TE.EthernetNwEntityProperties";
        public const string TopologyExplorer = "TE.TopologyExplorer";
        public const string TopologyStationNodeNicConfiguration = "TE.StationNodeNicConfiguration";
        public const string TopologyStationNodeOfsConfiguration = "TE.StationNodeOfsConfiguration";
        public const string TopologyRootFolder = "TE.RootFolder";
        public const string TopologyStationNodeProperties = "TE.StationNodeProperties";
        public const string TopologyStationNodeEntity = "TE.StationNodeEntity";
	    public const string TopologyFolder = "TE.TopologyFolder";
        public const string TopologyImportDialog = "TE.ImportDialog";
        public const string TopologyImportDeviceDialog = "TE.ImportDeviceDialog";
        /// <summary>
        /// The ASP variant appends a suffix to the import device id. This gives a third
        /// import-related TE id beside TopologyImportDialog and TopologyImportDeviceDialog.
        /// </summary>
        public const string TopologyImportDeviceDialogASP = "TE.ImportDeviceDialogASP";
        public const string TopologyExportDialog = "TE.ExportDialog";
        public const string TopologyStationNodeRefineOnline = "TE.StationNodeRefineOnline";
        public const string TopologyControllerEntity = "TE.ControllerEntity";
        public const string TopologyControllerEntityProperties = "TE.ControllerEntityProperties";
        public const string TopologyControllerUnityConfiguration = "TE.ControllerUnityConfiguration";
        public const string TopologyM580SafetyControllerConfiguration = "TE.M580SafetyControllerUnityConfiguration";
        public const string TopologyControllerNodeRefineOnline = "TE.ControllerNodeRefineOnline";
        public const string TopologyM580SafetyControllerEntity = "TE.M580SafetyControllerEntity";
        public const string TopologyStbIslandEntity = "TE.STBIslandEntity";
        public const string TopologyStbIslandProperties = "TE.STBIslandProperties";
        public const string TopologyStbIslandEntityRefine = "TE.STBIslandEntityRefine";
        public const string TopologyModbusEntity = "TE.ModbusEntity";
        public const string TopologyModbusProperties = "TE.ModbusProperties";
        public const string TopologyPrmEntity = "TE.PRMEntity";
        public const string TopologyPrmProperties = "TE.PRMProperties";
        /// <summary>
        /// Controller confirmation ids use ConfirmRefineOnlineDialog, ConfirmStopDialog,
        /// ConfirmStartDialog, and ConfirmDialog followed by Deploy, DeployChanges or Redeploy. The
        /// station-node set further down uses the same wording with StationNode, except that its
        /// start and stop values are StartDialog and StopDialog without Confirm.
        /// </summary>
        public const string TopologyControllerConfirmRefineOnlineDialog = "TE.ControllerConfirmRefineOnlineDialog";
        public const string TopologyControllerConfirmStopDialog = "TE.ControllerConfirmStopDialog";
        public const string TopologyControllerConfirmStartDialog = "TE.ControllerConfirmStartDialog";
        public const string TopologyControllerConfirmDialogReDeploy = "TE.ControllerConfirmDialogRedeploy";
        public const string TopologyControllerConfirmDialogDeployChanges = "TE.ControllerConfirmDialogDeployChanges";
        public const string TopologyControllerConfirmDialogDeploy = "TE.ControllerConfirmDialogDeploy";
        public const string TopologyControllerDeployBuildProjectDialog = "TE.ControllerDeployBuildProjectDialog";
        public const string TopologySimulatorDeployBuildProjectDialog = "TE.SimulatorDeployBuildProjectDialog";

        //For supervision Deploy Dialog
        public const string TopologySupervisionDeployDialog = "TE.SupervisionDeployDialog";

        //For supervision Deploy Changes Dialog
        public const string TopologySupervisionDeployChangesDialog = "TE.SupervisionDeployChangesDialog";

        //For Station Node Deploy BuildProject
        public const string TopologyStationNodeDeployBuildProject = "TE.StationNodeDeployBuildProject";

        //For Station Node Confirm dialog Help
        public const string TopologyStationNodeConfirmDialogDeploy = "TE.StationNodeConfirmDialogDeploy";
        /// <summary>
        /// In both confirm-dialog sets, the constant names say ReDeploy while the values say
        /// Redeploy. The value, with its casing, is the id.
        /// </summary>
        public const string TopologyStationNodeConfirmDialogDeployChanges = "TE.StationNodeConfirmDialogDeployChanges";
        public const string TopologyStationNodeConfirmDialogReDeploy = "TE.StationNodeConfirmDialogRedeploy";
        public const string TopologyStationNodeStartDialog = "TE.StationNodeStartDialog";
        public const string TopologyStationNodeStopDialog = "TE.StationNodeStopDialog";
        public const string TopologyStationNodeConfirmRefineOnlineDialog = "TE.StationNodeConfirmRefineOnlineDialog";

		public const string TopologyUpdateControlProjectDialog = "TE.UpdateControlProjectDialog";
        public const string TopologyCheckInconsistencyDialog = "TE.CheckInconsistencyDialog";

        public const string TopologyModbusEntityUpdateTemplateDialog = "TE.ModbusEntityUpdateTemplateDialog";
        public const string TopologyModbusEntityReplaceTemplateDialog = "TE.ModbusEntityReplaceTemplateDialog";
        public const string TopologyPrmIslandUpdateTemplateDialog = "TE.PRMIslandUpdateTemplateDialog";
        public const string TopologyStationNodeUpdateTemplate = "TE.StationNodeUpdateTemplate";
        /// <summary>
        /// These seven values are plain phrases, some with spaces or a slash, and none has a TE
        /// prefix. TopologyDeployChangesProject holds "Deploy Changes" and TopologyDeployChanges
        /// holds "Deploy Changes / Undo Online Changes". The two names look alike, but their values
        /// are different strings.
        /// </summary>
        public const string TopologyRefineOnline = "Refine Online";
        public const string TopologyDeployBuiltProject = "Deploy Built Project";
        public const string TopologyDeployChangesProject = "Deploy Changes";
        public const string TopologyDeployChanges = "Deploy Changes / Undo Online Changes";
        public const string TopologyReDeploy = "Re-Deploy Last Project";
        public const string TopologyControlStart = "Start";
        public const string TopologyControlStop = "Stop";

        /// <summary>
        /// These values are shaped like type names, yet several differ from their constant's name.
        /// ModbusReplaceTemplateViewModel holds "ModbusRootEntity". The Controller constants drop
        /// Controller, giving "BusViewModel", "DropViewModel" and "RackViewModel", and
        /// StbIslandEquipmentViewModel gives "EquipmentViewModel".
        /// </summary>
        public const string ModbusRootEntityViewModel = "ModbusRootEntityViewModel";
        public const string PrmViewModel = "PrmViewModel";
        public const string StationNodeViewModel = "StationNodeViewModel";
        public const string StbIslandViewModel = "StbIslandViewModel";
        public const string ModbusReplaceTemplateViewModel = "ModbusRootEntity" ;
        public const string ApplicationInstance = "ApplicationInstance";
        public const string ControllerBusViewModel = "BusViewModel";
        public const string ControllerDropViewModel = "DropViewModel";
        public const string ControllerRackViewModel = "RackViewModel";
        public const string StbIslandEquipmentViewModel = "EquipmentViewModel";

        public const string ProjectMapHardwareEditor = "PE.ControlProjectMapHardware";
        public const string VjcPageContainerView = "PE.PageContainerView";
        public const string ProjectUnityExportDialog = "PE.ExportControlProjectProjectDialog";
        public const string ProjectSupervisionExportDialog = "PE.ExportSupervisionProjectDialog";
        /// <summary>
        /// This value has spaces after its period, and the whole text, spaces included, is the id.
        /// It is a different string from ProjectImportDialog's "PE.SystemRootImportControlDialog".
        /// </summary>
        public const string ProjectImportControlDialog = "PE.SystemRootfolderEntityImport Control Project Dialog";
        public const string ProjectImportDialog = "PE.SystemRootImportControlDialog";
        public const string ProjectManageNetworkVariablesDialog = "PE.ManageNwVariableDialogForControlProject";

		/// <summary>
		/// ImportSectionsKey carries a TE value, although the constants around it carry PE values.
		/// </summary>
		public const string ImportSectionsKey = "TE.ImportSections";
        public const string ProjectPageEditor = "PE.EditPageVMEditor";

        public const string TopologyStationNodePhysicalConnectionDialog = "TE.StationNodePhysicalConnectionDialog";
        public const string TopologyControllerViewModel = "ControllerViewModel";

        //Topology backup and Restore dialog
        public const string TopologyBackupDialog = "TE.BackupData";
        public const string TopologyRestoreDialog = "TE.DeployData";
        /// <summary>
        /// From here, several values have no prefix. ServerWizard holds "ServerHelpwizard" and
        /// VirtualMachineWizard holds "Serverwizard", so the shorter value belongs to the constant
        /// whose name does not start with Server.
        /// </summary>
        public const string ServerWizard = "ServerHelpwizard";
        public const string VirtualMachineWizard = "Serverwizard";
        public const string AuditTrailPageWizard = "AuditTrailPage";
        public const string DataFoldersWizard = "DataFolders";
        public const string TopologyConfirmSync = "TE.ConfirmSyscDialog";
        /// <summary>
        /// The names in this run say SecretPhrase while the values say Password. As elsewhere, each
        /// value is just an id string.
        /// </summary>
        public const string ForgotSecretPhrase = "ForgotPassword";
        public const string ManageSafetySecretPhrase = "ManageSafetyPassword";
        public const string M580SafetyProjectImportVerifySafetySecretPhrase = "PE.M580SafetyProjectImportVerifySafetyPassword";
        public const string M580SafetyControllerImportVerifySafetySecretPhrase = "TE.M580SafetyControllerImportVerifySafetyPassword";
        public const string M580SafetyControllerVerifyRefineOnlineSafetySecretPhrase = "TE.M580SafetyControllerVerifyRefineOnlineSafetyPassword";
        public const string Inconsistence = "PE.Inconsistance";
        public const string DddtWizard = "DddtWizard";
        public const string SecurityWizard = "SecurityWizard";
        public const string UserExtensionPageWizard = "UserExtension";
        public const string AuthenticationPageWizard = "AuthenticationPage";

        //User guide path relative to the current directory
        public const string HelpFilePath = "..\\User Guides\\";
        /// <summary>
        /// HelpFilePath ends with a backslash, so plain concatenation with one of these .htm names
        /// gives "..\User Guides\LTInstal_D-SE-0076980.htm". Being relative, that path resolves
        /// against the process's current directory, so it points elsewhere if the current directory
        /// changes. The two names differ only in their first two letters.
        /// </summary>
        public const string LicenceNotFoundHelpTopicIdLT = "LTInstal_D-SE-0076980.htm";
        public const string LicenceNotFoundHelpTopicIdPE = "PEInstal_D-SE-0076980.htm";

        public const string ContentRepositoryExportDialog = "CR.ExportDialog";
        public const string ContentRepositoryImportDialog = "CR.ImportDialog";
        public const string GlobalTemplateSelectGenie = "GT.SelectGenie";

        public const string SystemSettingsDialog = "SE.SystemSettings";
        public const string SystemReportCoverPage = "SE.SystemReportCoverPage";
        public const string SystemReportDomainPage = "SE.SystemReportDomainPage";
        public const string SystemReportExplorerPage = "SE.SystemReportExplorerPage";
        public const string UserInformationDialog = "SE.UserInformationDialog";
        /// <summary>
        /// ExecutableEntity and OpenBuildProject carry PE values, while the block around them uses
        /// SE. The next block mixes AE and PE the same way, with ControlProjectGeneration holding
        /// "PE.AutoGeneration".
        /// </summary>
        public const string ExecutableEntity = "PE.ControlProjectExecutableEntity";
        public const string OpenBuildProject = "PE.Openbuildproject";
	
        public const string ContainerNamingRules = "AE.ContainerNamingRules";
        public const string ControlProjectAssignment = "AE.Assignment";
        public const string ControlProjectGeneration = "PE.AutoGeneration";
        public const string SupervisionPageTemplate = "AE.PageTemplate";

        public const string ControlProjectProjectAnalysis = "AE.ProjectAnalysis";

        /// <summary>
        /// The three command ids come in a plain form and two prefixed forms. Their values end in
        /// "Commands", although the constant names end in Command.
        /// </summary>
        public const string AssignmentViewerWindow = "AE.AssignmentViewerWindow";
        public const string AssignmentViewerCommand = "AE.AssignmentViewerCommands";
        public const string UnityAssignmentViewerCommand = "AE.UnityAssignmentViewerCommands";
        public const string VjcAssignmentViewerCommand = "AE.VjcAssignmentViewerCommands";

        public const string SystemPathSetting = "SE.SystemPathSettings";

        public const string AssetWorkspaceEditor = "AE.AssetWorkspaceEditor";
        public const string AssetWorkspacePane = "AE.AssetWorkspacePane";

        public const string StationNodeCreateControlService = "TE.StationNodeCreateControlServicePort";

        /// <summary>
        /// Wizard page ids come in pairs for each facet kind: a selection page and a configuration
        /// page. The control pair's second value ends in "VariableConfigurationPage", not
        /// "ConfigurationPage".
        /// </summary>
        public const string GTWizardCompositePage = "GT.WizardCompositePage";
        public const string GTWizardCompositionSummaryPage = "GT.WizardCompositionSummaryPage";

        public const string GTWizardControlFacetSelectionPage = "GT.WizardControlFacetSelectionPage";
        public const string GTWizardControlFacetVariableConfigurationPage = "GT.WizardControlFacetVariableConfigurationPage";

        public const string GTWizardDataFacetSelectionPage = "GT.WizardDataFacetSelectionPage";
        public const string GTWizardDataFacetConfigurationPage = "GT.WizardDataFacetConfigurationPage";

        public const string GTWizardGenieFacetSelectionPage = "GT.WizardGenieFacetSelectionPage";
        public const string GTWizardGenieFacetConfigurationPage = "GT.WizardGenieFacetConfigurationPage";

        public const string GTWizardInterfaceBrowserDialog = "GT.WizardInterfaceBrowserDialog";

        public const string GTWizardDataFacetAddTagsDialog = "GT.WizardDataFacetAddTagsDialog";
        public const string GTWizardModifiedElementIdentifiersDialog = "GT.WizardModifiedElementIdentifiersDialog";

        public const string PECreateInstancesPopup = "PE.CreateInstancesPopup";
        public const string PEP2PRemoteProjectSelection = "PE.P2PRemoteProjectSelection";
        public const string PEP2PVariableMapping = "PE.P2PVariableMapping";

        public const string GTGenieTemplatizerDialog = "GT.GenieTemplatizerDialog";
        /// <summary>
        /// ManageSystemAccess and GtConstituentAccess both end in "ManagePassword" and differ only
        /// in their SE and GT prefixes. The prefix alone keeps these two ids apart.
        /// </summary>
        public const string ManageSystemAccess = "SE.ManagePassword";
        public const string GtConstituentAccess = "GT.ManagePassword";
    }
}
