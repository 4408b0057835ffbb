using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Common;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Result from the Save Page operation.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public partial class SavePageResult : AccessContentResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SavePageResult"/> class.
        /// </summary>
        /// <param name="facets">The facets.</param>
        internal SavePageResult(Dictionary<InstanceReference, IList<short>> facets)
        {
            // Always marks success; errors for the page can be added later through
            // UpdateSavePageResult.
            this.Facets = facets;
            this.HasSucceeded = true;
        }

        /// <summary>
        /// Gets the facets.
        /// </summary>
        [DataMember]
        [SuppressMessage(
            "Microsoft.Design", 
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Neater")]
        public Dictionary<InstanceReference, IList<short>> Facets { get; private set; }

        /// <summary>
        /// Updates the save page result.
        /// </summary>
        /// <param name="regeneratePageResult">The regenerate page result.</param>
        public void UpdateSavePageResult(RegeneratePageResult regeneratePageResult)
        {
            // A null regenerate result leaves Errors, SwappedGenies and PageName unchanged.
            if (regeneratePageResult != null)
            {
                // The lists are shared with the regenerate result, not copied.
                this.Errors = regeneratePageResult.Errors;
                this.SwappedGenies = regeneratePageResult.SwappedGenies;
                this.PageName = regeneratePageResult.PageName;
            }
        }

        /// <summary>
        /// Gets the errors from the page save operation
        /// </summary>
        /// <value>The errors.</value>
        [DataMember]
        public IList<short> Errors { get; set; }

        /// <summary>
        /// Gets the swapped scaled genies.
        /// </summary>
        /// <value>The swapped genies.</value>
        [DataMember]
        public IDictionary<short, short> SwappedGenies { get; set; }

        /// <summary>
        /// Gets or sets the name of the page this error result is for.
        /// </summary>
        [DataMember]
        public string PageName { get; set; }
    }
}
