/*
 * Asks for the connected state to be switched; it declares no data members, so only its contract
 * name and Command's members travel.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="SwitchIsConnected", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class SwitchIsConnected : Command
	{
		#region Properties
		#endregion
    }
}
