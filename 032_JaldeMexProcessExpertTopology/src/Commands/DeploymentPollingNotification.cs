using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
	[DataContract(Name = "DeploymentPollingNotification", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class DeploymentPollingNotification : JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification.NotificationItemBase
    {
        #region DataContract Members

        private string _header;

        /// <summary>
        /// Header Text for Polling Notification
        /// </summary>
        [DataMember(Name = "Header")]
        public string Header 
        { 
            // Header and Details are plain strings that may be null. Nothing here limits their
            // length or content.
            get { return _header; } 
            set
            {
                _header = value;
            }
        }

        private string _details;

        /// <summary>
        /// Details Text for Polling Notification
        /// </summary>
        [DataMember(Name = "Details")]
        public string Details 
        { 
            get { return _details; } 
            set
            {
                _details = value;
            }
        }

        private bool _completedwithwarnings;

        /// <summary>
        /// Indicates if the Deployment Action is completed (either successfully or with Warnings)
        /// </summary>
        [DataMember(Name = "CompletedWithWarnings")]
        public bool CompletedWithWarnings 
        { 
            // Despite the name, the comment above says this is true on any completion, whether
            // successful or with warnings. It defaults to false.
            get { return _completedwithwarnings; } 
            set
            {
                _completedwithwarnings = value;
            }
        }

        private bool _isdeployment;

        /// <summary>
        /// Indicates if the Action is Deployment
        /// </summary>
        [DataMember(Name = "IsDeployment")]
        public bool IsDeployment 
        { 
            // Defaults to false, so a notification that omits this member reads as some action
            // other than deployment.
            get { return _isdeployment; } 
            set
            {
                _isdeployment = value;
            }
        }
        
        #endregion

    }
}
