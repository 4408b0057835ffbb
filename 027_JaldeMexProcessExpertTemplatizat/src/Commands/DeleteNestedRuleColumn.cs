using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    /// <summary>
    /// Accessor method to the delete nested rule column command.
    /// </summary>
	[DataContract(Name="DeleteNestedRuleColumn", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class DeleteNestedRuleColumn : Command
	{
        #region Properties
		#endregion
    }
}
