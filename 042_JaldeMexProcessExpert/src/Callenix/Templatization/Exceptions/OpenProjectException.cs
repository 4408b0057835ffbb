namespace JaldeMex.ProcessExpert.Vjc.Templatization.Exceptions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

    /// <summary>
    /// This exception is thrown when project could not be opened because it is already opened.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class OpenProjectException : ServerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenProjectException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public OpenProjectException(string message) : base(message)
        {
        }
    }
}
