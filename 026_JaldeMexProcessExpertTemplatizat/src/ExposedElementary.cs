/*
 * Exposes an Elementary pin through a port member by forwarding its identifier, type and direction
 * to the Target it references. Serialization writes only the target's identifier. Read stores that
 * text in TargetIdentifier, and a later Rebind call against the owning Port resolves it to the
 * actual Elementary, so Rebind must follow Read.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public sealed class ExposedElementary : ExposedPortMember, IExposed<Elementary>, IBindable
	{
		[Persistent]
		[DataMember(Name = "Target")]
		private Reference<Elementary> targetReference;
		public override string Identifier {
			get {
				return Target.Identifier;
			}
		}
		public override DirectionType Direction {
			get {
				// Inside an IncludedPort the direction is mirrored: a target of Input reads as
				// Output, and any other direction reads as Input, so an Output target is seen as
				// Input.
				if (Owner is IncludedPort)
				{
					if (Target.Direction != DirectionType.Input)
					{
						return DirectionType.Input;
					}
					return DirectionType.Output;
				}
				return Target.Direction;
			}
			internal set
			{
				throw new InvalidOperationException();
			}
		}
		[DataMember]
		public CanonicalType Type {
			get
			{
				return Target.Type;
			}
			internal set
			{
				Helper.Drain(value);
			}
		}
		[Persistent]
		public new Elementary Target
		{
			get
			{
				return targetReference;
			}
			internal set
			{
				if (!(targetReference == value))
				{
					Elementary oldValue = targetReference;
					targetReference = value;
					OnModified("Target", value, oldValue, keepDependents: true);
				}
			}
		}
		public Elementary Origin { get { return Target; }}
		internal ExposedElementary()
		{}

		internal string TargetIdentifier
		{
			get;
			set;
		}

		internal override void Rebind(object target)
		{
			// First throws InvalidOperationException when no Elementary in the port has an
			// identifier equal to TargetIdentifier.
			Target = ((Port)target).Members.OfType<Elementary>().First((Elementary m) => m.Identifier == TargetIdentifier);
		}

		public override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.Write("Target", Target.Identifier);
		}

		public override void Read(IReader reader)
		{
			base.Read(reader);
			TargetIdentifier = reader.Read<string>("Target");
		}
	}
}
