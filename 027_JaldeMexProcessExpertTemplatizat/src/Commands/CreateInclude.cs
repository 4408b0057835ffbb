/*
 * Asks to include a base template as an element, giving the template, identifier, position, role
 * type and auto-deferred flag, over Command<Element>.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="CreateInclude", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class CreateInclude : Command<Element>
	{
		#region Properties
        
		[DataMember(Name = "BaseTemplate")]
        public BaseTemplate BaseTemplate { get; set; }

        [DataMember(Name = "Identifier")]
        public string Identifier { get; set; }
        
		[DataMember(Name = "Position")]
        public Position Position { get; set; }
        
		[DataMember(Name = "RoleType")]
        public RoleType RoleType { get; set; }

        /// <summary>
        /// Is false when unset; the wire name here is capitalised, unlike the isAutoDeferred
        /// members elsewhere, and member names are case-sensitive.
        /// </summary>
        [DataMember(Name = "IsAutoDeferred")]
        public bool IsAutoDeferred { get; set; }

		#endregion
    }
}
