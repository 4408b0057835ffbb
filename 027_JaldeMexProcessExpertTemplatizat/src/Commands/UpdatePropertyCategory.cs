/*
 * Asks to move a parameter into a category named by string, over the non-generic Command.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="UpdatePropertyCategory", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class UpdatePropertyCategory : Command
	{
        #region Properties

        /// <summary>
        /// Typed as BaseParameter, so any subclass sent here must be known to the serializer.
        /// </summary>
        [DataMember(Name="Parameter")]
        public BaseParameter Parameter { get; set; }

        /// <summary>
        /// Named only by string, so no category object travels with the command.
        /// </summary>
        [DataMember(Name="Category")]
        public String Category { get; set; }

		#endregion
    }
}
