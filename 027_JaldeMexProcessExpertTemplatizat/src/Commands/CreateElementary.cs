/*
 * Describes an elementary to create by canonical type, identifier, description and flow, sent over
 * the non-generic Command.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="CreateElementary", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class CreateElementary : Command
	{
		#region Properties
        
        [DataMember(Name="Type")]
        public CanonicalType Type { get; set; }

        /// <summary>
        /// Identifier and Description are strings, so a message that leaves them out arrives with
        /// them null.
        /// </summary>
        [DataMember(Name = "Identifier")]
        public string Identifier { get; set; }
        
		[DataMember(Name = "Description")]
        public string Description { get; set; }
        
		/// <summary>
		/// An enum member, so when it is unset it holds the enum's zero value.
		/// </summary>
		[DataMember(Name="Flow")]
        public FlowType Flow { get; set; }
        
		#endregion
    }
}
