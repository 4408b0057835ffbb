namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="PageUpdateInfo", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public partial class PageUpdateInfo : object, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Collections.Generic.List<short> DeleteObjectsField;
        
        private string PageNameField;
        
        private System.Collections.Generic.List<short> UpdateObjectsField;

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
        public System.Collections.Generic.List<short> DeleteObjects
        {
            get
            {
                return this.DeleteObjectsField;
            }
            set
            {
                this.DeleteObjectsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string PageName
        {
            get
            {
                return this.PageNameField;
            }
            set
            {
                this.PageNameField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<short> UpdateObjects
        {
            get
            {
                return this.UpdateObjectsField;
            }
            set
            {
                this.UpdateObjectsField = value;
            }
        }
    }
}
