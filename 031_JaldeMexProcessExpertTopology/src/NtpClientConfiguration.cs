/*
 * Client logical configuration for NTP that adds nothing to its base; the constructor passes the
 * target straight through.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data.Attribute;

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class NtpClientConfiguration : ClientLogicalConfiguration
    {
        public NtpClientConfiguration(PhysicalResource target) : base(target)
        {
        }
    }
}
