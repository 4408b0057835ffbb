/*
 * Plural counterpart of VerifySafetyPasswordException: this fault and exception carry only a
 * message, with no operation name. GenerateFault returns a new VerifySafetyPasswordsFault holding
 * the exception's message each time it is called, and the exception has only the message
 * constructor.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Core.Exceptions
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Exceptions")]
    public class VerifySafetyPasswordsFault : ServerInternalFault
    {
        /// <summary>
        /// Parameterless constructor, so the fault can be created empty and then filled through its
        /// Message setter, as GenerateFault does.
        /// </summary>
        public VerifySafetyPasswordsFault()
            : base()
        {
        }
    }

    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class VerifySafetyPasswordsException : ServerException
    {
        public VerifySafetyPasswordsException(string message)
            : base(message)
        {
        }

        public override ServerInternalFault GenerateFault()
        {
            return new VerifySafetyPasswordsFault()
            {
                Message = this  .Message
            };
        }
    }
}
