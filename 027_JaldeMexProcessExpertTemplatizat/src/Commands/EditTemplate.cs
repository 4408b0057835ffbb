/*
 * Asks to edit a template, sending the whole BaseTemplate, over Command<BaseTemplate>.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="EditTemplate", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class EditTemplate : Command<BaseTemplate>
	{
        #region Properties

        /// <summary>
        /// The template passed by value on the wire, so the receiver gets a deserialized copy, not
        /// the sender's object.
        /// </summary>
        [DataMember(Name = "Template")]
        public BaseTemplate Template { get; set; }

		#endregion
    }
}
