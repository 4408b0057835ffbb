/*
 * Serializable bundle of shared facet settings: a template identifier and version, a target
 * folder, a change description, a usability state, a document flag and three string-to-string
 * maps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Wizard
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Wizard")]
    public class FacetCommonParameter
    {
        [DataMember]
        public string TemplateIdentifier { get; set;}


        [DataMember]
        public Version TemplateVersion { get; set;}


        [DataMember]
        public Group Folder { get; set;}


        [DataMember]
        public string ChangeDescription { get; set;}


        [DataMember]
        public StateType UsabilityState { get; set; }

        [DataMember]
        public bool IncludeDocument { get; set; }

        [DataMember]
        public Dictionary<string, string> OptionalTemplates { get; set; }

        [DataMember]
        public Dictionary<string, string> TemplateDescriptions { get; set; }

        [DataMember]
        public Dictionary<string, string> InterfaceHmiConnections { get; set; }

        /// <summary>
        /// Only the three dictionaries are created here, and the other members stay null or default
        /// until set. DataContractSerializer does not run this constructor, so a deserialized
        /// instance has maps only if they were serialized.
        /// </summary>
        public FacetCommonParameter()
        {
            OptionalTemplates = new Dictionary<string, string>();
            InterfaceHmiConnections = new Dictionary<string, string>();
            TemplateDescriptions = new Dictionary<string, string>();
        }
    }
}
