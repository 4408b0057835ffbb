/*
 * Describes a request to create one instance as a data contract: the template identifier and
 * version, the new instance identifier, extra information, and the folder to create the instance
 * in.
 */
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class CreateInstanceItem
    {
        [DataMember]
        public string TemplateIdentifier { get; set; }

        [DataMember]
        public string InstanceIdentifier { get; set; }

        [DataMember]
        public string TemplateVersion { get; set; }

        [DataMember]
        public string AdditionalInfo { get; set; }

        [DataMember]
        public Folder TargetFolder { get; set; }
    }
}
