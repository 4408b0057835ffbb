/*
 * Defines a QueryInfo request that names an entity by a string identifier and asks whether it
 * takes part in a mapping.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Feedback;
using JaldeMex.ProcessExpert.Topology.Interface;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    [DataContract(Name = "IsEntityInvolvedInMapping", Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class IsEntityInvolvedInMapping : QueryInfo
    {
        /// <summary>
        /// A plain string with no format rule here, so null or empty values pass through to the
        /// handler.
        /// </summary>
        private string _identifier;

        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get { return this._identifier; }
            set { this._identifier = value; }
        }
    }
}
