using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A query to validate the supported base templates for a base template.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class ValidateSupportedBaseTemplate
        : Query<IEnumerable<bool>>
    {
        /// <summary>
        /// Base templates to be checked.
        /// </summary>
        [DataMember]
        public BaseTemplate[] Templates { get; set; }

        /// <summary>
        /// Validates the base template.
        /// </summary>
        /// <returns>True, if the template is supported.</returns>
        public override IEnumerable<bool> Handle()
        {
            // Target must be a BaseTemplate; each flag is produced by the target template for the
            // entries in Templates.
            return ((BaseTemplate)Target).ValidateSupportedTemplates(Templates);
        }
    }
}
