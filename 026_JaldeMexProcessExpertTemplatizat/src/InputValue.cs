/*
 * Holds a named input constant for a template: a persistent string value and a persistent
 * canonical type, with a direction fixed at Input. Both setters compare the new value with the
 * stored one and call OnModified only when it differs, so assigning the same value raises no
 * change. Read lets the base element read its data first, then restores the type through DummyType
 * and the value through the internal Value setter.
 */
using System;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Core.Enums;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public sealed class InputValue : Element, IConstant
	{
		/// <summary>
		/// The stored type is kept in the type field, and only this property sets it; the public
		/// Type setter forwards here.
		/// </summary>
		[Persistent]
		CanonicalType DummyType
		{
			get
			{
				return type;
			}
			set
			{
				if (type != value)
				{
					var old = type;
					type = value;
					OnModified("DummyType", value, old, false);
				}
			}
		}
		[Persistent]
		CanonicalType type;

		[DataMember]
		public CanonicalType Type
		{
			get
			{
				return CanonicalType.Unknown;
			}
			set
			{
				DummyType = value;
			}
		}
		public override string Identifier
		{
			get
			{
				// An element with no identifier of its own reports "$Value".
				return base.Identifier ?? "$Value";
			}
		}

		[DataMember]
		public DirectionType Direction
		{
			get
			{
				return DirectionType.Input;
			}
			internal set
			{
				Helper.Drain(value);
			}
		}

		[DataMember, Persistent]
		public string Value
		{
			get
			{
				return value;
			}
			internal set
			{
				if (this.value != value)
				{
					var old = this.value;
					this.value = value;
					OnModified("Value", value, old, true);
				}
			}
		}
		[Persistent]
		string value;
		
		internal InputValue() { }

		public override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.Write("Type", Type);
			writer.Write("Value", Value);
		}

		public override void Read(IReader reader)
		{
			base.Read(reader);

			DummyType = reader.Read<CanonicalType>("Type", CanonicalType.Unknown);
			Value = reader.Read<string>("Value");
		}
	}
}
