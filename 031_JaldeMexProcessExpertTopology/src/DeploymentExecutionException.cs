/*
 * Server error that records which operation failed, and that passes the operation and the message
 * into a DeploymentExecutionFault data contract when GenerateFault is called. The fault type is
 * declared alongside it with a matching Operation member.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not marking Serializable now")]
    public class DeploymentExecutionException : ServerException
    {
        [DataMember]
        public string Operation { get; set; }

        public DeploymentExecutionException(string message, string operation) 
            : base(message)
        {
            this.Operation = operation;
        }

        /// <summary>
        /// Operation stays null here, so the generated fault carries no operation.
        /// </summary>
        public DeploymentExecutionException(string message) 
            : base(message)
        {
        }

        public override ServerInternalFault GenerateFault()
        {
            return new DeploymentExecutionFault() 
            {
                Message = this.Message, Operation = this.Operation 
            };
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class DeploymentExecutionFault : ServerInternalFault
    {
        /// <summary>
        /// Operation is a data member, so the operation name travels with the fault's message.
        /// </summary>
        [DataMember]
        public string Operation { get; set; }
    }
}
