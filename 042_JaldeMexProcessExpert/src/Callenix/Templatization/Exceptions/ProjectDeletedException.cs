namespace JaldeMex.ProcessExpert.Vjc.Templatization.Exceptions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

    /// <summary>
    /// This exception is thrown when attempt to save project that is deleted.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class ProjectDeletedException : ServerException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectDeletedException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ProjectDeletedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Generates fault.
        /// </summary>
        /// <returns>A new generate fault instance.</returns>
        public override ServerInternalFault GenerateFault()
        {
            // Only the message is carried into the fault that reaches the client.
            return new ProjectDeletedFault { Message = this.Message };
        }
    }

    /// <summary>
    /// This exception is thrown when attempt to save project that is deleted.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Exceptions")]
    public class ProjectDeletedFault : ServerInternalFault
    {
    }
}
