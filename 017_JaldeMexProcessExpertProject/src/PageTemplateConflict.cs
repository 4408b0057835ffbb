namespace JaldeMex.ProcessExpert.Project
{
    using System.Runtime.Serialization;

    /// <summary>
    ///   Specifies the page template conflict.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class PageTemplateConflict
    {
        /// <summary>
        ///   Gets or sets the page template unique identifier.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        ///   Gets or sets the page template description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        ///   Gets or sets the page template import identifier.
        /// </summary>
        [DataMember]
        public string ImportIdentifier { get; set; }

        /// <summary>
        ///   Gets or sets the page template import description.
        /// </summary>
        [DataMember]
        public string ImportDescription { get; set; }

        /// <summary>
        ///   Gets or sets the action on page template.
        /// </summary>
        [DataMember]
        public string Action { get; set; }
    }
}
