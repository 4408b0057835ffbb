/*
 * Serializable result holding container information, a flag for hiding the assignment viewer, and
 * the keys of assigned containers. These three members sit on top of the generic ResultObject over
 * Core.ResultSummary, and nothing here computes or checks them.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    #region Result_Classes
    [DataContract(Name = "CalculateContainerNameResult", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class CalculateContainerNameResult : ResultObject<Core.ResultSummary>
    {
        /// <summary>
        /// No initializer, so the list stays null until assigned; readers should treat null and
        /// empty as different states.
        /// </summary>
        private List<ContainerInformation> _containerlist;
        private bool _hideassignmentviewer;
        private List<long> _assignedcontainerkeys;

        #region Class_Properties
        [DataMember(Name = "ContainerList")]
        public List<ContainerInformation> ContainerList
        {
            get { return _containerlist; }
            set { _containerlist = value; }
        }
        [DataMember(Name = "HideAssignmentViewer")]
        public bool HideAssignmentViewer
        {
            get { return _hideassignmentviewer; }
            set { _hideassignmentviewer = value; }
        }
        /// <summary>
        /// Holds keys only, not ContainerInformation objects, and is stored apart from
        /// ContainerList, so the two lists are not kept in step by this class.
        /// </summary>
        [DataMember(Name = "AssignedContainerKeys")]
        public List<long> AssignedContainerKeys
        {
            get { return _assignedcontainerkeys; }
            set { _assignedcontainerkeys = value; }
        }
        #endregion Class_Properties 
    }
    #endregion Result_Classes
}
