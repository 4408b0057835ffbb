/*
 * Carries the outcome of a build-and-deploy run back to the caller: summary and standby failure
 * text, several success and failure flags, and references to the engine and service handler
 * involved. Each value lives in a private field behind a plain get/set property that does no
 * checking, so the consumer reads exactly what the producer assigned. Every property has a
 * DataMember with a fixed Name, so the serialized member names stay the same even if a property is
 * renamed in code.
 */
namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
    /// <summary>
	/// Holds the result returned by the BuildAndDeployChanges command
	/// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "BuildAndDeployChangesResult", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
    public class BuildAndDeployChangesResult : JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result
    {

        /// <summary>
        /// Null until assigned, and the setter stores null or empty text unchanged.
        /// </summary>
        private string _summarymessage;

        /// <summary>
        /// Like every bool field here, this starts false, so a result that is never filled in
        /// reports no close hint and no success.
        /// </summary>
        private bool _closeframe;

        /// <summary>
        /// Nothing in this class ties this flag to the build success flag, so one result can report
        /// a successful build and a failed standby deploy at the same time.
        /// </summary>
        private bool _isstandbydeploychangesfailed;

        private bool _isbuildchangesuccess;

        /// <summary>
        /// Stays null unless the producer sets it, and nothing here requires it to be set when the
        /// standby failure flag is true.
        /// </summary>
        private string _standbyfailuremessage;

        private bool _isdisconnectanddeploy;

        private bool _isconfigurationchangesdone;

        /// <summary>
        /// The setter stores the reference it is given, so changes made through that engine object
        /// later are visible through this result.
        /// </summary>
        private JaldeMex.ProcessExpert.Topology.IEngine _engine;

        /// <summary>
        /// Also held by reference, and null until assigned.
        /// </summary>
        private JaldeMex.ProcessExpert.Topology.ServiceHandler _servicehandler;

        /// <summary>
        /// Gets or Sets the Summary Error Message
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "SummaryMessage")]
        public string SummaryMessage
        {
            get
            {
                return this._summarymessage;
            }
            set
            {
                this._summarymessage = value;
            }
        }

        /// <summary>
        /// Gets or Sets the Provide hint whether to close the frame
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "CloseFrame")]
        public bool CloseFrame
        {
            get
            {
                return this._closeframe;
            }
            set
            {
                this._closeframe = value;
            }
        }

        /// <summary>
        /// Gets or Sets the IsStandbyDeployChangesFailed
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IsStandbyDeployChangesFailed")]
        public bool IsStandbyDeployChangesFailed
        {
            get
            {
                return this._isstandbydeploychangesfailed;
            }
            set
            {
                this._isstandbydeploychangesfailed = value;
            }
        }

        /// <summary>
        /// Gets or Sets the IsBuildChangeSuccess Property
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IsBuildChangeSuccess")]
        public bool IsBuildChangeSuccess
        {
            get
            {
                return this._isbuildchangesuccess;
            }
            set
            {
                this._isbuildchangesuccess = value;
            }
        }

        /// <summary>
        /// Gets or Sets the StandbyFailureMessage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "StandbyFailureMessage")]
        public string StandbyFailureMessage
        {
            get
            {
                return this._standbyfailuremessage;
            }
            set
            {
                this._standbyfailuremessage = value;
            }
        }

        /// <summary>
        /// Gets or Sets the IsDisconnectAndDeploy
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IsDisconnectAndDeploy")]
        public bool IsDisconnectAndDeploy
        {
            get
            {
                return this._isdisconnectanddeploy;
            }
            set
            {
                this._isdisconnectanddeploy = value;
            }
        }

        /// <summary>
        /// Gets or Sets the IsConfigurationChangesDone
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IsConfigurationChangesDone")]
        public bool IsConfigurationChangesDone
        {
            get
            {
                return this._isconfigurationchangesdone;
            }
            set
            {
                this._isconfigurationchangesdone = value;
            }
        }

        /// <summary>
        /// Gets or sets the Engine
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Engine")]
        public JaldeMex.ProcessExpert.Topology.IEngine Engine
        {
            get
            {
                return this._engine;
            }
            // Because the property is typed as an interface, serializing it needs the runtime type
            // of the assigned object to be one the data contract serializer can resolve.
            set
            {
                this._engine = value;
            }
        }

        /// <summary>
        /// Gets or sets the ServiceHandler
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ServiceHandler")]
        public JaldeMex.ProcessExpert.Topology.ServiceHandler ServiceHandler
        {
            get
            {
                return this._servicehandler;
            }
            set
            {
                this._servicehandler = value;
            }
        }
    }
}
