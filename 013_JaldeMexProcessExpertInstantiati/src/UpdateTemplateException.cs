/*
 * Defines UpdateTemplateException, a ServerException subtype whose only constructor passes a
 * message to the base, so callers can catch this case apart from other ServerExceptions.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;


namespace JaldeMex.ProcessExpert.Instantiation
{
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    public class UpdateTemplateException : ServerException
    {
        public UpdateTemplateException(string message)
            : base(message)
        {
        }
    }
}
