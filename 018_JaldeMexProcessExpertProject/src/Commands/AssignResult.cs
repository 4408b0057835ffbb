/*
 * Carries the container key back from an assignment as a serializable result, adding that one
 * member to Core.ResultSummary.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    #region Result_Classes
    [DataContract(Name = "AssignResult", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class AssignResult : Core.ResultSummary
    {
        private long _containerkey;

        #region Class_Properties
        /// <summary>
        /// Serialized as "ContainerKey"; a long defaults to 0 when the sender does not set or send
        /// it.
        /// </summary>
        [DataMember(Name = "ContainerKey")]
        public long ContainerKey
        {
            get { return _containerkey; }
            set { _containerkey = value; }
        }
        #endregion Class_Properties 
    }
    #endregion Result_Classes
}
