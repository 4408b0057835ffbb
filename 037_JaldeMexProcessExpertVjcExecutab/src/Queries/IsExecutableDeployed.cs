/*
 * A serializable query that adds one boolean flag, IsDeploy, to the base query info.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
    [DataContract(Name = "IsExecutableDeployed", Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Queries")]
    public class IsExecutableDeployed : QueryInfo
    {
        /// <summary>
        /// Stays false when never set or when absent from the serialized data.
        /// </summary>
        private bool _isdeploy;

        [DataMember(Name = "IsDeploy")]
        public bool IsDeploy
        {
            get { return _isdeploy; }
            set { _isdeploy = value; }
        }
    }
}
