/*
 * Exception raised when the solver refuses to create an interface link. It keeps the solver's
 * reason as its message and exposes the two instances and two interfaces of the attempted link, so
 * a handler can report which ends failed.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    public class InterfaceLinkCreationException : ServerException
    {
        public InterfaceLinkCreationException(string message, Instance sourceInstance, InstanceInterface sourceInterface, Instance destinationInstance, InstanceInterface destinationInterface)
            : base(message)
        {
            this.SourceInstance = sourceInstance;
            this.DestinationInstance = destinationInstance;
            this.SourceInterface = sourceInterface;
            this.DestinationInterface = destinationInterface;
        }

        /// <summary>
        /// All four ends are set only by the constructor and are read-only afterwards.
        /// </summary>
        public Instance DestinationInstance { get; private set; }

        public InstanceInterface DestinationInterface { get; private set; }

        public Instance SourceInstance { get; private set; }

        public InstanceInterface SourceInterface { get; private set; }
    }
}
