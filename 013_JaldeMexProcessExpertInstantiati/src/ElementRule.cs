namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Stores an element path and related feed rules.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class ElementRule
    {
        /// <summary>
        /// Gets or sets the element path.
        /// </summary>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Gets a structure feed rule.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
        public IList<AbstractRule> FeedData { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementRule" /> class.
        /// </summary>
        public ElementRule()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementRule" /> class.
        /// </summary>
        /// <param name="path">The path.</param>
        public ElementRule(string path)
        {
            // FeedData is left null by both constructors. Callers must create the list before
            // adding rules.
            this.Path = path;
        }
    }
}
