/*
 * Server exception whose GenerateFault returns a new OpenSectionEditorFault holding the same
 * message on each call. It has only the message constructor, so it cannot wrap an inner exception,
 * and any cause has to be described in the message text.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Core.FaultContracts;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Core.Exceptions
{
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage"
        , "CA2237:MarkISerializableTypesWithSerializable"
        , Justification = "Not marking Serializable now")]
    public class OpenSectionEditorException : ServerException
    {
        public OpenSectionEditorException(string message)
            : base(message)
        {
        }

        public override ServerInternalFault GenerateFault()
        {
            return new OpenSectionEditorFault()
            {
                Message = this.Message
            };
        }
    }
}
