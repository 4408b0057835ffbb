/*
 * Holds a fixed set of string constants, grouped loosely by the kind of control each field names.
 * Most values are a two-letter uppercase code, an underscore and a descriptive tail. The class has
 * no state and no methods, so callers read the fields directly. Because the fields are const, the
 * C# compiler copies each value into every assembly that uses it at build time, so a changed value
 * reaches another assembly only after that assembly is rebuilt. Every value in the class differs
 * from the others.
 */
namespace JaldeMex.ProcessExpert.CommonResources
{
    /// <summary>
    /// The class is static and holds only const fields, so it cannot be instantiated and nothing in
    /// it changes at run time. Any member can also stand where C# requires a constant expression,
    /// such as a switch case label or an attribute argument.
    /// </summary>
    public static class PersistenceConstants
    {
        /// <summary>
        /// Suffixes are mixed in this first block. Most values end in "UCBrowser", but
        /// ApplicationTreeQuickFilter and RepositoryUserContentsBrowser do not, so code matching on
        /// text should compare the exact value rather than a suffix.
        /// </summary>
        public const string ApplicationLinkEditorUcBrowser = "AE_LinkEditorUCBrowser";
        public const string ApplicationTemplateUcBrowser = "AE_TemplateUCBrowser";
        public const string ApplicationTreeUcBrowser = "AE_TreeUCBrowser";
        public const string ApplicationTreeQuickFilter = "AE_TreeQuickFilter";
        public const string ProjectAssignmentEditorUcBrowser = "PE_AssignmentEditorUCBrowser";
        public const string ProjectTemplateUcBrowser = "PE_TemplateUCBrowser";
        public const string GlobalEditorUcBrowser = "GT_EditorUCBrowser";
        public const string TopologyTemplateUcBrowser = "TE_TemplateUCBrowser";
        public const string RepositoryUserContentsBrowser = "RE_UserContentsBrowser";
        /// <summary>
        /// This value and GlobalEditorUcBrowser both begin with "GT_Editor", so a prefix test on
        /// that text would match both; only an exact comparison tells them apart.
        /// </summary>
        public const string GlobalEditorCreateBindingUcBrowser = "GT_EditorCreateBindingUCBrowser";

        // Trees
        public const string ApplicationImportDialogTree = "AE_ImportDialogTree";
        public const string ApplicationInstanceEditorTree = "AE_InstanceEditorTree";
        public const string DomainEditorFacetsTree = "DE_FacetsTree";
        public const string InstantiationFunctionalTree = "IE_FunctionalTree";
        public const string InstantiationInspectorDialogTree = "IE_InspectorDialogTree";
        public const string InstantiationUpdateTemplateTree = "IE_UpdateTemplateTree";
        public const string ProjectExportImportDialogTree = "PE_ExportImportDialogTree";
        /// <summary>
        /// This field and the next sit under the Trees heading but end in "FilePath" rather than
        /// "Tree". The heading comments group fields loosely, and the compiler checks none of them.
        /// </summary>
        public const string HardwareMappingExportImportFilePath = "PE_HWMappingExportImportFilePath";
        /// <summary>
        /// This is the one value in the class with no two-letter code and underscore in front.
        /// Logic that splits a value at its first underscore gets no code part from it.
        /// </summary>
        public const string ExportImportFilePath = "ExportImportFilePath";
        public const string GlobalTemplatesCategoryTree = "GT_CategoryTree";
        public const string GlobalTemplatesDocumentTree = "GT_DocumentTree";
        public const string GlobalTemplatesEditTemplateTree = "GT_EditTemplateTree";
        public const string GlobalTemplatesFindUsagesTree = "GT_FindUsagesTree";
        public const string GlobalTemplatesNewDialogTree = "GT_NewDialogTree";
        public const string GlobalTemplatesSaveTemplateTree = "GT_SaveTemplateTree";
        public const string GlobalTemplatesTaxonomyTree = "GT_TaxonomyTree";
        public const string GlobalTemplatesToolboxEditorTree = "GT_ToolBoxEditorTree";
        public const string GlobalTemplatesUpdateDialogTree = "GT_UpdateDialogTree";
        public const string GlobalTemplatesUpdateFolderTemplatesDialogTree = "GT_UpdateFolderTemplatesDialogTree";
        public const string GlobalTemplatesDuplicateDialogTree = "GT_DuplicateDialogTree";
        public const string ProjectControlProjectsTree = "PE_ControlProjectTree";
        public const string ProjectSupervisionProjectsTree = "PE_SupervisionProjectTree";

        // Grids
        public const string ApplicationCanvasGrid = "AE_CanvasGrid";
        public const string ApplicationImportConflictGrid = "AE_ImportConflictGrid";
        public const string ApplicationImportSummaryGrid = "AE_ImportSummaryGrid";
        public const string ApplicationInstanceEditorParameterGrid = "AE_InstanceEditorParameterGrid";
        public const string ApplicationSearchResultsGrid = "AE_SearchResultsGrid";
        /// <summary>
        /// This value ends in "ExportLocation", not "Grid", despite its place in the Grids block.
        /// It shares its "PE_HWMapping" start with HardwareMappingExportImportFilePath above.
        /// </summary>
        public const string HardwareMappingExportLocation = "PE_HWMappingExportLocation";
        public const string CommonApplicationUserPageExtensionsGrid = "CA_UserPageExtenstionsGrid";
        public const string ControlAreaFileContainerGrid = "CE_FileContainerGrid";
        public const string ControlAreaMoveSummaryGrid = "CE_MoveSummaryGrid";
        public const string ExecutableAreaExecutableListGrid = "EE_ExecutableListGrid";
        public const string ExecutableAreaServiceMappingGrid = "EE_ServiceMappingGrid";
        public const string InstantiationFolderParameterGrid = "IE_FolderParameterGrid";
        public const string InstantiationInspectorGrid = "IE_InspectorGrid";
        public const string InstantiationInvalidInstanceGrid = "IE_InvalidInstanceGrid";
        public const string InstantiationInvalidParameterInstanceGrid = "IE_InvalidParameterInstanceGrid";
        /// <summary>
        /// This value and the next end in "Rules" rather than "Grid", although both sit in the
        /// Grids block.
        /// </summary>
        public const string InstantiationInvalidLinkInterfaceRules = "IE_InvalidLinkInterfaceRules";
        public const string InstantiationInvalidLinkInterfaceElementRules = "IE_InvalidLinkInterfaceElementRules";
        public const string InstantiationReplaceUpdateTemplateGrid = "IE_ReplaceUpdateTemplateGrid";
        public const string InstantiationTemplateSummaryGrid = "IE_TemplateSummaryGrid";
        public const string AssignmentEditorAssignmentGrid = "PE_AssignmentEditorAssignmentGrid";
        public const string AssignmentEditorContainerGrid = "PE_AssignmentEditorContainerGrid";
        public const string AssignmentEditorFacetGrid = "PE_AssignmentEditorFacetGrid";
        public const string ProjectImportConflictGrid = "PE_ImportConflictGrid";
        public const string ProjectSectionGrid = "PE_SectionGrid";
        public const string RepositoryFilesListGrid = "RE_FilesListGrid";
        public const string RepositoryUserContentFilesGrid = "RE_UserContentFilesGrid";
        public const string RepositoryTemplateExplorerGrid = "RE_TemplateExplorerGrid";
        public const string RepositoryUserContentsListGrid = "RE_UserContentsListGrid";
        public const string SystemTemplateConflictGrid = "SE_TemplateConflictGrid";
        public const string TemplatizationAddEnumerationsGrid = "GT_AddEnumerationsGrid";
        public const string TemplatizationConflictTemplateGrid = "GT_ConfilctTemplateGrid";
        /// <summary>
        /// The field name ends in "Grid" but the value ends in "Dialog". Renaming the field leaves
        /// the string untouched, and users of the constant only ever see the string.
        /// </summary>
        public const string TemplatizationReplaceConflictDialogGrid = "GT_ReplaceConflictDialog";
        public const string TemplatizationLogExplorerGrid = "GT_LogExplorerGrid";
        public const string TemplatizationSaveDialogGrid = "GT_SaveDialogGrid";
        public const string TemplatizationSearchResultsGrid = "GT_SearchResultsGrid";
        public const string TemplatizationUpdatableExplorerGrid = "GT_UpdatableExplorerGrid";
        /// <summary>
        /// Two pairs follow in which the "TreeList" value extends the "Tree" value. The GT_ pair
        /// and the CR_ pair share their tails and differ only in the code before the underscore.
        /// </summary>
        public const string TemplatizationDialogCatalogTree = "GT_DialogCatalogTree";
        public const string TemplatizationDialogCatalogTreeList = "GT_DialogCatalogTreeList";
        public const string ContentRepositoryDialogCatalogTree = "CR_DialogCatalogTree";
        public const string ContentRepositoryDialogCatalogTreeList = "CR_DialogCatalogTreeList";
        public const string TopologyCanvasGrid = "TE_CanvasGrid";
        public const string TopologyEngineInformationConfirmGrid = "TE_EngineInformationConfirmGrid";
        public const string TopologyImportSectionsGrid = "TE_ImportSectionsGrid";
        public const string TopologyInstanceEditorGrid = "TE_InstanceEditorGrid";
        public const string TopologyNetworkSelectionGrid = "TE_NetworkSelectionGrid";
        public const string TopologyProjectInformationConfirmGrid = "TE_ProjectInformationConfirmGrid";
        public const string TopologyTemplateSelectionGrid = "TE_TemplateSelectionGrid";
        /// <summary>
        /// The value reads "TemplateUpdationGrid" where the field name says "TemplateUpdateGrid",
        /// so any lookup by text must use the value exactly as it is spelled here.
        /// </summary>
        public const string TopologyTemplateUpdateGrid = "TE_TemplateUpdationGrid";

        //Shared resources
        public const string SystemDocumentSettingsGrid = "SE_SystemDocumentSettingsGrid";
        public const string ApplicationShowWorkspacesNavigationGrid = "AE_ShowWorkspacesNavigationGrid";
        public const string ApplicationShowInstancesNavigationGrid = "AE_ShowInstancesNavigationGrid";
        public const string ExecutableAreaServiceMappingGridwithDataServer = "EE_ServiceMappingGridWithDataServer";
        public const string GlobalTemplatesCreateBinding = "GT_CreateBinding";
        public const string GlobalTemplatesIsConnectorBinding = "GT_IsConnectorBinding";
        /// <summary>
        /// The VJ_ fields mix a browser, trees and grids in one run, unlike the headed sections
        /// above. A blank line splits the browser and trees from the grids that follow.
        /// </summary>
        public const string VjcPageEditUcBrowser = "VJ_PageEditUCBrowser";
        public const string VjcTemplatizerDialogTree = "VJ_TemplatizerDialogTree";
        public const string VjcDeploymentFileSelectionTree = "VJ_DeploymentFileSelectionTree";

        public const string VjcServicesGrid = "VJ_ServicesGrid";
        public const string VjcDomainToolsGrid = "VJ_DomainToolsGrid";
        public const string VjcCommunicationMappingGrid = "VJ_CommunicationMappingGrid";
        public const string VjcDeploymentFileSelectionGrid = "VJ_DeploymentFileSelectionGrid";
        public const string VjcPageStyleSelectionSettingGrid = "VJ_PageStyleSelectionSettingGrid";

        /// <summary>
        /// All 26 fields from here through UnityBackupPersistentString use the UN_ code, the
        /// longest run under a single code in the class.
        /// </summary>
        public const string UnityCheckConsistencyDialogTree = "UN_CheckConsistencyDialogTree";
        public const string UnityCandidateSelectionDialogTree = "UN_CandidateSelectionDialogTree";
        public const string UnityPartListTree = "UN_PartListTree";
        public const string UnityRestoreSelectionGrid = "UN_RestoreSelectionGrid";
        public const string UnityManageBackupSelectionGrid = "UN_ManageBackupSelectionGrid";
        public const string UnityDeviceDdtCandidateVariablesGrid = "UN_DeviceDdtCandidateVariablesGrid";
        public const string UnityDeviceDdtSelectedVariablesGrid = "UN_DeviceDdtSelectedVariablesGrid";
        /// <summary>
        /// The value writes "DFB" in capitals while the field name writes "Dfb". Only the value's
        /// spelling matters to code that compares the strings.
        /// </summary>
        public const string UnityDfbConflictsConfirmDialogGrid = "UN_DFBConflictsConfirmDialogGrid";
        public const string UnityNetworkVariablesGrid = "UN_NetworkVariablesGrid";
        public const string UnityCandidateNetworkVariablesGrid = "UN_CandidateNetworkVariablesGrid";
        public const string UnityServicesGrid = "UN_ServicesGrid";
        public const string UnityServerMemoryMapGrid = "UN_ServerMemoryMapGrid";
        public const string UnityChannelGrid = "UN_ChannelGrid";
        public const string UnityDeviceGrid = "UN_DeviceGrid";
        public const string UnityPeerGrid = "UN_PeerGrid";
        public const string UnityHardwareInstanceGrid = "UN_HardwareInstanceGrid";
        public const string UnityFacetGrid = "UN_FacetGrid";
        public const string UnityMappedNetworkVariablesGrid = "UN_MappedNetworkVariablesGrid";
        /// <summary>
        /// The value capitalises the M in "UnMapped" while the field name does not. Ordinal string
        /// equality and a default-comparer Dictionary are case-sensitive in .NET, so a differently
        /// cased string would not match.
        /// </summary>
        public const string UnityUnmappedNetworkVariableGrid = "UN_UnMappedNetworkVariableGrid";
        public const string UnityMappedOwnerVariableGrid = "UN_MappedOwnerVariableGrid";
        public const string UnityUnmappedOwnerVariableGrid = "UN_UnMappedOwnerVariableGrid";
        public const string UnityMappingVariableSummaryDialogGrid = "UN_MappingVariableSummaryDialogGrid";
        public const string UnitySectionsGrid = "UN_SectionsGrid";
        public const string UnityVariablesGrid = "UN_VariablesGrid";
        public const string UnityGlobalTypesGrid = "UN_GlobalTypesGrid";
        /// <summary>
        /// This value ends in "PersistentString" rather than naming a tree, grid or browser like
        /// its neighbours.
        /// </summary>
        public const string UnityBackupPersistentString = "UN_BackupPersistentString";
        /// <summary>
        /// This field and the next two are the only ones using the AB_ code.
        /// </summary>
        public const string AboutSystemDetailsGrid = "AB_SystemDetailsGrid";
        public const string AboutClientDetailsGrid = "AB_ClientDetailsGrid";
        public const string AboutHotFixDetailsGrid = "AB_HotFixDetailsGrid";
        /// <summary>
        /// Field names from here begin with "GTWizard" and their values with "GT_Wizard". Other GT_
        /// values sit behind "GlobalTemplates", "GlobalEditor" or "Templatization" field names, so
        /// the field name alone does not show the value's code.
        /// </summary>
        public const string GTWizardConfigureElementsTree = "GT_WizardConfigureElementsTree";
        public const string GTWizardConfigureElementsConnectionPropertiesGrid = "GT_WizardConfigureElementsConnectionPropertiesGrid";
        public const string GTWizardSupervisionDataFacetsTree = "GT_WizardSupervisionDataFacetsTree";
        public const string GTWizardSupervisionGenieFacetsTree = "GT_WizardSupervisionGenieFacetsTree";
        /// <summary>
        /// This is the last member. A constant added after it should take a string not already used
        /// here, since two fields with equal strings cannot be told apart by code that sees only
        /// the string.
        /// </summary>
        public const string GTWizardModifiedElementIdentifiersGrid = "GT_WizardModifiedElementIdentifiersGrid";
    }
}
