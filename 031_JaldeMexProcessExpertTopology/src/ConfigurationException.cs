/*
 * Server-side error whose GenerateFault override turns it into a ConfigurationFault carrying the
 * same message, so the error can be sent as a typed data-contract fault.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.Topology
{
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not marking Serializable now")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    public class ConfigurationException : ServerException
    {
        public ConfigurationException(string message)
            : base(message)
        {
        }

        public override ServerInternalFault GenerateFault()
        {
            // Only the message is copied into the fault.
            return new ConfigurationFault() { Message = Message };
        }
    }
}
