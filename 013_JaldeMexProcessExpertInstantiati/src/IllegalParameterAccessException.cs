using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

using System.Diagnostics.CodeAnalysis;


namespace JaldeMex.ProcessExpert.Instantiation
{
    /// <summary>
    /// This exception type is used when parameter accessed in when it is not meant to access
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    public class IllegalParameterAccessException : ServerException
    {
        /// <summary>
        /// Carries only a message; the other standard exception constructors are deliberately not
        /// provided.
        /// </summary>
        public IllegalParameterAccessException(string message)
            : base(message)
        {
        }
    }

}
