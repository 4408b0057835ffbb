/*
 * Abstract base for pins that stores a description, a canonical type and a direction. Each setter
 * raises OnModified with the new and old value only when an assignment actually changes the value.
 * RawType is a second name for Description. Write and Read handle the three values by key after
 * the base members. Read assigns through the public setters, so loading a value that differs from
 * the current one raises a modification notification.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public abstract class Pin : Member, IPin
	{
		[Persistent]
		private string description;
		[Persistent]
		private CanonicalType type;
		[Persistent]
		private DirectionType direction;
		[DataMember]
		[Persistent]
		public string Description {
			get {
				return description;
			}
			set {
				if (description != value) {
					string previousDescription = description;
					description = value;
					OnModified("Description", value, previousDescription, keepDependents: true);
				}
			}
		}
		[DataMember]
		[Persistent]
		public virtual CanonicalType Type
		{
			get
			{
				return type;
			}
			set
			{
				if (type != value)
				{
					CanonicalType oldValue = type;
					type = value;
					OnModified("Type", value, oldValue, keepDependents: true);
				}
			}
		}
		[Persistent]
		[DataMember]
		public virtual DirectionType Direction
		{
			get
			{
				return direction;
			}
			set
			{
				if (direction != value)
				{
					DirectionType previousValue = direction;
					direction = value;
					OnModified("Direction", value, previousValue, keepDependents: true);
				}
			}
		}
		/// <summary>
		/// Reads and writes go straight through Description, so both properties always hold the
		/// same text, and a RawType change is reported as a Description change.
		/// </summary>
		public string RawType
		{
			get
			{
				return Description;
			}
			set
			{
				Description = value;
			}
		}
		protected internal Pin()
		{}
		public override void Write(IWriter writer) {
			base.Write(writer);
			writer.Write("Description", Description);
			writer.Write("Direction", Direction);
			writer.Write("Type", Type);
		}
		public override void Read(IReader reader) {
			base.Read(reader);
			Description = reader.Read<string>("Description");
			Direction = reader.Read<DirectionType>("Direction");
			Type = reader.Read<CanonicalType>("Type");
		}
	}
}
