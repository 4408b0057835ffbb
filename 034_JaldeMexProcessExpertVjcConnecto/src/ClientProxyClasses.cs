namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="IncludeInfo", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class IncludeInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private string ContentPathField;
        
        private System.Collections.Generic.List<string> CtzExtractedFilesField;
        
        private bool IsCtzExtractedField;
        
        private string NameField;
        
        private bool NameWithSignatureField;
        
        private System.Guid SignatureField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ContentPath {
            get {
                return this.ContentPathField;
            }
            set {
                this.ContentPathField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> CtzExtractedFiles {
            get {
                return this.CtzExtractedFilesField;
            }
            set {
                this.CtzExtractedFilesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsCtzExtracted {
            get {
                return this.IsCtzExtractedField;
            }
            set {
                this.IsCtzExtractedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                this.NameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NameWithSignature {
            get {
                return this.NameWithSignatureField;
            }
            set {
                this.NameWithSignatureField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Signature {
            get {
                return this.SignatureField;
            }
            set {
                this.SignatureField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PrintReport", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class PrintReport : JaldeMex.ProcessExpert.Repository.VmCommands.AccessContent, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Collections.Generic.List<IncludeInfo> IncludesField;
        
        private System.Collections.Generic.List<string> PageIdentifiersField;
        
        private string ProjectIdentifierField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<IncludeInfo> Includes {
            get {
                return this.IncludesField;
            }
            set {
                this.IncludesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> PageIdentifiers {
            get {
                return this.PageIdentifiersField;
            }
            set {
                this.PageIdentifiersField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectIdentifier {
            get {
                return this.ProjectIdentifierField;
            }
            set {
                this.ProjectIdentifierField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="RefineBase", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(OpenGenie))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RefinePage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RefineProject))]
    public class RefineBase : JaldeMex.ProcessExpert.Repository.VmCommands.AccessContent, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Collections.Generic.List<IncludeInfo> IncludesField;
        
        private bool IsProjectCtzField;
        
        private string ProjectNameField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<IncludeInfo> Includes {
            get {
                return this.IncludesField;
            }
            set {
                this.IncludesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsProjectCtz {
            get {
                return this.IsProjectCtzField;
            }
            set {
                this.IsProjectCtzField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectName {
            get {
                return this.ProjectNameField;
            }
            set {
                this.ProjectNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="OpenGenie", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class OpenGenie : RefineBase {
        
        private string GenieNameField;
        
        private bool IsForGenieCreationField;
        
        private string LibrayNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GenieName {
            get {
                return this.GenieNameField;
            }
            set {
                this.GenieNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsForGenieCreation {
            get {
                return this.IsForGenieCreationField;
            }
            set {
                this.IsForGenieCreationField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LibrayName {
            get {
                return this.LibrayNameField;
            }
            set {
                this.LibrayNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="RefinePage", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class RefinePage : RefineBase {
        
        private bool IsProjectUpgradeRequiredField;
        
        private string PageNameField;
        
        private bool RefreshCacheRequiredField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsProjectUpgradeRequired {
            get {
                return this.IsProjectUpgradeRequiredField;
            }
            set {
                this.IsProjectUpgradeRequiredField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PageName {
            get {
                return this.PageNameField;
            }
            set {
                this.PageNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RefreshCacheRequired {
            get {
                return this.RefreshCacheRequiredField;
            }
            set {
                this.RefreshCacheRequiredField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProjectOperationBase", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RelinkGenies))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(CollectGenieInfo))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RegeneratePages))]
    public class ProjectOperationBase : JaldeMex.ProcessExpert.Repository.VmCommands.AccessContent, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Collections.Generic.List<IncludeInfo> IncludesField;
        
        private bool IsPageSaveField;
        
        private string ProjectNameField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<IncludeInfo> Includes {
            get {
                return this.IncludesField;
            }
            set {
                this.IncludesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsPageSave {
            get {
                return this.IsPageSaveField;
            }
            set {
                this.IsPageSaveField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProjectName {
            get {
                return this.ProjectNameField;
            }
            set {
                this.ProjectNameField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="RegeneratePages", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class RegeneratePages : ProjectOperationBase {
        
        private System.Collections.Generic.Dictionary<JaldeMex.ProcessExpert.Vjc.Common.InstanceReference, JaldeMex.ProcessExpert.Vjc.Connector.VmCommands.InstanceInfo> GenieInstancePropertyInfoField;
        
        private System.Collections.Generic.List<PageUpdateInfo> PageUpdateObjectsField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<JaldeMex.ProcessExpert.Vjc.Common.InstanceReference, JaldeMex.ProcessExpert.Vjc.Connector.VmCommands.InstanceInfo> GenieInstancePropertyInfo {
            get {
                return this.GenieInstancePropertyInfoField;
            }
            set {
                this.GenieInstancePropertyInfoField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<PageUpdateInfo> PageUpdateObjects {
            get {
                return this.PageUpdateObjectsField;
            }
            set {
                this.PageUpdateObjectsField = value;
            }
        }
        
        protected override void AfterExecution(JaldeMex.ProcessExpert.VmEssentials.Commands.ToolCommandResultBase result) {
            base.AfterExecution(result);
            RegeneratePagesResult tempResult = result as RegeneratePagesResult;

            if (tempResult != null)
            {
                tempResult.FilesModified = GetChangedContentInformation(tempResult);
            }
        }
    }
}
