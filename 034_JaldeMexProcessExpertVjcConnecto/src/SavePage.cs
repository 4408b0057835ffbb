namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Vjc.Common;
    using JaldeMex.ProcessExpert.VmEssentials.Commands;
    using JaldeMex.ProcessExpert.Repository.VmCommands;
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="SavePage", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public partial class SavePage : AccessContent, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Collections.Generic.Dictionary<InstanceReference, InstanceInfo> GenieInstancePropertyInfoField;
        
        private string PageIdentiferField;
        
        private System.Collections.Generic.List<PageUpdateInfo> PageUpdateObjectsField;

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
        public System.Collections.Generic.Dictionary<InstanceReference, InstanceInfo> GenieInstancePropertyInfo
        {
            get
            {
                return this.GenieInstancePropertyInfoField;
            }
            set
            {
                this.GenieInstancePropertyInfoField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string PageIdentifer
        {
            get
            {
                return this.PageIdentiferField;
            }
            set
            {
                this.PageIdentiferField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<PageUpdateInfo> PageUpdateObjects
        {
            get
            {
                return this.PageUpdateObjectsField;
            }
            set
            {
                this.PageUpdateObjectsField = value;
            }
        }
        
        protected override void AfterExecution(ToolCommandResultBase result)
        {
            SavePageResult savePageResult = (result as SavePageResult);
            if ((savePageResult != null))
            {
                savePageResult.FilesModified = this.GetModifiedFiles(savePageResult);
            }
        }
    }
}
