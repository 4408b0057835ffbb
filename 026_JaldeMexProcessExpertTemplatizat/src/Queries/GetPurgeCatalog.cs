using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Builds the catalog for the Recycle Bin.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetPurgeCatalog : Query<XElement>
    {
        /// <summary>
        /// Object to be deleted.
        /// </summary>
        [DataMember]
        public IList<object> Targets { get; set; }

        /// <summary>
        /// Creates the catalog definition.
        /// </summary>
        /// <returns>The XML catalog definition.</returns>
        public override XElement Handle()
        {
            // Targets is passed as received; a null or empty list is left for the domain to
            // handle.
            return Domain.GetPurgeCatalog(Targets);
        }
    }
}
