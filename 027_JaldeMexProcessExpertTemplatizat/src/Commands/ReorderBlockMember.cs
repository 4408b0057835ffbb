/*
 * Asks to reorder a member inside a block relative to a reference member, over the non-generic
 * Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Models.CanonicalEntities.Enums;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="ReorderBlockMember", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class ReorderBlockMember : Command
	{
        #region Properties

        /// <summary>
        /// The member used as the anchor for the reorder, given as a Member instance.
        /// </summary>
        [DataMember(Name = "Reference")]
        public Member Reference { get; set; }

        [DataMember(Name = "Block")]
        public Block Block { get; set; }

        /// <summary>
        /// Picks one side of the reference member; it is false whenever it is unset or absent from
        /// the message.
        /// </summary>
        [DataMember(Name = "IsAfter")]
        public bool IsAfter{ get; set; }

		#endregion
    }
}
