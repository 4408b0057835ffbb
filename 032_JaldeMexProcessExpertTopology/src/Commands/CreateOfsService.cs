/*
 * Subclass of CreateServiceHandler that adds nothing beyond its own data contract name.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CreateOfsService", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateOfsService : CreateServiceHandler
    {

    }
}
