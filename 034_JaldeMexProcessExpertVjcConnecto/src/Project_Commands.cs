namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    
    
    /// <summary>
    /// compile project
    /// </summary>
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="CompileProject", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public partial class CompileProject : JaldeMex.ProcessExpert.Repository.VmCommands.AccessContent, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Collections.Generic.List<IncludeInfo> IncludesField;
        
        private bool IsIncrementalBuildField;
        
        private bool IsProjectDeployedField;
        
        private System.Collections.Generic.List<ModifiedDbfContentInformation> ModifiedTablesField;
        
        private string ProjectDescriptionField;
        
        private string ProjectNameField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<IncludeInfo> Includes
        {
            get
            {
                return this.IncludesField;
            }
            set
            {
                this.IncludesField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool IsIncrementalBuild
        {
            get
            {
                return this.IsIncrementalBuildField;
            }
            set
            {
                this.IsIncrementalBuildField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool IsProjectDeployed
        {
            get
            {
                return this.IsProjectDeployedField;
            }
            set
            {
                this.IsProjectDeployedField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<ModifiedDbfContentInformation> ModifiedTables
        {
            get
            {
                return this.ModifiedTablesField;
            }
            set
            {
                this.ModifiedTablesField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ProjectDescription
        {
            get
            {
                return this.ProjectDescriptionField;
            }
            set
            {
                this.ProjectDescriptionField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ProjectName
        {
            get
            {
                return this.ProjectNameField;
            }
            set
            {
                this.ProjectNameField = value;
            }
        }
    }
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="ModifiedDbfContentInformation", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public partial class ModifiedDbfContentInformation : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Collections.Generic.List<string> DeleteRecordsField;
        
        private string TableKeyField;
        
        private string TableNameField;
        
        private System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> UpdateRecordsField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<string> DeleteRecords
        {
            get
            {
                return this.DeleteRecordsField;
            }
            set
            {
                this.DeleteRecordsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string TableKey
        {
            get
            {
                return this.TableKeyField;
            }
            set
            {
                this.TableKeyField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string TableName
        {
            get
            {
                return this.TableNameField;
            }
            set
            {
                this.TableNameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> UpdateRecords
        {
            get
            {
                return this.UpdateRecordsField;
            }
            set
            {
                this.UpdateRecordsField = value;
            }
        }
    }
    
    /// <summary>
    /// upgrade project
    /// </summary>
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="UpgradeProject", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    [KnownTypeAttribute(typeof(ExtractGenieInfo))]
    public partial class UpgradeProject : JaldeMex.ProcessExpert.Repository.VmCommands.AccessContent, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Collections.Generic.List<IncludeInfo> IncludesField;
        
        private bool IsProjectMigrationField;
        
        private string NameField;

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataField;
            }
            set
            {
                this.extensionDataField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<IncludeInfo> Includes
        {
            get
            {
                return this.IncludesField;
            }
            set
            {
                this.IncludesField = value;
            }
        }
        
        [DataMemberAttribute()]
        public bool IsProjectMigration
        {
            get
            {
                return this.IsProjectMigrationField;
            }
            set
            {
                this.IsProjectMigrationField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string Name
        {
            get
            {
                return this.NameField;
            }
            set
            {
                this.NameField = value;
            }
        }
    }
}
