namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.VmEssentials.Commands;
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    [DataContractAttribute(Name="ToolInfo", Namespace="JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public partial class ToolInfo : ToolCommandResultBase, System.Runtime.Serialization.IExtensibleDataObject
    {
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private System.Version BinaryVersionField;
        
        private string ReleaseStringField;
        
        private System.Collections.Generic.List<string> SystemProjectsField;
        
        private string VjcProjectVersionField;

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
        public System.Version BinaryVersion
        {
            get
            {
                return this.BinaryVersionField;
            }
            set
            {
                this.BinaryVersionField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string ReleaseString
        {
            get
            {
                return this.ReleaseStringField;
            }
            set
            {
                this.ReleaseStringField = value;
            }
        }
        
        [DataMemberAttribute()]
        public System.Collections.Generic.List<string> SystemProjects
        {
            get
            {
                return this.SystemProjectsField;
            }
            set
            {
                this.SystemProjectsField = value;
            }
        }
        
        [DataMemberAttribute()]
        public string VjcProjectVersion
        {
            get
            {
                return this.VjcProjectVersionField;
            }
            set
            {
                this.VjcProjectVersionField = value;
            }
        }
    }
}
