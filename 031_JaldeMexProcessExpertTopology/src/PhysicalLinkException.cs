/*
 * Server error for a physical connection that cannot be set up; FillEligibleNetwork throws it when
 * no device has a usable address or no Ethernet network exists.
 */
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Topology
{
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not marking Serializable now")]
    public class PhysicalLinkException : ServerException
    {
        public PhysicalLinkException(string message) 
            : base(message)
        {
        }
    }
}
