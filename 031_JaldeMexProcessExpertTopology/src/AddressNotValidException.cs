/*
 * Validation error that carries only a message and derives from DataValidationException, so
 * callers can catch an invalid-address case apart from other validation errors.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Topology
{
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not marking Serializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    public class AddressNotValidException : DataValidationException
    {
        public AddressNotValidException(string msg) 
            : base(msg)
        {
        }
    }
}
