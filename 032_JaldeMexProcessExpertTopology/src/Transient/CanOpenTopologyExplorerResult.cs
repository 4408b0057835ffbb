/*
 * Answers whether the topology explorer can be opened, as a success flag plus two free-text
 * strings giving a reason and further details.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Name = "CanOpenTopologyExplorerResult", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public class CanOpenTopologyExplorerResult
    {
        /// <summary>
        /// Defaults to false, so a result whose flag is never set reads as a failure, even when
        /// Reason and Details are both null.
        /// </summary>
        private bool _issuccess;
        private string _reason;
        private string _details;

        [DataMember(Name = "IsSuccess")]
        public bool IsSuccess
        {
            get { return this._issuccess; }
            set { this._issuccess = value; }
        }
        [DataMember(Name = "Reason")]
        public string Reason
        {
            get { return this._reason; }
            set { this._reason = value; }
        }
        [DataMember(Name = "Details")]
        public string Details
        {
            get { return this._details; }
            set { this._details = value; }
        }

    }
}
