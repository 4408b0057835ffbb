using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Execute;
using JaldeMex.ProcessExpert.FoundationEssentials.Security;
using JaldeMex.ProcessExpert.FoundationEssentials.InstanceCreation;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Compare;
using JaldeMex.ProcessExpert.FoundationEssentials.Columns;
using JaldeMex.ProcessExpert.FoundationEssentials.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.BasicTypes;
using JaldeMex.ProcessExpert.FoundationEssentials.Templates;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Critical;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Procedure;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name="CreateEthernetIpDevice", Namespace="JaldeMex.ProcessExpert.Topology.Commands")]
    public partial class CreateEthernetIpDevice : JaldeMex.ProcessExpert.Topology.Commands.CreateDeviceIoRoot
    {
    }
}
