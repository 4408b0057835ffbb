using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Repository;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// The class will be external dependency free, so there is no external dependency.
    /// No use calling "using System.Xml.Serialization;", these external dependency
    /// For piml xml serialization, we can't rely on "JaldeMex.ProcessExpert.Data.PimlSerializer Attribute".
    /// should use DataMemberAttribute
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class PageStyleSettingTransient
    {
        /// <summary>
        /// Only members marked DataMember take part in data-contract serialization, so a new
        /// property needs this attribute to be persisted.
        /// </summary>
        [DataMember]
        public string PageStyleIdentifier { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public long PageStyleKey { get; set; }
        [DataMember]
        public bool IsDefault { get; set; }
        [DataMember]
        public string PageFileName { get; set; }
        [DataMember]
        public bool CanDelete { get; set; }
    }
}
