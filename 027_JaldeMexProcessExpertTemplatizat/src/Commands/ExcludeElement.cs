/*
 * Asks for an element to be excluded; it declares no data members, so only its contract name and
 * Command's members travel.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="ExcludeElement", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class ExcludeElement : Command
	{
		#region Properties
        
		#endregion
    }
}
