/*
 * Pairs a fault contract with its server exception so the name of an operation travels with the
 * error. VerifySafetyPasswordException takes a message and an operation name, and GenerateFault
 * copies both into a new VerifySafetyPasswordFault.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Core.Exceptions
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Exceptions")]
    public class VerifySafetyPasswordFault : ServerInternalFault
    {
        /// <summary>
        /// Serialized with the fault so the receiving side learns which operation the error
        /// concerns.
        /// </summary>
        [DataMember]
        public string Operation { get; set; }

        public VerifySafetyPasswordFault()
            : base()
        {
        }
    }

    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class VerifySafetyPasswordException : ServerException
    {
        [DataMember]
        public string Operation { get; set; }

        public VerifySafetyPasswordException(string message, string operation)
            : base(message)
        {
            // Kept on the exception so GenerateFault can hand it to the fault; a null operation is
            // passed through unchanged.
            this.Operation = operation;
        }

        public override ServerInternalFault GenerateFault()
        {
            return new VerifySafetyPasswordFault()
            {
                Message = this.Message,
                Operation = this.Operation
            };
        }
    }
}
