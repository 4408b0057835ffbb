/*
 * Asks for references to be removed through MultitargetCommand, adding no data members, so its
 * targets come from that base type.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="RemoveReferences", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class RemoveReferences : MultitargetCommand
	{
		#region Properties
        
		#endregion
    }
}
