/*
 * Asks for a folder; it adds no data members, so it sends only its contract name and what
 * Command<Folder> declares.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="CreateFolder", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class CreateFolder : Command<Folder>
	{
		#region Properties
		#endregion
    }
}
