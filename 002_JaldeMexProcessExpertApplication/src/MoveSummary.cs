using System.Collections.Generic;
using System.Xml.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Encapsulates the move operation's summary information.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    public class MoveSummary : ResultSummary
    {
        /// <summary>
        /// Gets or sets a flat data generating the result summary
        /// </summary>
        [DataMember]
        public XElement DetailedSummary { get; set; }

        /// <summary>
        /// Contains list of instance keys whose location has been update
        /// </summary>
        [DataMember]
        public List<long> MovedInstanceKeys { get;set; }

        /// <summary>
        /// Contains list of linked instance keys whose linking has been updated.
        /// </summary>
        [DataMember]
        public List<long> LinkedInstanceKeys { get; set; }
    }
}
