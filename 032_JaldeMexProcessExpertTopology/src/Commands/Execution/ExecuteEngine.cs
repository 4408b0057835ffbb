/*
 * Holds the inputs for running an engine: an execution context, a target address kept as text and
 * an engine status value. Its properties are plain serializable pass-throughs. Its Initialize
 * override does nothing, so every value comes from whoever sets the properties.
 */
namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
    /// <summary>
    /// The fixed Name and Namespace set the serialized identity, so changing either breaks matching
    /// with data written under the old ones.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "ExecuteEngine", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
    public class ExecuteEngine : JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand
    {

        private JaldeMex.ProcessExpert.Topology.Transient.ExecutionContext _executioncontext;

        /// <summary>
        /// Kept as a raw string, and nothing here parses or checks the address, so null or
        /// malformed text passes through as given.
        /// </summary>
        private string _ipaddress;

        /// <summary>
        /// Unset, this reads as EngineStatus.Stop, because Stop is declared as 0 and enum fields
        /// default to 0.
        /// </summary>
        private JaldeMex.ProcessExpert.Topology.Transient.EngineStatus _engineexecution;

        /// <summary>
        /// Gets or sets the ExecutionContext
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ExecutionContext")]
        public JaldeMex.ProcessExpert.Topology.Transient.ExecutionContext ExecutionContext
        {
            get
            {
                return this._executioncontext;
            }
            set
            {
                this._executioncontext = value;
            }
        }

        /// <summary>
        /// Gets or sets the IPAddress
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "IPAddress")]
        public string IPAddress
        {
            get
            {
                return this._ipaddress;
            }
            set
            {
                this._ipaddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the EngineExecution
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "EngineExecution")]
        public JaldeMex.ProcessExpert.Topology.Transient.EngineStatus EngineExecution
        {
            get
            {
                return this._engineexecution;
            }
            set
            {
                this._engineexecution = value;
            }
        }

		/// <summary>
		/// Initialize
		/// </summary>
        public override void Initialize()
        {
        }
    }
}
