/*
 * Serializable holder for a single integer Id; it has no base class, so Id is its whole data
 * contract.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation.DataContracts.TopologyModel;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Commands.Feedbacks
{
    [DataContract(Name = "ExportApplicationTask", Namespace = "JaldeMex.ProcessExpert.Application.Commands.Feedbacks")]
    public class ExportApplicationTask
    {
        /// <summary>
        /// Zero when unset or missing from the payload, so a zero Id cannot be told apart from an
        /// absent one.
        /// </summary>
        private int _id;
        [DataMember(Name = "Id")]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }
    }
}
