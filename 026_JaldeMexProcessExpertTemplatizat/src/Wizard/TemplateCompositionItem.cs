/*
 * Serializable tree node for one composition element, holding its names, version, optional flags,
 * icon key, location, description, and child nodes of the same type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Wizard
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Wizard")]
    public class TemplateCompositionItem
    {
        [DataMember]
        public string ElementName { get; set; }

        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string IsOptional { get; set; }

        [DataMember]
        public bool IsOptionalHidden { get; set; }

        /// <summary>
        /// The private setter means callers add to the list created in the constructor rather than
        /// replace it.
        /// </summary>
        [DataMember]
        public List<TemplateCompositionItem> Children { get; private set; }

        [DataMember]
        public string IconResourceKey { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool CanEditDescription { get; set; }

        /// <summary>
        /// Descriptions are editable by default; set CanEditDescription to false to lock one.
        /// </summary>
        public TemplateCompositionItem()
        {
            Children = new List<TemplateCompositionItem>();
            CanEditDescription = true;
        }
    }
}
