/*
 * Asks to delete references through MultitargetCommand, adding one flag to what that base carries.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="DeleteReferences", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class DeleteReferences : MultitargetCommand
	{
        #region Properties        

        /// <summary>
        /// A bool, so it is false whenever the sender leaves it out.
        /// </summary>
        [DataMember(Name="IsUsed")]
        public bool IsUsed { get; set; }

		#endregion
    }
}
