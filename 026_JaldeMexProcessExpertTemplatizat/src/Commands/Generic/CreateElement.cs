/*
 * A serializable command that asks the aggregate template to create one element from a type name,
 * a position and an identifier, then returns the new element.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
	public class CreateElement : Command<Element>
	{
		[DataMember]
		public string Identifier
		{
			get;
			set;
		}

		[DataMember]
		public string Type
		{
			get;
			set;
		}

		[DataMember]
		public JaldeMex.ProcessExpert.Templatization.Position Position
		{
			get;
			set;
		}

		public CreateElement()
		{
		}

		/// <summary>
		/// Aggregate is cast with as, so an aggregate that is not a BaseTemplate becomes null and
		/// the call throws NullReferenceException. The arguments go in the order Type, Position,
		/// Identifier.
		/// </summary>
		public override Element Handle()
		{
			return (base.Aggregate as BaseTemplate).CreateElement(this.Type, this.Position, this.Identifier);
		}
	}
}
