/*
 * Data validation exception that keeps the rejected value in Object next to the message. Object is
 * set only in the constructor and is read-only to callers.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Exceptions
{
    [SuppressMessage("Microsoft.Usage"
        , "CA2237:MarkISerializableTypesWithSerializable"
        , Justification = "Not marking Serializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class UnsupportedFormatException : DataValidationException
    {
        public UnsupportedFormatException(object value, string message) : base(message)
        {
            Object = value;
        }

        public object Object { get; private set; }
    }
}
