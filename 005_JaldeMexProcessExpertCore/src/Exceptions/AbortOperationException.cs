/*
 * Server exception that becomes an AbortOperationFault when GenerateFault is called, copying only
 * the message text. An inner exception, if one was given, is not copied into the fault. Two
 * constructors cover a message alone or a message with its cause.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Core.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Core.Exceptions
{
    [SuppressMessage("Microsoft.Usage"
        , "CA2237:MarkISerializableTypesWithSerializable"
        , Justification = "Not marking Serializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", 
        Justification = "Other constructor overloads are not required")]
    public class AbortOperationException : ServerException
    {
        public AbortOperationException(string message) : base(message)
        {
        }

        public AbortOperationException(string message, Exception innerException)
            : base(message, innerException)
        { 
        }

        public override ServerInternalFault GenerateFault()
        {
            return new AbortOperationFault()
            {
                Message = this.Message
            };
        }
    }
}
