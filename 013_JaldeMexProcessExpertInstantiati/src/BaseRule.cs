namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Base class for rule sets.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class BaseRule
    {
        /// <summary>
        /// Gets or sets the rule set header.
        /// </summary>
        [DataMember]
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the rule set elements.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<ElementRule> Elements { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseRule" /> class.
        /// </summary>
        /// <param name="header">The header value.</param>
        public BaseRule(string header)
        {
            // Elements always starts as an empty list, so callers can add rules without a null
            // check.
            this.Header = header;
            this.Elements = new List<ElementRule>();
        }
    }
}
