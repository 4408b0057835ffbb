/*
 * Carries an Analyze failure from the server to the caller. The exception holds a message and the
 * name of the failing operation. GenerateFault copies both into an AnalyzeExecutionExceptionFault,
 * a data contract that can be serialized and sent over the wire.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
// ReSharper disable once CheckNamespace

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Represents boundary (send over wire) exception raised on Analyze operation.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not marking Serializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    public class AnalyzeExecutionException : ServerException
    {
        [DataMember]
        public string Operation { get; set; }

        public AnalyzeExecutionException(string message, string operation)
            : base(message)
        {
            Operation = operation;
        }

        /// <summary>
        /// This constructor leaves Operation null, so a fault built from this instance carries only
        /// the message.
        /// </summary>
        public AnalyzeExecutionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Builds a new fault on each call and copies Operation as is, including null.
        /// </summary>
        public override ServerInternalFault GenerateFault()
        {
            var fault = new AnalyzeExecutionExceptionFault();
            fault.Message = this.Message;
            fault.Operation = Operation;
            return fault;
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class AnalyzeExecutionExceptionFault : ServerInternalFault
    {
        [DataMember]
        public string Operation { get; set; }        
    }
}
