/*
 * Picks an address generator from a protocol name by exact, case-sensitive match and creates a new
 * instance on every call. OPCUA, OPCUA Embedded and OFSOPC have dedicated generators, and any
 * other value, null included, gets the pass-through default.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Source.Generators
{
    using JaldeMex.ProcessExpert.Vjc.Project.AddressGenerators;
    using JaldeMex.ProcessExpert.Vjc.Project.Source.AddressGenerators;
    using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;

    public static class VariableAddressGeneratorFactory
    {
        public static IAddressGenerator GetVaraibaleAddressGenerator(string protocol)
        {
            switch (protocol)
            {
                case "OPCUA":
                    return new OpcUaAddressGenerator();
                case "OPCUA Embedded":
                    return new OpcEmbeddedUaAddressGenerator();
                case "OFSOPC":
                    return new OpcDaAddressGenerator();
                default:
                    return new DefaultAddressGenerator();
            }
        }
    }
}
