namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Repository.VmCommands;
    using Vjc.Common;

    /// <summary>
    /// Cache control result for Collect Genie command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class CollectGenieResult : AccessContentResult
    {
        /// <summary>Initializes a new instance of the <see cref="CollectGenieResult" /> class.</summary>
        /// <param name="facets">The facets.</param>
        internal CollectGenieResult(Dictionary<InstanceReference, IList<short>> facets)
        {
            // The result is always reported as succeeded; the dictionary is stored as given, so a
            // null or empty map still yields a successful result.
            this.HasSucceeded = true;
            // Facets has a private setter, so this constructor is the only place in this class
            // that assigns it.
            Facets = facets;
        }

        /// <summary>
        /// Gets or sets <see cref="System.Collections.Generic.Dictionary{InstanceReference, IList{System.Int16}}" />
        /// </summary>
        [DataMember]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Neater")]
        public Dictionary<InstanceReference, IList<short>> Facets { get; private set; }
    }
}
