/*
 * Feedback request for auto-generation that lists containers by their long keys.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    #region Feedback_Request_Classes_And_Properties
    [DataContract(Name = "AutoGenerateFeedbackRequest", Namespace = "JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class AutoGenerateFeedbackRequest:FeedbackRequest
    {
        /// <summary>
        /// Holds keys rather than container objects; it is null unless assigned, and repeated keys
        /// are allowed since List&lt;long&gt; does not prevent them.
        /// </summary>
        private List<long> _containerlist;

        #region Request_Class_Properties
        [DataMember(Name="ContainerList")]
        public List<long> ContainerList
        {
            get { return _containerlist; }
            set { _containerlist = value; }
        }
        #endregion Request_Class_Properties
    }
    #endregion Feedback_Request_Classes_And_Properties
}
