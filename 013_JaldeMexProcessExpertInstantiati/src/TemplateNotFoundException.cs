using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

using System.Diagnostics.CodeAnalysis;


namespace JaldeMex.ProcessExpert.Instantiation
{
    /// <summary>
    /// This exception type is thrown when Template Not Found In the Folder
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    public class TemplateNotFoundException : ServerException
    {
        /// <summary>
        /// Carries only a message; the other standard exception constructors are deliberately not
        /// provided.
        /// </summary>
        public TemplateNotFoundException(string message)
            : base(message)
        {
        }
    }
}
