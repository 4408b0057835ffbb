/*
 * Describes a nested item to create from an Interface value, an identifier and a flow, over the
 * non-generic Command.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="CreateNested", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class CreateNested : Command
	{
		#region Properties
        
		[DataMember(Name="Flow")]
        public FlowType Flow { get; set; }
        
		/// <summary>
		/// Named Type on the wire but holds an Interface instance, not a type name.
		/// </summary>
		[DataMember(Name="Type")]
        public Interface Type { get; set; }
        
		[DataMember(Name="Identifier")]
        public String Identifier { get; set; }
        
		#endregion
    }
}
