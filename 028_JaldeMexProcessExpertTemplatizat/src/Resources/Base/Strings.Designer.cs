namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base
{
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string Add
        {
            get
            {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }

        public static string AddEditEnumeration
        {
            get
            {
                return ResourceManager.GetString("AddEditEnumeration", resourceCulture);
            }
        }

        public static string AddEnumeration
        {
            get
            {
                return ResourceManager.GetString("AddEnumeration", resourceCulture);
            }
        }

        public static string AddRuleColumn
        {
            get
            {
                return ResourceManager.GetString("AddRuleColumn", resourceCulture);
            }
        }

        public static string Alias
        {
            get
            {
                return ResourceManager.GetString("Alias", resourceCulture);
            }
        }

        public static string AlignBottomEdges
        {
            get
            {
                return ResourceManager.GetString("AlignBottomEdges", resourceCulture);
            }
        }

        public static string AlignLeftEdges
        {
            get
            {
                return ResourceManager.GetString("AlignLeftEdges", resourceCulture);
            }
        }

        public static string AlignRightEdges
        {
            get
            {
                return ResourceManager.GetString("AlignRightEdges", resourceCulture);
            }
        }

        public static string AlignTopEdges
        {
            get
            {
                return ResourceManager.GetString("AlignTopEdges", resourceCulture);
            }
        }

        public static string AllowMultiSelectionFolders
        {
            get
            {
                return ResourceManager.GetString("AllowMultiSelectionFolders", resourceCulture);
            }
        }

        public static string Always
        {
            get
            {
                return ResourceManager.GetString("Always", resourceCulture);
            }
        }

        public static string And
        {
            get
            {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }

        public static string Approved
        {
            get
            {
                return ResourceManager.GetString("Approved", resourceCulture);
            }
        }

        public static string AttachedInformation
        {
            get
            {
                return ResourceManager.GetString("AttachedInformation", resourceCulture);
            }
        }

        public static string AttachedInformationWithParenthesis
        {
            get
            {
                return ResourceManager.GetString("AttachedInformationWithParenthesis", resourceCulture);
            }
        }

        public static string Attributes
        {
            get
            {
                return ResourceManager.GetString("Attributes", resourceCulture);
            }
        }

        public static string Author
        {
            get
            {
                return ResourceManager.GetString("Author", resourceCulture);
            }
        }

        public static string Back
        {
            get
            {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }

        public static string Binding
        {
            get
            {
                return ResourceManager.GetString("Binding", resourceCulture);
            }
        }

        public static string BindingType
        {
            get
            {
                return ResourceManager.GetString("BindingType", resourceCulture);
            }
        }

        public static string BrowseForTemplateLocation
        {
            get
            {
                return ResourceManager.GetString("BrowseForTemplateLocation", resourceCulture);
            }
        }

        public static string Browser
        {
            get
            {
                return ResourceManager.GetString("Browser", resourceCulture);
            }
        }

        public static string BrowseReplaceTemplate
        {
            get
            {
                return ResourceManager.GetString("BrowseReplaceTemplate", resourceCulture);
            }
        }

        public static string CancelTemplateWizard
        {
            get
            {
                return ResourceManager.GetString("CancelTemplateWizard", resourceCulture);
            }
        }

        public static string CancelWizardConfirmation
        {
            get
            {
                return ResourceManager.GetString("CancelWizardConfirmation", resourceCulture);
            }
        }

        public static string Cardinality
        {
            get
            {
                return ResourceManager.GetString("Cardinality", resourceCulture);
            }
        }

        public static string Catalog
        {
            get
            {
                return ResourceManager.GetString("Catalog", resourceCulture);
            }
        }

        public static string Category
        {
            get
            {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }

        public static string CategoryChanges
        {
            get
            {
                return ResourceManager.GetString("CategoryChanges", resourceCulture);
            }
        }

        public static string CategoryGeneral
        {
            get
            {
                return ResourceManager.GetString("CategoryGeneral", resourceCulture);
            }
        }

        public static string CategoryRoleOne
        {
            get
            {
                return ResourceManager.GetString("CategoryRoleOne", resourceCulture);
            }
        }

        public static string CategoryRoleTwo
        {
            get
            {
                return ResourceManager.GetString("CategoryRoleTwo", resourceCulture);
            }
        }

        public static string ChangeDescription
        {
            get
            {
                return ResourceManager.GetString("ChangeDescription", resourceCulture);
            }
        }

        public static string ChangesLogDescription
        {
            get
            {
                return ResourceManager.GetString("ChangesLogDescription", resourceCulture);
            }
        }

        public static string CloneEquipmentError
        {
            get
            {
                return ResourceManager.GetString("CloneEquipmentError", resourceCulture);
            }
        }

        public static string CmxFind
        {
            get
            {
                return ResourceManager.GetString("CmxFind", resourceCulture);
            }
        }

        public static string CmxOpenLog
        {
            get
            {
                return ResourceManager.GetString("CmxOpenLog", resourceCulture);
            }
        }

        public static string ColumnSourceIsDeferredErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ColumnSourceIsDeferredErrorMessage", resourceCulture);
            }
        }

        public static string ColumnTargetIsDeferredErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ColumnTargetIsDeferredErrorMessage", resourceCulture);
            }
        }

        public static string Composite
        {
            get
            {
                return ResourceManager.GetString("Composite", resourceCulture);
            }
        }

        public static string CompositeEditor
        {
            get
            {
                return ResourceManager.GetString("CompositeEditor", resourceCulture);
            }
        }

        public static string Composites
        {
            get
            {
                return ResourceManager.GetString("Composites", resourceCulture);
            }
        }

        public static string Concat
        {
            get
            {
                return ResourceManager.GetString("Concat", resourceCulture);
            }
        }

        public static string ConfirmOpenTemplateWizard
        {
            get
            {
                return ResourceManager.GetString("ConfirmOpenTemplateWizard", resourceCulture);
            }
        }

        public static string ConnectionTypeBinding
        {
            get
            {
                return ResourceManager.GetString("ConnectionTypeBinding", resourceCulture);
            }
        }

        public static string ConnectionTypeInputValue
        {
            get
            {
                return ResourceManager.GetString("ConnectionTypeInputValue", resourceCulture);
            }
        }

        public static string ConnectionTypeInterface
        {
            get
            {
                return ResourceManager.GetString("ConnectionTypeInterface", resourceCulture);
            }
        }

        public static string ConnectionTypeInterfaceHMI
        {
            get
            {
                return ResourceManager.GetString("ConnectionTypeInterfaceHMI", resourceCulture);
            }
        }

        public static string ConnectionTypeNotConnected
        {
            get
            {
                return ResourceManager.GetString("ConnectionTypeNotConnected", resourceCulture);
            }
        }

        public static string ConnectionTypeParameter
        {
            get
            {
                return ResourceManager.GetString("ConnectionTypeParameter", resourceCulture);
            }
        }

        public static string Connector
        {
            get
            {
                return ResourceManager.GetString("Connector", resourceCulture);
            }
        }

        public static string ConstituentFile
        {
            get
            {
                return ResourceManager.GetString("ConstituentFile", resourceCulture);
            }
        }

        public static string Consumer
        {
            get
            {
                return ResourceManager.GetString("Consumer", resourceCulture);
            }
        }

        public static string ControlFacetSetting
        {
            get
            {
                return ResourceManager.GetString("ControlFacetSetting", resourceCulture);
            }
        }

        public static string CopyReference
        {
            get
            {
                return ResourceManager.GetString("CopyReference", resourceCulture);
            }
        }

        public static string CopyReferences
        {
            get
            {
                return ResourceManager.GetString("CopyReferences", resourceCulture);
            }
        }

        public static string CopyReplaceConflictsToClipboard
        {
            get
            {
                return ResourceManager.GetString("CopyReplaceConflictsToClipboard", resourceCulture);
            }
        }

        public static string CrDocument
        {
            get
            {
                return ResourceManager.GetString("CrDocument", resourceCulture);
            }
        }

        public static string CreateBindingFromHere
        {
            get
            {
                return ResourceManager.GetString("CreateBindingFromHere", resourceCulture);
            }
        }

        public static string CreateBindingFromSource
        {
            get
            {
                return ResourceManager.GetString("CreateBindingFromSource", resourceCulture);
            }
        }

        public static string CreateBindingToDestination
        {
            get
            {
                return ResourceManager.GetString("CreateBindingToDestination", resourceCulture);
            }
        }

        public static string CreateBindingToHere
        {
            get
            {
                return ResourceManager.GetString("CreateBindingToHere", resourceCulture);
            }
        }

        public static string CreateDeferred
        {
            get
            {
                return ResourceManager.GetString("CreateDeferred", resourceCulture);
            }
        }

        public static string CreateExtended
        {
            get
            {
                return ResourceManager.GetString("CreateExtended", resourceCulture);
            }
        }

        public static string CreateObject
        {
            get
            {
                return ResourceManager.GetString("CreateObject", resourceCulture);
            }
        }

        public static string CreateRule
        {
            get
            {
                return ResourceManager.GetString("CreateRule", resourceCulture);
            }
        }

        public static string CreatingTemplate
        {
            get
            {
                return ResourceManager.GetString("CreatingTemplate", resourceCulture);
            }
        }

        public static string CutReference
        {
            get
            {
                return ResourceManager.GetString("CutReference", resourceCulture);
            }
        }

        public static string CutReferences
        {
            get
            {
                return ResourceManager.GetString("CutReferences", resourceCulture);
            }
        }

        public static string DateCreated
        {
            get
            {
                return ResourceManager.GetString("DateCreated", resourceCulture);
            }
        }

        public static string DateTime
        {
            get
            {
                return ResourceManager.GetString("DateTime", resourceCulture);
            }
        }

        public static string Default
        {
            get
            {
                return ResourceManager.GetString("Default", resourceCulture);
            }
        }

        public static string DefaultValue
        {
            get
            {
                return ResourceManager.GetString("DefaultValue", resourceCulture);
            }
        }

        public static string DeferAllUnbound
        {
            get
            {
                return ResourceManager.GetString("DeferAllUnbound", resourceCulture);
            }
        }

        public static string DeferGroupCommands
        {
            get
            {
                return ResourceManager.GetString("DeferGroupCommands", resourceCulture);
            }
        }

        public static string DeferredFilteredProperty
        {
            get
            {
                return ResourceManager.GetString("DeferredFilteredProperty", resourceCulture);
            }
        }

        public static string DeferredParameter
        {
            get
            {
                return ResourceManager.GetString("DeferredParameter", resourceCulture);
            }
        }

        public static string DeferredParameterCategoriesReorderMessage
        {
            get
            {
                return ResourceManager.GetString("DeferredParameterCategoriesReorderMessage", resourceCulture);
            }
        }

        public static string DeferredParameterReorderMessage
        {
            get
            {
                return ResourceManager.GetString("DeferredParameterReorderMessage", resourceCulture);
            }
        }

        public static string DeferredPath
        {
            get
            {
                return ResourceManager.GetString("DeferredPath", resourceCulture);
            }
        }

        public static string DeferredPort
        {
            get
            {
                return ResourceManager.GetString("DeferredPort", resourceCulture);
            }
        }

        public static string DeferredSelection
        {
            get
            {
                return ResourceManager.GetString("DeferredSelection", resourceCulture);
            }
        }

        public static string DeferUnboundInterfaces
        {
            get
            {
                return ResourceManager.GetString("DeferUnboundInterfaces", resourceCulture);
            }
        }

        public static string DeferUnboundParameters
        {
            get
            {
                return ResourceManager.GetString("DeferUnboundParameters", resourceCulture);
            }
        }

        public static string DeleteMultipleItem
        {
            get
            {
                return ResourceManager.GetString("DeleteMultipleItem", resourceCulture);
            }
        }

        public static string Deprecated
        {
            get
            {
                return ResourceManager.GetString("Deprecated", resourceCulture);
            }
        }

        public static string Description
        {
            get
            {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }

        public static string DestinationPath
        {
            get
            {
                return ResourceManager.GetString("DestinationPath", resourceCulture);
            }
        }

        public static string DetailInformation
        {
            get
            {
                return ResourceManager.GetString("DetailInformation", resourceCulture);
            }
        }

        public static string DeviceIO
        {
            get
            {
                return ResourceManager.GetString("DeviceIO", resourceCulture);
            }
        }

        public static string Direction
        {
            get
            {
                return ResourceManager.GetString("Direction", resourceCulture);
            }
        }

        public static string DirectMode
        {
            get
            {
                return ResourceManager.GetString("DirectMode", resourceCulture);
            }
        }

        public static string DiscardUpdateBinding
        {
            get
            {
                return ResourceManager.GetString("DiscardUpdateBinding", resourceCulture);
            }
        }

        public static string DisplayChildInterfaceTemplates
        {
            get
            {
                return ResourceManager.GetString("DisplayChildInterfaceTemplates", resourceCulture);
            }
        }

        public static string Div
        {
            get
            {
                return ResourceManager.GetString("Div", resourceCulture);
            }
        }

        public static string DocumentOutLine
        {
            get
            {
                return ResourceManager.GetString("DocumentOutLine", resourceCulture);
            }
        }

        public static string DragOverFeedbackBrowser
        {
            get
            {
                return ResourceManager.GetString("DragOverFeedbackBrowser", resourceCulture);
            }
        }

        public static string DragOverFeedbackToolbox
        {
            get
            {
                return ResourceManager.GetString("DragOverFeedbackToolbox", resourceCulture);
            }
        }

        public static string DragOverFeedbackToolboxWithTarget
        {
            get
            {
                return ResourceManager.GetString("DragOverFeedbackToolboxWithTarget", resourceCulture);
            }
        }

        public static string Drop
        {
            get
            {
                return ResourceManager.GetString("Drop", resourceCulture);
            }
        }

        public static string DropChildFolder
        {
            get
            {
                return ResourceManager.GetString("DropChildFolder", resourceCulture);
            }
        }

        public static string DropNotPossible
        {
            get
            {
                return ResourceManager.GetString("DropNotPossible", resourceCulture);
            }
        }

        public static string DropParentFolder
        {
            get
            {
                return ResourceManager.GetString("DropParentFolder", resourceCulture);
            }
        }

        public static string DropPosition
        {
            get
            {
                return ResourceManager.GetString("DropPosition", resourceCulture);
            }
        }

        public static string DropSameFolder
        {
            get
            {
                return ResourceManager.GetString("DropSameFolder", resourceCulture);
            }
        }

        public static string Duplicate
        {
            get
            {
                return ResourceManager.GetString("Duplicate", resourceCulture);
            }
        }

        public static string DuplicateAll
        {
            get
            {
                return ResourceManager.GetString("DuplicateAll", resourceCulture);
            }
        }

        public static string DuplicateTempateChangeDescription
        {
            get
            {
                return ResourceManager.GetString("DuplicateTempateChangeDescription", resourceCulture);
            }
        }

        public static string DuplicateTemplate
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplate", resourceCulture);
            }
        }

        public static string DuplicateTemplateChangeDescriptionEmptyError
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplateChangeDescriptionEmptyError", resourceCulture);
            }
        }

        public static string DuplicateTemplateDlgCloseConfirmation
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplateDlgCloseConfirmation", resourceCulture);
            }
        }

        public static string DuplicateTemplateIdentifierEmptyError
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplateIdentifierEmptyError", resourceCulture);
            }
        }

        public static string DuplicateTemplateIdNotUnique
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplateIdNotUnique", resourceCulture);
            }
        }

        public static string DuplicateTemplateLocationEmptyError
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplateLocationEmptyError", resourceCulture);
            }
        }

        public static string DuplicateTemplatesTitle
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplatesTitle", resourceCulture);
            }
        }

        public static string DuplicateTemplateValueFormatError
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplateValueFormatError", resourceCulture);
            }
        }

        public static string DuplicateTemplateVersionEmptyError
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplateVersionEmptyError", resourceCulture);
            }
        }

        public static string DuplicateTemplateVersionNotUnique
        {
            get
            {
                return ResourceManager.GetString("DuplicateTemplateVersionNotUnique", resourceCulture);
            }
        }

        public static string DuplicateValue
        {
            get
            {
                return ResourceManager.GetString("DuplicateValue", resourceCulture);
            }
        }

        public static string Edit
        {
            get
            {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        public static string EditExtendInterface
        {
            get
            {
                return ResourceManager.GetString("EditExtendInterface", resourceCulture);
            }
        }

        public static string EditExtendInterfaceError
        {
            get
            {
                return ResourceManager.GetString("EditExtendInterfaceError", resourceCulture);
            }
        }

        public static string EditExtendInterfaceMessage
        {
            get
            {
                return ResourceManager.GetString("EditExtendInterfaceMessage", resourceCulture);
            }
        }

        public static string EditMode
        {
            get
            {
                return ResourceManager.GetString("EditMode", resourceCulture);
            }
        }

        public static string EditModeChange
        {
            get
            {
                return ResourceManager.GetString("EditModeChange", resourceCulture);
            }
        }

        public static string Editor
        {
            get
            {
                return ResourceManager.GetString("Editor", resourceCulture);
            }
        }

        public static string ElemCount
        {
            get
            {
                return ResourceManager.GetString("ElemCount", resourceCulture);
            }
        }

        public static string Element
        {
            get
            {
                return ResourceManager.GetString("Element", resourceCulture);
            }
        }

        public static string Elementary
        {
            get
            {
                return ResourceManager.GetString("Elementary", resourceCulture);
            }
        }

        public static string ElementaryNew
        {
            get
            {
                return ResourceManager.GetString("ElementaryNew", resourceCulture);
            }
        }

        public static string Elements
        {
            get
            {
                return ResourceManager.GetString("Elements", resourceCulture);
            }
        }

        public static string ElementsRules
        {
            get
            {
                return ResourceManager.GetString("ElementsRules", resourceCulture);
            }
        }

        public static string EmptyField
        {
            get
            {
                return ResourceManager.GetString("EmptyField", resourceCulture);
            }
        }

        public static string EmptyPathError
        {
            get
            {
                return ResourceManager.GetString("EmptyPathError", resourceCulture);
            }
        }

        public static string EmptyRuleTable
        {
            get
            {
                return ResourceManager.GetString("EmptyRuleTable", resourceCulture);
            }
        }

        public static string EmptyValueError
        {
            get
            {
                return ResourceManager.GetString("EmptyValueError", resourceCulture);
            }
        }

        public static string EnterValue
        {
            get
            {
                return ResourceManager.GetString("EnterValue", resourceCulture);
            }
        }

        public static string Equal
        {
            get
            {
                return ResourceManager.GetString("Equal", resourceCulture);
            }
        }

        public static string Equipment
        {
            get
            {
                return ResourceManager.GetString("Equipment", resourceCulture);
            }
        }

        public static string EquipmentElement
        {
            get
            {
                return ResourceManager.GetString("EquipmentElement", resourceCulture);
            }
        }

        public static string ExecutionOrder
        {
            get
            {
                return ResourceManager.GetString("ExecutionOrder", resourceCulture);
            }
        }

        public static string Explode
        {
            get
            {
                return ResourceManager.GetString("Explode", resourceCulture);
            }
        }

        public static string ExportControlFacetsPasswordsWarning
        {
            get
            {
                return ResourceManager.GetString("ExportControlFacetsPasswordsWarning", resourceCulture);
            }
        }

        public static string ExportWarningMessage
        {
            get
            {
                return ResourceManager.GetString("ExportWarningMessage", resourceCulture);
            }
        }

        public static string ExtendOperation
        {
            get
            {
                return ResourceManager.GetString("ExtendOperation", resourceCulture);
            }
        }

        public static string Extensions
        {
            get
            {
                return ResourceManager.GetString("Extensions", resourceCulture);
            }
        }

        public static string ExtensionsIdentifier
        {
            get
            {
                return ResourceManager.GetString("ExtensionsIdentifier", resourceCulture);
            }
        }

        public static string ExternalReferences
        {
            get
            {
                return ResourceManager.GetString("ExternalReferences", resourceCulture);
            }
        }

        public static string FacetEditor
        {
            get
            {
                return ResourceManager.GetString("FacetEditor", resourceCulture);
            }
        }

        public static string Facets
        {
            get
            {
                return ResourceManager.GetString("Facets", resourceCulture);
            }
        }

        public static string FailedToLoadControlConstituent
        {
            get
            {
                return ResourceManager.GetString("FailedToLoadControlConstituent", resourceCulture);
            }
        }

        public static string FanIn
        {
            get
            {
                return ResourceManager.GetString("FanIn", resourceCulture);
            }
        }

        public static string FilePathIssue
        {
            get
            {
                return ResourceManager.GetString("FilePathIssue", resourceCulture);
            }
        }

        public static string FitToContent
        {
            get
            {
                return ResourceManager.GetString("FitToContent", resourceCulture);
            }
        }

        public static string Folder
        {
            get
            {
                return ResourceManager.GetString("Folder", resourceCulture);
            }
        }

        public static string Format
        {
            get
            {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }

        public static string Forward
        {
            get
            {
                return ResourceManager.GetString("Forward", resourceCulture);
            }
        }

        public static string Functions
        {
            get
            {
                return ResourceManager.GetString("Functions", resourceCulture);
            }
        }

        public static string Generic
        {
            get
            {
                return ResourceManager.GetString("Generic", resourceCulture);
            }
        }

        public static string GenericLoadingMessage
        {
            get
            {
                return ResourceManager.GetString("GenericLoadingMessage", resourceCulture);
            }
        }

        public static string GettingSaveInformation
        {
            get
            {
                return ResourceManager.GetString("GettingSaveInformation", resourceCulture);
            }
        }

        public static string GlobalID
        {
            get
            {
                return ResourceManager.GetString("GlobalID", resourceCulture);
            }
        }

        public static string GlobalSettings
        {
            get
            {
                return ResourceManager.GetString("GlobalSettings", resourceCulture);
            }
        }

        public static string GlobalTemplateSettings
        {
            get
            {
                return ResourceManager.GetString("GlobalTemplateSettings", resourceCulture);
            }
        }

        public static string GoToArgument
        {
            get
            {
                return ResourceManager.GetString("GoToArgument", resourceCulture);
            }
        }

        public static string GraphicalLine
        {
            get
            {
                return ResourceManager.GetString("GraphicalLine", resourceCulture);
            }
        }

        public static string GreaterThan
        {
            get
            {
                return ResourceManager.GetString("GreaterThan", resourceCulture);
            }
        }

        public static string GreaterThanOrEqual
        {
            get
            {
                return ResourceManager.GetString("GreaterThanOrEqual", resourceCulture);
            }
        }

        public static string Header
        {
            get
            {
                return ResourceManager.GetString("Header", resourceCulture);
            }
        }

        public static string HideDeferred
        {
            get
            {
                return ResourceManager.GetString("HideDeferred", resourceCulture);
            }
        }

        public static string HideIsConnected
        {
            get
            {
                return ResourceManager.GetString("HideIsConnected", resourceCulture);
            }
        }

        public static string HideSelected
        {
            get
            {
                return ResourceManager.GetString("HideSelected", resourceCulture);
            }
        }

        public static string HideTemplates
        {
            get
            {
                return ResourceManager.GetString("HideTemplates", resourceCulture);
            }
        }

        public static string HideUnbound
        {
            get
            {
                return ResourceManager.GetString("HideUnbound", resourceCulture);
            }
        }

        public static string Identifier
        {
            get
            {
                return ResourceManager.GetString("Identifier", resourceCulture);
            }
        }

        public static string IdentifierAndVersion
        {
            get
            {
                return ResourceManager.GetString("IdentifierAndVersion", resourceCulture);
            }
        }

        public static string IdentifierLower
        {
            get
            {
                return ResourceManager.GetString("IdentifierLower", resourceCulture);
            }
        }

        public static string If
        {
            get
            {
                return ResourceManager.GetString("If", resourceCulture);
            }
        }

        public static string IfCount
        {
            get
            {
                return ResourceManager.GetString("IfCount", resourceCulture);
            }
        }

        public static string IllegalCharacters
        {
            get
            {
                return ResourceManager.GetString("IllegalCharacters", resourceCulture);
            }
        }

        public static string Implicit
        {
            get
            {
                return ResourceManager.GetString("Implicit", resourceCulture);
            }
        }

        public static string Implode
        {
            get
            {
                return ResourceManager.GetString("Implode", resourceCulture);
            }
        }

        public static string ImportSbkFileAcccessFailMessage
        {
            get
            {
                return ResourceManager.GetString("ImportSbkFileAcccessFailMessage", resourceCulture);
            }
        }

        public static string IncludeDocumentTemplate
        {
            get
            {
                return ResourceManager.GetString("IncludeDocumentTemplate", resourceCulture);
            }
        }

        public static string InputValue
        {
            get
            {
                return ResourceManager.GetString("InputValue", resourceCulture);
            }
        }

        public static string Insert
        {
            get
            {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }

        public static string InsertElementary
        {
            get
            {
                return ResourceManager.GetString("InsertElementary", resourceCulture);
            }
        }

        public static string InsertRule
        {
            get
            {
                return ResourceManager.GetString("InsertRule", resourceCulture);
            }
        }

        public static string Inspect
        {
            get
            {
                return ResourceManager.GetString("Inspect", resourceCulture);
            }
        }

        public static string InspectorEmpty
        {
            get
            {
                return ResourceManager.GetString("InspectorEmpty", resourceCulture);
            }
        }

        public static string InspectorMultiselectionMessage
        {
            get
            {
                return ResourceManager.GetString("InspectorMultiselectionMessage", resourceCulture);
            }
        }

        public static string Interface
        {
            get
            {
                return ResourceManager.GetString("Interface", resourceCulture);
            }
        }

        public static string InterfaceEditor
        {
            get
            {
                return ResourceManager.GetString("InterfaceEditor", resourceCulture);
            }
        }

        public static string InterfaceModel
        {
            get
            {
                return ResourceManager.GetString("InterfaceModel", resourceCulture);
            }
        }

        public static string InterfaceRules
        {
            get
            {
                return ResourceManager.GetString("InterfaceRules", resourceCulture);
            }
        }

        public static string Interfaces
        {
            get
            {
                return ResourceManager.GetString("Interfaces", resourceCulture);
            }
        }

        public static string InterfaceVersionRole
        {
            get
            {
                return ResourceManager.GetString("InterfaceVersionRole", resourceCulture);
            }
        }

        public static string IOScanner
        {
            get
            {
                return ResourceManager.GetString("IOScanner", resourceCulture);
            }
        }

        public static string KeepVersion
        {
            get
            {
                return ResourceManager.GetString("KeepVersion", resourceCulture);
            }
        }

        public static string LastModification
        {
            get
            {
                return ResourceManager.GetString("LastModification", resourceCulture);
            }
        }

        public static string Left
        {
            get
            {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }

        public static string LeftRight
        {
            get
            {
                return ResourceManager.GetString("LeftRight", resourceCulture);
            }
        }

        public static string LessThan
        {
            get
            {
                return ResourceManager.GetString("LessThan", resourceCulture);
            }
        }

        public static string LessThanOrEqual
        {
            get
            {
                return ResourceManager.GetString("LessThanOrEqual", resourceCulture);
            }
        }

        public static string List
        {
            get
            {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }

        public static string Loading
        {
            get
            {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }

        public static string LoadingMessage
        {
            get
            {
                return ResourceManager.GetString("LoadingMessage", resourceCulture);
            }
        }

        public static string Location
        {
            get
            {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }

        public static string Locations
        {
            get
            {
                return ResourceManager.GetString("Locations", resourceCulture);
            }
        }

        public static string LocationsExplorer
        {
            get
            {
                return ResourceManager.GetString("LocationsExplorer", resourceCulture);
            }
        }

        public static string Locked
        {
            get
            {
                return ResourceManager.GetString("Locked", resourceCulture);
            }
        }

        public static string LockingExceptionMessageFormat
        {
            get
            {
                return ResourceManager.GetString("LockingExceptionMessageFormat", resourceCulture);
            }
        }

        public static string LxAction
        {
            get
            {
                return ResourceManager.GetString("LxAction", resourceCulture);
            }
        }

        public static string LxBoolean
        {
            get
            {
                return ResourceManager.GetString("LxBoolean", resourceCulture);
            }
        }

        public static string LxByte
        {
            get
            {
                return ResourceManager.GetString("LxByte", resourceCulture);
            }
        }

        public static string LxCatalogxDependenciesPanel
        {
            get
            {
                return ResourceManager.GetString("LxCatalogxDependenciesPanel", resourceCulture);
            }
        }

        public static string LxCatalogxSelectedDependencies
        {
            get
            {
                return ResourceManager.GetString("LxCatalogxSelectedDependencies", resourceCulture);
            }
        }

        public static string LxClosing
        {
            get
            {
                return ResourceManager.GetString("LxClosing", resourceCulture);
            }
        }

        public static string LxCompositexDeviceIo
        {
            get
            {
                return ResourceManager.GetString("LxCompositexDeviceIo", resourceCulture);
            }
        }

        public static string LxCompositexGeneric
        {
            get
            {
                return ResourceManager.GetString("LxCompositexGeneric", resourceCulture);
            }
        }

        public static string LxCompositexNetworkDevice
        {
            get
            {
                return ResourceManager.GetString("LxCompositexNetworkDevice", resourceCulture);
            }
        }

        public static string LxCompositexStationNode
        {
            get
            {
                return ResourceManager.GetString("LxCompositexStationNode", resourceCulture);
            }
        }

        public static string LxCustom
        {
            get
            {
                return ResourceManager.GetString("LxCustom", resourceCulture);
            }
        }

        public static string LxDate
        {
            get
            {
                return ResourceManager.GetString("LxDate", resourceCulture);
            }
        }

        public static string LxDateTime
        {
            get
            {
                return ResourceManager.GetString("LxDateTime", resourceCulture);
            }
        }

        public static string LxDestination
        {
            get
            {
                return ResourceManager.GetString("LxDestination", resourceCulture);
            }
        }

        public static string LxDetails
        {
            get
            {
                return ResourceManager.GetString("LxDetails", resourceCulture);
            }
        }

        public static string LxDirectionxInOut
        {
            get
            {
                return ResourceManager.GetString("LxDirectionxInOut", resourceCulture);
            }
        }

        public static string LxDirectionxInput
        {
            get
            {
                return ResourceManager.GetString("LxDirectionxInput", resourceCulture);
            }
        }

        public static string LxDirectionxOutput
        {
            get
            {
                return ResourceManager.GetString("LxDirectionxOutput", resourceCulture);
            }
        }

        public static string LxDouble
        {
            get
            {
                return ResourceManager.GetString("LxDouble", resourceCulture);
            }
        }

        public static string LxDuration
        {
            get
            {
                return ResourceManager.GetString("LxDuration", resourceCulture);
            }
        }

        public static string LxEnum
        {
            get
            {
                return ResourceManager.GetString("LxEnum", resourceCulture);
            }
        }

        public static string LxExclude
        {
            get
            {
                return ResourceManager.GetString("LxExclude", resourceCulture);
            }
        }

        public static string LxFloat
        {
            get
            {
                return ResourceManager.GetString("LxFloat", resourceCulture);
            }
        }

        public static string LxGraphxControlxPan
        {
            get
            {
                return ResourceManager.GetString("LxGraphxControlxPan", resourceCulture);
            }
        }

        public static string LxGraphxControlxSelection
        {
            get
            {
                return ResourceManager.GetString("LxGraphxControlxSelection", resourceCulture);
            }
        }

        public static string LxHardwareFamily
        {
            get
            {
                return ResourceManager.GetString("LxHardwareFamily", resourceCulture);
            }
        }

        public static string LxHardwareReference
        {
            get
            {
                return ResourceManager.GetString("LxHardwareReference", resourceCulture);
            }
        }

        public static string LxImportxImportHierarchy
        {
            get
            {
                return ResourceManager.GetString("LxImportxImportHierarchy", resourceCulture);
            }
        }

        public static string LxImportxOverwriteContent
        {
            get
            {
                return ResourceManager.GetString("LxImportxOverwriteContent", resourceCulture);
            }
        }

        public static string LxInteger
        {
            get
            {
                return ResourceManager.GetString("LxInteger", resourceCulture);
            }
        }

        public static string LxLocationsxRemoveSelection
        {
            get
            {
                return ResourceManager.GetString("LxLocationsxRemoveSelection", resourceCulture);
            }
        }

        public static string LxLogTool
        {
            get
            {
                return ResourceManager.GetString("LxLogTool", resourceCulture);
            }
        }

        public static string LxLong
        {
            get
            {
                return ResourceManager.GetString("LxLong", resourceCulture);
            }
        }

        public static string LxMenuxExportxGif
        {
            get
            {
                return ResourceManager.GetString("LxMenuxExportxGif", resourceCulture);
            }
        }

        public static string LxMenuxExportxJpeg
        {
            get
            {
                return ResourceManager.GetString("LxMenuxExportxJpeg", resourceCulture);
            }
        }

        public static string LxMenuxExportxPng
        {
            get
            {
                return ResourceManager.GetString("LxMenuxExportxPng", resourceCulture);
            }
        }

        public static string LxMenuxExportxSbk
        {
            get
            {
                return ResourceManager.GetString("LxMenuxExportxSbk", resourceCulture);
            }
        }

        public static string LxMenuxInvertSelection
        {
            get
            {
                return ResourceManager.GetString("LxMenuxInvertSelection", resourceCulture);
            }
        }

        public static string LxMenuxSelectAll
        {
            get
            {
                return ResourceManager.GetString("LxMenuxSelectAll", resourceCulture);
            }
        }

        public static string LxMenuxSelectNone
        {
            get
            {
                return ResourceManager.GetString("LxMenuxSelectNone", resourceCulture);
            }
        }

        public static string LxNetworkType
        {
            get
            {
                return ResourceManager.GetString("LxNetworkType", resourceCulture);
            }
        }

        public static string LxNewVersion
        {
            get
            {
                return ResourceManager.GetString("LxNewVersion", resourceCulture);
            }
        }

        public static string LxNewxOpenDialog
        {
            get
            {
                return ResourceManager.GetString("LxNewxOpenDialog", resourceCulture);
            }
        }

        public static string LxNoNameTag
        {
            get
            {
                return ResourceManager.GetString("LxNoNameTag", resourceCulture);
            }
        }

        public static string LxOpenReferenceContainer
        {
            get
            {
                return ResourceManager.GetString("LxOpenReferenceContainer", resourceCulture);
            }
        }

        public static string LxOrigin
        {
            get
            {
                return ResourceManager.GetString("LxOrigin", resourceCulture);
            }
        }

        public static string LxProtected
        {
            get
            {
                return ResourceManager.GetString("LxProtected", resourceCulture);
            }
        }

        public static string LxPurge
        {
            get
            {
                return ResourceManager.GetString("LxPurge", resourceCulture);
            }
        }

        public static string LxPurgexCatalogxDependenciesPanel
        {
            get
            {
                return ResourceManager.GetString("LxPurgexCatalogxDependenciesPanel", resourceCulture);
            }
        }

        public static string LxPurgexCatalogxHooksPanel
        {
            get
            {
                return ResourceManager.GetString("LxPurgexCatalogxHooksPanel", resourceCulture);
            }
        }

        public static string LxReadOnly
        {
            get
            {
                return ResourceManager.GetString("LxReadOnly", resourceCulture);
            }
        }

        public static string LxRemove
        {
            get
            {
                return ResourceManager.GetString("LxRemove", resourceCulture);
            }
        }

        public static string LxRemoveTargetLocation
        {
            get
            {
                return ResourceManager.GetString("LxRemoveTargetLocation", resourceCulture);
            }
        }

        public static string LxReplace
        {
            get
            {
                return ResourceManager.GetString("LxReplace", resourceCulture);
            }
        }

        public static string LxReplacexConflicts
        {
            get
            {
                return ResourceManager.GetString("LxReplacexConflicts", resourceCulture);
            }
        }

        public static string LxSearch
        {
            get
            {
                return ResourceManager.GetString("LxSearch", resourceCulture);
            }
        }

        public static string LxShort
        {
            get
            {
                return ResourceManager.GetString("LxShort", resourceCulture);
            }
        }

        public static string LxSkip
        {
            get
            {
                return ResourceManager.GetString("LxSkip", resourceCulture);
            }
        }

        public static string LxSolverError
        {
            get
            {
                return ResourceManager.GetString("LxSolverError", resourceCulture);
            }
        }

        public static string LxString
        {
            get
            {
                return ResourceManager.GetString("LxString", resourceCulture);
            }
        }

        public static string LxTemplateLoadFailure
        {
            get
            {
                return ResourceManager.GetString("LxTemplateLoadFailure", resourceCulture);
            }
        }

        public static string LxThisReference
        {
            get
            {
                return ResourceManager.GetString("LxThisReference", resourceCulture);
            }
        }

        public static string LxTime
        {
            get
            {
                return ResourceManager.GetString("LxTime", resourceCulture);
            }
        }

        public static string LxTryAgain
        {
            get
            {
                return ResourceManager.GetString("LxTryAgain", resourceCulture);
            }
        }

        public static string LxUnprotected
        {
            get
            {
                return ResourceManager.GetString("LxUnprotected", resourceCulture);
            }
        }

        public static string LxUnsignedByte
        {
            get
            {
                return ResourceManager.GetString("LxUnsignedByte", resourceCulture);
            }
        }

        public static string LxUnsignedInt
        {
            get
            {
                return ResourceManager.GetString("LxUnsignedInt", resourceCulture);
            }
        }

        public static string LxUnsignedLong
        {
            get
            {
                return ResourceManager.GetString("LxUnsignedLong", resourceCulture);
            }
        }

        public static string LxUnsignedShort
        {
            get
            {
                return ResourceManager.GetString("LxUnsignedShort", resourceCulture);
            }
        }

        public static string LxUpdate
        {
            get
            {
                return ResourceManager.GetString("LxUpdate", resourceCulture);
            }
        }

        public static string LxUsabilityState
        {
            get
            {
                return ResourceManager.GetString("LxUsabilityState", resourceCulture);
            }
        }

        public static string LxVariant
        {
            get
            {
                return ResourceManager.GetString("LxVariant", resourceCulture);
            }
        }

        public static string LxxItemNotFound
        {
            get
            {
                return ResourceManager.GetString("LxxItemNotFound", resourceCulture);
            }
        }

        public static string Max
        {
            get
            {
                return ResourceManager.GetString("Max", resourceCulture);
            }
        }

        public static string MaxLimitExceeded
        {
            get
            {
                return ResourceManager.GetString("MaxLimitExceeded", resourceCulture);
            }
        }

        public static string MConcat
        {
            get
            {
                return ResourceManager.GetString("MConcat", resourceCulture);
            }
        }

        public static string Menu
        {
            get
            {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }

        public static string MenuClose
        {
            get
            {
                return ResourceManager.GetString("MenuClose", resourceCulture);
            }
        }

        public static string MenuEdit
        {
            get
            {
                return ResourceManager.GetString("MenuEdit", resourceCulture);
            }
        }

        public static string MenuTools
        {
            get
            {
                return ResourceManager.GetString("MenuTools", resourceCulture);
            }
        }

        public static string MenuView
        {
            get
            {
                return ResourceManager.GetString("MenuView", resourceCulture);
            }
        }

        public static string Mid
        {
            get
            {
                return ResourceManager.GetString("Mid", resourceCulture);
            }
        }

        public static string Min
        {
            get
            {
                return ResourceManager.GetString("Min", resourceCulture);
            }
        }

        public static string Mode
        {
            get
            {
                return ResourceManager.GetString("Mode", resourceCulture);
            }
        }

        public static string ModifiedIdentifiersDialogTitle
        {
            get
            {
                return ResourceManager.GetString("ModifiedIdentifiersDialogTitle", resourceCulture);
            }
        }

        public static string MoveRoot
        {
            get
            {
                return ResourceManager.GetString("MoveRoot", resourceCulture);
            }
        }

        public static string MoveTo
        {
            get
            {
                return ResourceManager.GetString("MoveTo", resourceCulture);
            }
        }

        public static string MsgNoExternalReferences
        {
            get
            {
                return ResourceManager.GetString("MsgNoExternalReferences", resourceCulture);
            }
        }

        public static string MsgxCatalogxActionExecute
        {
            get
            {
                return ResourceManager.GetString("MsgxCatalogxActionExecute", resourceCulture);
            }
        }

        public static string MsgxCatalogxEmptySelection
        {
            get
            {
                return ResourceManager.GetString("MsgxCatalogxEmptySelection", resourceCulture);
            }
        }

        public static string MsgxChangeToEdit
        {
            get
            {
                return ResourceManager.GetString("MsgxChangeToEdit", resourceCulture);
            }
        }

        public static string MsgxCollectionFilter
        {
            get
            {
                return ResourceManager.GetString("MsgxCollectionFilter", resourceCulture);
            }
        }

        public static string MsgxDependencyTree
        {
            get
            {
                return ResourceManager.GetString("MsgxDependencyTree", resourceCulture);
            }
        }

        public static string MsgxDialogxNew
        {
            get
            {
                return ResourceManager.GetString("MsgxDialogxNew", resourceCulture);
            }
        }

        public static string MsgxDialogxReplace
        {
            get
            {
                return ResourceManager.GetString("MsgxDialogxReplace", resourceCulture);
            }
        }

        public static string MsgxDisplayInformation
        {
            get
            {
                return ResourceManager.GetString("MsgxDisplayInformation", resourceCulture);
            }
        }

        public static string MsgxDisplayInformationTwoLines
        {
            get
            {
                return ResourceManager.GetString("MsgxDisplayInformationTwoLines", resourceCulture);
            }
        }

        public static string MsgxDisplayInformationWithDescription
        {
            get
            {
                return ResourceManager.GetString("MsgxDisplayInformationWithDescription", resourceCulture);
            }
        }

        public static string MsgxDisplayItemsTree
        {
            get
            {
                return ResourceManager.GetString("MsgxDisplayItemsTree", resourceCulture);
            }
        }

        public static string MsgxDisplayTemplatesList
        {
            get
            {
                return ResourceManager.GetString("MsgxDisplayTemplatesList", resourceCulture);
            }
        }

        public static string MsgxDragExcludedElement
        {
            get
            {
                return ResourceManager.GetString("MsgxDragExcludedElement", resourceCulture);
            }
        }

        public static string MsgxDropExcludedElement
        {
            get
            {
                return ResourceManager.GetString("MsgxDropExcludedElement", resourceCulture);
            }
        }

        public static string MsgxEditorAlreadyOpen
        {
            get
            {
                return ResourceManager.GetString("MsgxEditorAlreadyOpen", resourceCulture);
            }
        }

        public static string MsgxEditorxFind
        {
            get
            {
                return ResourceManager.GetString("MsgxEditorxFind", resourceCulture);
            }
        }

        public static string MsgxElementaryDisablexCardinality
        {
            get
            {
                return ResourceManager.GetString("MsgxElementaryDisablexCardinality", resourceCulture);
            }
        }

        public static string MsgxEmptyExport
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyExport", resourceCulture);
            }
        }

        public static string MsgxEmptyExportDependency
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyExportDependency", resourceCulture);
            }
        }

        public static string MsgxEmptyExportDependenMsgxEmptyTemplateSelection
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyExportDependenMsgxEmptyTemplateSelection", resourceCulture);
            }
        }

        public static string MsgxEmptyExportTemplates
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyExportTemplates", resourceCulture);
            }
        }

        public static string MsgxEmptyImport
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyImport", resourceCulture);
            }
        }

        public static string MsgxEmptyImportDependency
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyImportDependency", resourceCulture);
            }
        }

        public static string MsgxEmptyImportDependenMsgxEmptyTemplateSelection
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyImportDependenMsgxEmptyTemplateSelection", resourceCulture);
            }
        }

        public static string MsgxEmptyImportTemplates
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyImportTemplates", resourceCulture);
            }
        }

        public static string MsgxEmptyPurge
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyPurge", resourceCulture);
            }
        }

        public static string MsgxEmptyPurgeTemplates
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyPurgeTemplates", resourceCulture);
            }
        }

        public static string MsgxEmptyRequered
        {
            get
            {
                return ResourceManager.GetString("MsgxEmptyRequered", resourceCulture);
            }
        }

        public static string MsgxErrorxImport
        {
            get
            {
                return ResourceManager.GetString("MsgxErrorxImport", resourceCulture);
            }
        }

        public static string MsgxErrorxNoLocations
        {
            get
            {
                return ResourceManager.GetString("MsgxErrorxNoLocations", resourceCulture);
            }
        }

        public static string MsgxExcludeElement
        {
            get
            {
                return ResourceManager.GetString("MsgxExcludeElement", resourceCulture);
            }
        }

        public static string MsgxExplorerxFind
        {
            get
            {
                return ResourceManager.GetString("MsgxExplorerxFind", resourceCulture);
            }
        }

        public static string MsgxExportDialog
        {
            get
            {
                return ResourceManager.GetString("MsgxExportDialog", resourceCulture);
            }
        }

        public static string MsgxExportTemplateModified
        {
            get
            {
                return ResourceManager.GetString("MsgxExportTemplateModified", resourceCulture);
            }
        }

        public static string MsgxExternalReferences
        {
            get
            {
                return ResourceManager.GetString("MsgxExternalReferences", resourceCulture);
            }
        }

        public static string MsgxFilterMember
        {
            get
            {
                return ResourceManager.GetString("MsgxFilterMember", resourceCulture);
            }
        }

        public static string MsgxForzeReadOnly
        {
            get
            {
                return ResourceManager.GetString("MsgxForzeReadOnly", resourceCulture);
            }
        }

        public static string MsgxGraphxClone
        {
            get
            {
                return ResourceManager.GetString("MsgxGraphxClone", resourceCulture);
            }
        }

        public static string MsgxGraphxMove
        {
            get
            {
                return ResourceManager.GetString("MsgxGraphxMove", resourceCulture);
            }
        }

        public static string MsgxImportDialog
        {
            get
            {
                return ResourceManager.GetString("MsgxImportDialog", resourceCulture);
            }
        }

        public static string MsgxImportxError
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxError", resourceCulture);
            }
        }

        public static string MsgxImportxOverrideContent
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxOverrideContent", resourceCulture);
            }
        }

        public static string MsgxImportxReferencexAlreadyExist
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxReferencexAlreadyExist", resourceCulture);
            }
        }

        public static string MsgxImportxResolving
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxResolving", resourceCulture);
            }
        }

        public static string MsgxImportxTemplatexAlreadyExist
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxTemplatexAlreadyExist", resourceCulture);
            }
        }

        public static string MsgxImportxTemplatexConflict
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxTemplatexConflict", resourceCulture);
            }
        }

        public static string MsgxImportxUploadingSbk
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxUploadingSbk", resourceCulture);
            }
        }

        public static string MsgxImportxVerifying
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxVerifying", resourceCulture);
            }
        }

        public static string MsgxImportxVersionConflict
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxVersionConflict", resourceCulture);
            }
        }

        public static string MsgxImportxVersionConflictxOldVersion
        {
            get
            {
                return ResourceManager.GetString("MsgxImportxVersionConflictxOldVersion", resourceCulture);
            }
        }

        public static string MsgxItemNotFound
        {
            get
            {
                return ResourceManager.GetString("MsgxItemNotFound", resourceCulture);
            }
        }

        public static string MsgxMenuxNewTemplate
        {
            get
            {
                return ResourceManager.GetString("MsgxMenuxNewTemplate", resourceCulture);
            }
        }

        public static string MsgxParameterExplorer
        {
            get
            {
                return ResourceManager.GetString("MsgxParameterExplorer", resourceCulture);
            }
        }

        public static string MsgxPurgeDialog
        {
            get
            {
                return ResourceManager.GetString("MsgxPurgeDialog", resourceCulture);
            }
        }

        public static string MsgxReplaceInParent
        {
            get
            {
                return ResourceManager.GetString("MsgxReplaceInParent", resourceCulture);
            }
        }

        public static string MsgxReplacexConflicts
        {
            get
            {
                return ResourceManager.GetString("MsgxReplacexConflicts", resourceCulture);
            }
        }

        public static string MsgxReplacexMultipleTemplateConflicts
        {
            get
            {
                return ResourceManager.GetString("MsgxReplacexMultipleTemplateConflicts", resourceCulture);
            }
        }

        public static string MsgxRetrievingInformation
        {
            get
            {
                return ResourceManager.GetString("MsgxRetrievingInformation", resourceCulture);
            }
        }

        public static string MsgxSave
        {
            get
            {
                return ResourceManager.GetString("MsgxSave", resourceCulture);
            }
        }

        public static string MsgxSaveAs
        {
            get
            {
                return ResourceManager.GetString("MsgxSaveAs", resourceCulture);
            }
        }

        public static string MsgxSaveMappingWarning
        {
            get
            {
                return ResourceManager.GetString("MsgxSaveMappingWarning", resourceCulture);
            }
        }

        public static string MsgxShowExportResult
        {
            get
            {
                return ResourceManager.GetString("MsgxShowExportResult", resourceCulture);
            }
        }

        public static string MsgxShowOnlySelected
        {
            get
            {
                return ResourceManager.GetString("MsgxShowOnlySelected", resourceCulture);
            }
        }

        public static string MsgxSolverError
        {
            get
            {
                return ResourceManager.GetString("MsgxSolverError", resourceCulture);
            }
        }

        public static string MsgxSwitchDetails
        {
            get
            {
                return ResourceManager.GetString("MsgxSwitchDetails", resourceCulture);
            }
        }

        public static string MsgxTemplateLoadFailure
        {
            get
            {
                return ResourceManager.GetString("MsgxTemplateLoadFailure", resourceCulture);
            }
        }

        public static string MsgxTooltipxTemplate
        {
            get
            {
                return ResourceManager.GetString("MsgxTooltipxTemplate", resourceCulture);
            }
        }

        public static string MsgxUpdateIncludeTo
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdateIncludeTo", resourceCulture);
            }
        }

        public static string MsgxUpdateInParent
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdateInParent", resourceCulture);
            }
        }

        public static string MsgxUpdateTemplateProcess
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdateTemplateProcess", resourceCulture);
            }
        }

        public static string MsgxUpdatexAlreadyUpdated
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdatexAlreadyUpdated", resourceCulture);
            }
        }

        public static string MsgxUpdatexAlreadyUpdatedScanFolders
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdatexAlreadyUpdatedScanFolders", resourceCulture);
            }
        }

        public static string MsgxUpdatexErrorxConvert
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdatexErrorxConvert", resourceCulture);
            }
        }

        public static string MsgxUpdatexErrorxEqual
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdatexErrorxEqual", resourceCulture);
            }
        }

        public static string MsgxUpdatexErrorxGeneric
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdatexErrorxGeneric", resourceCulture);
            }
        }

        public static string MsgxUpdatexTemplateAlreadyUpdated
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdatexTemplateAlreadyUpdated", resourceCulture);
            }
        }

        public static string MsgxUpdatexTemplateAlreadyUpdatedExist
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdatexTemplateAlreadyUpdatedExist", resourceCulture);
            }
        }

        public static string MsgxUpdatexTemplateCreateNewVersion
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdatexTemplateCreateNewVersion", resourceCulture);
            }
        }

        public static string MsgxUpdatexTemplateDialog
        {
            get
            {
                return ResourceManager.GetString("MsgxUpdatexTemplateDialog", resourceCulture);
            }
        }

        public static string MsgxUsedBy
        {
            get
            {
                return ResourceManager.GetString("MsgxUsedBy", resourceCulture);
            }
        }

        public static string Mul
        {
            get
            {
                return ResourceManager.GetString("Mul", resourceCulture);
            }
        }

        public static string Mux
        {
            get
            {
                return ResourceManager.GetString("Mux", resourceCulture);
            }
        }

        public static string Name
        {
            get
            {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string NavigateTo
        {
            get
            {
                return ResourceManager.GetString("NavigateTo", resourceCulture);
            }
        }

        public static string Nested
        {
            get
            {
                return ResourceManager.GetString("Nested", resourceCulture);
            }
        }

        public static string Network
        {
            get
            {
                return ResourceManager.GetString("Network", resourceCulture);
            }
        }

        public static string NetworkDevice
        {
            get
            {
                return ResourceManager.GetString("NetworkDevice", resourceCulture);
            }
        }

        public static string New
        {
            get
            {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }

        public static string NewBuild
        {
            get
            {
                return ResourceManager.GetString("NewBuild", resourceCulture);
            }
        }

        public static string NewElement
        {
            get
            {
                return ResourceManager.GetString("NewElement", resourceCulture);
            }
        }

        public static string NewIdentifier
        {
            get
            {
                return ResourceManager.GetString("NewIdentifier", resourceCulture);
            }
        }

        public static string NewMajor
        {
            get
            {
                return ResourceManager.GetString("NewMajor", resourceCulture);
            }
        }

        public static string NewMinor
        {
            get
            {
                return ResourceManager.GetString("NewMinor", resourceCulture);
            }
        }

        public static string NewVersion
        {
            get
            {
                return ResourceManager.GetString("NewVersion", resourceCulture);
            }
        }

        public static string No
        {
            get
            {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        public static string NodesPerBranch
        {
            get
            {
                return ResourceManager.GetString("NodesPerBranch", resourceCulture);
            }
        }

        public static string None
        {
            get
            {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        public static string Not
        {
            get
            {
                return ResourceManager.GetString("Not", resourceCulture);
            }
        }

        public static string NotApplicable
        {
            get
            {
                return ResourceManager.GetString("NotApplicable", resourceCulture);
            }
        }

        public static string NotApproved
        {
            get
            {
                return ResourceManager.GetString("NotApproved", resourceCulture);
            }
        }

        public static string NotEqual
        {
            get
            {
                return ResourceManager.GetString("NotEqual", resourceCulture);
            }
        }

        public static string NoUsages
        {
            get
            {
                return ResourceManager.GetString("NoUsages", resourceCulture);
            }
        }

        public static string Obsolete
        {
            get
            {
                return ResourceManager.GetString("Obsolete", resourceCulture);
            }
        }

        public static string OpenContainer
        {
            get
            {
                return ResourceManager.GetString("OpenContainer", resourceCulture);
            }
        }

        public static string OpenEditModeMessage
        {
            get
            {
                return ResourceManager.GetString("OpenEditModeMessage", resourceCulture);
            }
        }

        public static string OpenTemplateWizard
        {
            get
            {
                return ResourceManager.GetString("OpenTemplateWizard", resourceCulture);
            }
        }

        public static string OpenViewOnlyModeMessage
        {
            get
            {
                return ResourceManager.GetString("OpenViewOnlyModeMessage", resourceCulture);
            }
        }

        public static string OptimizeBindings
        {
            get
            {
                return ResourceManager.GetString("OptimizeBindings", resourceCulture);
            }
        }

        public static string Optional
        {
            get
            {
                return ResourceManager.GetString("Optional", resourceCulture);
            }
        }

        public static string Or
        {
            get
            {
                return ResourceManager.GetString("Or", resourceCulture);
            }
        }

        public static string Other
        {
            get
            {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }

        public static string OtherVersion
        {
            get
            {
                return ResourceManager.GetString("OtherVersion", resourceCulture);
            }
        }

        public static string Parameter
        {
            get
            {
                return ResourceManager.GetString("Parameter", resourceCulture);
            }
        }

        public static string Parameters
        {
            get
            {
                return ResourceManager.GetString("Parameters", resourceCulture);
            }
        }

        public static string Participant
        {
            get
            {
                return ResourceManager.GetString("Participant", resourceCulture);
            }
        }

        public static string PasswordNotSetError
        {
            get
            {
                return ResourceManager.GetString("PasswordNotSetError", resourceCulture);
            }
        }

        public static string PathFormat
        {
            get
            {
                return ResourceManager.GetString("PathFormat", resourceCulture);
            }
        }

        public static string Platform
        {
            get
            {
                return ResourceManager.GetString("Platform", resourceCulture);
            }
        }

        public static string Port
        {
            get
            {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }

        public static string Position
        {
            get
            {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }

        public static string Producer
        {
            get
            {
                return ResourceManager.GetString("Producer", resourceCulture);
            }
        }

        public static string ProjectGlobalSBK
        {
            get
            {
                return ResourceManager.GetString("ProjectGlobalSBK", resourceCulture);
            }
        }

        public static string ProjectID
        {
            get
            {
                return ResourceManager.GetString("ProjectID", resourceCulture);
            }
        }

        public static string Properties
        {
            get
            {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }

        public static string ProposeIdentifier
        {
            get
            {
                return ResourceManager.GetString("ProposeIdentifier", resourceCulture);
            }
        }

        public static string Protection
        {
            get
            {
                return ResourceManager.GetString("Protection", resourceCulture);
            }
        }

        public static string ReadOnly
        {
            get
            {
                return ResourceManager.GetString("ReadOnly", resourceCulture);
            }
        }

        public static string ReadOnlyWarningMessage
        {
            get
            {
                return ResourceManager.GetString("ReadOnlyWarningMessage", resourceCulture);
            }
        }

        public static string Recovery
        {
            get
            {
                return ResourceManager.GetString("Recovery", resourceCulture);
            }
        }

        public static string RecoveryTemplateQuestion
        {
            get
            {
                return ResourceManager.GetString("RecoveryTemplateQuestion", resourceCulture);
            }
        }

        public static string Redo
        {
            get
            {
                return ResourceManager.GetString("Redo", resourceCulture);
            }
        }

        public static string Reload
        {
            get
            {
                return ResourceManager.GetString("Reload", resourceCulture);
            }
        }

        public static string ReloadConfirmMessage
        {
            get
            {
                return ResourceManager.GetString("ReloadConfirmMessage", resourceCulture);
            }
        }

        public static string ReloadTemplateQuestion
        {
            get
            {
                return ResourceManager.GetString("ReloadTemplateQuestion", resourceCulture);
            }
        }

        public static string RemoveEnumeration
        {
            get
            {
                return ResourceManager.GetString("RemoveEnumeration", resourceCulture);
            }
        }

        public static string RemoveRuleColumn
        {
            get
            {
                return ResourceManager.GetString("RemoveRuleColumn", resourceCulture);
            }
        }

        public static string Replace
        {
            get
            {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }

        public static string ReplaceInvalidTemplateSelection
        {
            get
            {
                return ResourceManager.GetString("ReplaceInvalidTemplateSelection", resourceCulture);
            }
        }

        public static string ReplaceTemplateInParent
        {
            get
            {
                return ResourceManager.GetString("ReplaceTemplateInParent", resourceCulture);
            }
        }

        public static string Required
        {
            get
            {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }

        public static string Right
        {
            get
            {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }

        public static string Role
        {
            get
            {
                return ResourceManager.GetString("Role", resourceCulture);
            }
        }

        public static string RoleDescription
        {
            get
            {
                return ResourceManager.GetString("RoleDescription", resourceCulture);
            }
        }

        public static string Rules
        {
            get
            {
                return ResourceManager.GetString("Rules", resourceCulture);
            }
        }

        public static string SaveAsRequeredMessage
        {
            get
            {
                return ResourceManager.GetString("SaveAsRequeredMessage", resourceCulture);
            }
        }

        public static string SaveAsRequeredMessageForDollarTemplate
        {
            get
            {
                return ResourceManager.GetString("SaveAsRequeredMessageForDollarTemplate", resourceCulture);
            }
        }

        public static string SaveTemplateQuestion
        {
            get
            {
                return ResourceManager.GetString("SaveTemplateQuestion", resourceCulture);
            }
        }

        public static string SearchGlobalTemplates
        {
            get
            {
                return ResourceManager.GetString("SearchGlobalTemplates", resourceCulture);
            }
        }

        public static string SearchInstancePath
        {
            get
            {
                return ResourceManager.GetString("SearchInstancePath", resourceCulture);
            }
        }

        public static string Select
        {
            get
            {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }

        public static string SelectedFilteredProperty
        {
            get
            {
                return ResourceManager.GetString("SelectedFilteredProperty", resourceCulture);
            }
        }

        public static string SelectNestedFlow
        {
            get
            {
                return ResourceManager.GetString("SelectNestedFlow", resourceCulture);
            }
        }

        public static string SelectRole
        {
            get
            {
                return ResourceManager.GetString("SelectRole", resourceCulture);
            }
        }

        public static string SelectTemplateLocation
        {
            get
            {
                return ResourceManager.GetString("SelectTemplateLocation", resourceCulture);
            }
        }

        public static string Settings
        {
            get
            {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }

        public static string ShowIsConnected
        {
            get
            {
                return ResourceManager.GetString("ShowIsConnected", resourceCulture);
            }
        }

        public static string ShowSelected
        {
            get
            {
                return ResourceManager.GetString("ShowSelected", resourceCulture);
            }
        }

        public static string ShowTemplates
        {
            get
            {
                return ResourceManager.GetString("ShowTemplates", resourceCulture);
            }
        }

        public static string ShowUnbound
        {
            get
            {
                return ResourceManager.GetString("ShowUnbound", resourceCulture);
            }
        }

        public static string Signature
        {
            get
            {
                return ResourceManager.GetString("Signature", resourceCulture);
            }
        }

        public static string SkipOrUpdate
        {
            get
            {
                return ResourceManager.GetString("SkipOrUpdate", resourceCulture);
            }
        }

        public static string SnapToRules
        {
            get
            {
                return ResourceManager.GetString("SnapToRules", resourceCulture);
            }
        }

        public static string SourcePath
        {
            get
            {
                return ResourceManager.GetString("SourcePath", resourceCulture);
            }
        }

        public static string SpacedInformation
        {
            get
            {
                return ResourceManager.GetString("SpacedInformation", resourceCulture);
            }
        }

        public static string Standard
        {
            get
            {
                return ResourceManager.GetString("Standard", resourceCulture);
            }
        }

        public static string State
        {
            get
            {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }

        public static string StationNode
        {
            get
            {
                return ResourceManager.GetString("StationNode", resourceCulture);
            }
        }

        public static string Sub
        {
            get
            {
                return ResourceManager.GetString("Sub", resourceCulture);
            }
        }

        public static string SubType
        {
            get
            {
                return ResourceManager.GetString("SubType", resourceCulture);
            }
        }

        public static string Sum
        {
            get
            {
                return ResourceManager.GetString("Sum", resourceCulture);
            }
        }

        public static string SwitchFlow
        {
            get
            {
                return ResourceManager.GetString("SwitchFlow", resourceCulture);
            }
        }

        public static string SwitchMode
        {
            get
            {
                return ResourceManager.GetString("SwitchMode", resourceCulture);
            }
        }

        public static string SwitchTo
        {
            get
            {
                return ResourceManager.GetString("SwitchTo", resourceCulture);
            }
        }

        public static string SystemParameterArea
        {
            get
            {
                return ResourceManager.GetString("SystemParameterArea", resourceCulture);
            }
        }

        public static string SystemParameterDescription
        {
            get
            {
                return ResourceManager.GetString("SystemParameterDescription", resourceCulture);
            }
        }

        public static string SystemParameterInstanceID
        {
            get
            {
                return ResourceManager.GetString("SystemParameterInstanceID", resourceCulture);
            }
        }

        public static string SystemParameterReorderMessage
        {
            get
            {
                return ResourceManager.GetString("SystemParameterReorderMessage", resourceCulture);
            }
        }

        public static string TaxonomyExplorer
        {
            get
            {
                return ResourceManager.GetString("TaxonomyExplorer", resourceCulture);
            }
        }

        public static string Template
        {
            get
            {
                return ResourceManager.GetString("Template", resourceCulture);
            }
        }

        public static string TemplateCannotContainDollar
        {
            get
            {
                return ResourceManager.GetString("TemplateCannotContainDollar", resourceCulture);
            }
        }

        public static string TemplateCountWarning
        {
            get
            {
                return ResourceManager.GetString("TemplateCountWarning", resourceCulture);
            }
        }

        public static string TemplateEditors
        {
            get
            {
                return ResourceManager.GetString("TemplateEditors", resourceCulture);
            }
        }

        public static string TemplateExplorer
        {
            get
            {
                return ResourceManager.GetString("TemplateExplorer", resourceCulture);
            }
        }

        public static string TemplateExplorer_Description
        {
            get
            {
                return ResourceManager.GetString("TemplateExplorer_Description", resourceCulture);
            }
        }

        public static string TemplateFormat
        {
            get
            {
                return ResourceManager.GetString("TemplateFormat", resourceCulture);
            }
        }

        public static string TemplateReplaceMsg
        {
            get
            {
                return ResourceManager.GetString("TemplateReplaceMsg", resourceCulture);
            }
        }

        public static string TemplateSecureKeyCorrupted
        {
            get
            {
                return ResourceManager.GetString("TemplateSecureKeyCorrupted", resourceCulture);
            }
        }

        public static string TemplateSecureKeyExpired
        {
            get
            {
                return ResourceManager.GetString("TemplateSecureKeyExpired", resourceCulture);
            }
        }

        public static string TemplateToDuplicate
        {
            get
            {
                return ResourceManager.GetString("TemplateToDuplicate", resourceCulture);
            }
        }

        public static string TemplateToReplace
        {
            get
            {
                return ResourceManager.GetString("TemplateToReplace", resourceCulture);
            }
        }

        public static string TemplateToRetain
        {
            get
            {
                return ResourceManager.GetString("TemplateToRetain", resourceCulture);
            }
        }

        public static string Temporal
        {
            get
            {
                return ResourceManager.GetString("Temporal", resourceCulture);
            }
        }

        public static string TextNotFound
        {
            get
            {
                return ResourceManager.GetString("TextNotFound", resourceCulture);
            }
        }

        public static string ThisFolder
        {
            get
            {
                return ResourceManager.GetString("ThisFolder", resourceCulture);
            }
        }

        public static string ThisTemplate
        {
            get
            {
                return ResourceManager.GetString("ThisTemplate", resourceCulture);
            }
        }

        public static string TitleFormat
        {
            get
            {
                return ResourceManager.GetString("TitleFormat", resourceCulture);
            }
        }

        public static string TitleViewOnlyFormat
        {
            get
            {
                return ResourceManager.GetString("TitleViewOnlyFormat", resourceCulture);
            }
        }

        public static string Toolbox
        {
            get
            {
                return ResourceManager.GetString("Toolbox", resourceCulture);
            }
        }

        public static string ToolboxEmpty
        {
            get
            {
                return ResourceManager.GetString("ToolboxEmpty", resourceCulture);
            }
        }

        public static string TopLevelTemplates
        {
            get
            {
                return ResourceManager.GetString("TopLevelTemplates", resourceCulture);
            }
        }

        public static string TopologyGlobalSBK
        {
            get
            {
                return ResourceManager.GetString("TopologyGlobalSBK", resourceCulture);
            }
        }

        public static string TopologyID
        {
            get
            {
                return ResourceManager.GetString("TopologyID", resourceCulture);
            }
        }

        public static string Transformations
        {
            get
            {
                return ResourceManager.GetString("Transformations", resourceCulture);
            }
        }

        public static string Type
        {
            get
            {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }

        public static string UnboundFilteredProperty
        {
            get
            {
                return ResourceManager.GetString("UnboundFilteredProperty", resourceCulture);
            }
        }

        public static string Undo
        {
            get
            {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }

        public static string Untitle
        {
            get
            {
                return ResourceManager.GetString("Untitle", resourceCulture);
            }
        }

        public static string UpdatedCompletedWithWarnings
        {
            get
            {
                return ResourceManager.GetString("UpdatedCompletedWithWarnings", resourceCulture);
            }
        }

        public static string UpdateFolderTemplates
        {
            get
            {
                return ResourceManager.GetString("UpdateFolderTemplates", resourceCulture);
            }
        }

        public static string UpdateInterfaceInParent
        {
            get
            {
                return ResourceManager.GetString("UpdateInterfaceInParent", resourceCulture);
            }
        }

        public static string UpdateTemplateInParent
        {
            get
            {
                return ResourceManager.GetString("UpdateTemplateInParent", resourceCulture);
            }
        }

        public static string UpdateTemplates
        {
            get
            {
                return ResourceManager.GetString("UpdateTemplates", resourceCulture);
            }
        }

        public static string Url
        {
            get
            {
                return ResourceManager.GetString("Url", resourceCulture);
            }
        }

        public static string UsabilityState
        {
            get
            {
                return ResourceManager.GetString("UsabilityState", resourceCulture);
            }
        }

        public static string UsabilityStateNew
        {
            get
            {
                return ResourceManager.GetString("UsabilityStateNew", resourceCulture);
            }
        }

        public static string UsabilityStateOld
        {
            get
            {
                return ResourceManager.GetString("UsabilityStateOld", resourceCulture);
            }
        }

        public static string UseAs
        {
            get
            {
                return ResourceManager.GetString("UseAs", resourceCulture);
            }
        }

        public static string UsedFrom
        {
            get
            {
                return ResourceManager.GetString("UsedFrom", resourceCulture);
            }
        }

        public static string Valid
        {
            get
            {
                return ResourceManager.GetString("Valid", resourceCulture);
            }
        }

        public static string Validation
        {
            get
            {
                return ResourceManager.GetString("Validation", resourceCulture);
            }
        }

        public static string Value
        {
            get
            {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }

        public static string ValueInRange
        {
            get
            {
                return ResourceManager.GetString("ValueInRange", resourceCulture);
            }
        }

        public static string Values
        {
            get
            {
                return ResourceManager.GetString("Values", resourceCulture);
            }
        }

        public static string Version
        {
            get
            {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }

        public static string VersionFormat
        {
            get
            {
                return ResourceManager.GetString("VersionFormat", resourceCulture);
            }
        }

        public static string VersionInformation
        {
            get
            {
                return ResourceManager.GetString("VersionInformation", resourceCulture);
            }
        }

        public static string VersionInvalid
        {
            get
            {
                return ResourceManager.GetString("VersionInvalid", resourceCulture);
            }
        }

        public static string ViewMode
        {
            get
            {
                return ResourceManager.GetString("ViewMode", resourceCulture);
            }
        }

        public static string ViewModifiedIdentifiers
        {
            get
            {
                return ResourceManager.GetString("ViewModifiedIdentifiers", resourceCulture);
            }
        }

        public static string Xor
        {
            get
            {
                return ResourceManager.GetString("Xor", resourceCulture);
            }
        }

        public static string Yes
        {
            get
            {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
