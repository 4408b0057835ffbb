using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// The data transfer object of the usages of a template.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetUsagesResult
    {
        /// <summary>
        /// If the template is a working copy.
        /// </summary>
        [DataMember]
        public bool IsTemporal { get; private set; }

        /// <summary>
        /// Base template referenced.
        /// </summary>
        [DataMember]
        public BaseTemplate BaseTemplate { get; private set; }

        /// <summary>
        /// Templates that is using the base template.
        /// </summary>
        [DataMember]
        public IList<object> Usages { get; private set; }

        /// <summary>
        /// Creates a new instance of the data transfer object for the template usages.
        /// </summary>
        /// <param name="baseTemplate">Base template referred.</param>
        /// <param name="isTemporal">If the base template is a working copy.</param>
        /// <param name="usage">Template using the base template.</param>
        public GetUsagesResult(BaseTemplate baseTemplate, bool isTemporal, Entity usage)
        {
            BaseTemplate = baseTemplate;
            IsTemporal = isTemporal;
            AddUsage(usage);
        }

        /// <summary>
        /// Adds a new usage to the internal collection of usages.
        /// </summary>
        /// <param name="usage">Instance of the usages.</param>
        public void AddUsage(Entity usage)
        {
            // A new list is built on every add instead of appending, so a list handed out earlier
            // stays unchanged; the first call starts from an empty list.
            Usages = new List<object>(Usages ?? new List<object>()) { usage };
        }
    }
}
