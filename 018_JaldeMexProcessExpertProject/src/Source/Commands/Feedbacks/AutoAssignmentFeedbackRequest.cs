/*
 * Feedback request raised during auto-assignment that carries the locked supervision projects as
 * one string.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks
{
    #region Feedback_Request_Classes_And_Properties
    [DataContract(Name="AutoAssignmentFeedbackRequest",Namespace="JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks")]
    public class AutoAssignmentFeedbackRequest:FeedbackRequest
    {
        /// <summary>
        /// A single string, not a list; how several projects are separated within it is left to
        /// producer and consumer, and it may be null.
        /// </summary>
        private string _lockedsupervisionprojects;

        #region Request_Class_Properties
        [DataMember(Name="LockedSupervisionProjects")]
        public string LockedSupervisionProjects
        {
            get { return _lockedsupervisionprojects; }
            set { _lockedsupervisionprojects = value; }
        }
        #endregion Request_Class_Properties
    }
    #endregion Feedback_Request_Classes_And_Properties
}
