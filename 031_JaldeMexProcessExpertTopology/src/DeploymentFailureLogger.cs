using System;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.ObjectModel;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// This class keeps track of Fault during the Deployment
    /// </summary>
    [Persistible]
    public class DeploymentFailureLogger : Entity
    {
        /// <summary>
        /// The system name.
        /// </summary>
        [Persistent]
        private string systemName;

        /// <summary>
        /// The operation name.
        /// </summary>
        [Persistent]
        private string operationName;

        /// <summary>
        /// Whether the operation failed.
        /// </summary>
        [Persistent]
        private bool isFailed;

        /// <summary>
        /// The controller name.
        /// </summary>
        [Persistent]
        private string controllerName;

        /// <summary>
        /// The details.
        /// </summary>
        [Persistent]
        private string details;

        /// <summary>
        /// Gets Name of the SystemName
        /// </summary>
        /// <value> The SystemName</value>
        [Persistent]
        public string SystemName
        {
            get
            {
                return systemName;
            }

            internal set
            {
                if (systemName != value)
                {
                    string oldValue = systemName;
                    systemName = value;
                    // The last OnModified argument is false here, unlike the true used by the
                    // controller and backup holder entities.
                    OnModified(Entity.NameOf<String>(() => this.SystemName), value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Gets Name of the Operation name where fault occured
        /// </summary>
        /// <value>Name of the OperationName</value>
        [Persistent]
        public string OperationName
        {
            get
            {
                return operationName;
            }

            internal set
            {
                if (operationName != value)
                {
                    string oldValue = operationName;
                    operationName = value;
                    OnModified(Entity.NameOf<String>(() => this.OperationName), value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Gets State indicating fault has occured or not
        /// </summary>
        /// <value> The IsFaulted</value>
        [Persistent]
        public bool IsFailed
        {
            get
            {
                return isFailed;
            }

            internal set
            {
                if (isFailed != value)
                {
                    bool oldValue = isFailed;
                    isFailed = value;
                    OnModified(Entity.NameOf<bool>(() => this.IsFailed), value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Gets Name of the Controller name where fault occured
        /// </summary>
        /// <value> Name of the Controllername </value>
        [Persistent]
        public string ControllerName
        {
            get
            {
                return controllerName;
            }

            internal set
            {
                if (controllerName != value)
                {
                    string oldValue = controllerName;
                    controllerName = value;
                    OnModified(Entity.NameOf<String>(() => this.ControllerName), value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Gets the Detailed message about the message
        /// </summary>
        /// <value>The details</value> 
        [Persistent]
        public string Details
        {
            get
            {
                return details;
            }

            internal set
            {
                if (details != value)
                {
                    string oldValue = details;
                    details = value;
                    OnModified(Entity.NameOf<String>(() => this.Details), value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentFailureLogger"/> class.
        /// </summary>
        /// <param name="controller">The controller.</param>
        /// <param name="isFailed">if set to <c>true</c> [is failed].</param>
        /// <param name="system">The system.</param>
        /// <param name="operationName">Name of the operation.</param>
        /// <param name="details">The details.</param>
        public DeploymentFailureLogger(string controller, bool isFailed, string system, string operationName, string details)
        {
            // Setting through the properties means each non-default value raises OnModified during
            // construction; a false isFailed or null strings raise nothing because they equal the
            // field defaults.
            this.ControllerName = controller;
            this.IsFailed = isFailed;
            this.SystemName = system;
            this.OperationName = operationName;
            this.Details = details;
        }
    }
}
