/*
 * Models a port block of an Interface whose members are Elementary pins and Nested ports, with
 * create, update and delete operations that route to the Block base. The port's role depends on
 * whether it is the Interface's A side, and its cardinality starts at one. ToInclude builds an
 * IncludedPort that points at this port and fills it, in member order, with the exposed form of
 * each Elementary and Nested member. Cardinality is serialized after the base members.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
	[SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces",	Justification = "To reduce the conflicts between namespace and type Port.")]
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public sealed class Port : Block, IPort
	{
		[Persistent]
		private RuleType always;
		// The rule IRuleable asks of every ruleable element, kept as BasePort keeps it.
		[DataMember]
		[Persistent]
		public RuleType Always
		{
			get { return this.always; }
			internal set
			{
				if (this.always != value)
				{
					var before = this.always;
					this.always = value;
					this.OnModified("Always", value, before);
				}
			}
		}
		[Persistent]
		private Cardinality cardinality;
		[Persistent]
		[DataMember]
		public Cardinality Cardinality
		{
			get
			{
				return cardinality;
			}
			internal set
			{
				if (!(cardinality == value))
				{
					Cardinality oldValue = cardinality;
					cardinality = value;
					OnModified("Cardinality", value, oldValue, keepDependents: true);
				}
			}
		}
		[DataMember]
		public RoleType Role
		{
			get
			{
				// This is a reference comparison: only the port stored as the interface's A side
				// gets RoleType.A, and every other port reports B.
				if (Interface.A != this)
				{
					return RoleType.B;
				}
				return RoleType.A;
			}
			internal set
			{
				Helper.Drain(value);
			}
		}
		[DataMember]
		public Interface Interface
		{
			get
			{
				// The owning block is cast to Interface, so an owner of another type throws
				// InvalidCastException.
				return (Interface)(object)base.Owner;
			}
			internal set
			{
				Helper.Drain(value);
			}
		}
		internal Port()
		{
			Cardinality = new Cardinality(1u);
		}
		public Elementary CreateElementary(DirectionType direction, CanonicalType type, string identifier, string description)
		{
			// New Elementary members go in before the first Nested member, which keeps pins ahead
			// of nested ports. For example, members [e1, n1] become [e1, new, n1]. When there is
			// no Nested member, the pin is created by CreatePin instead.
			Nested nested = base.Members.OfType<Nested>().FirstOrDefault();
			Elementary elementary = ((nested == null) ? CreatePin<Elementary>(direction, type, identifier) : InsertPinBefore<Elementary>(direction, type, identifier, nested));
			elementary.Description = description;
			return elementary;
		}
		public void UpdateElementaryDirection(Elementary elementary, DirectionType type)
		{
			UpdatePinDirection(elementary, type);
		}
		public void UpdateElementaryType(Elementary elementary, CanonicalType type)
		{
			UpdatePinType(elementary, type);
		}
		public void UpdateElementaryIdentifier(Elementary elementary, string identifier)
		{
			UpdateMemberIdentifier(elementary, identifier);
		}
		public void UpdateElementaryDescription(Elementary elementary, string description)
		{
			elementary.Description = description;
		}
		public void DeleteElementary(Elementary elementary)
		{
			DeleteMember(elementary);
		}
		public Nested CreateNested(Port type, string identifier)
		{
			Nested nested = CreateMember<Nested>(identifier);
			nested.Target = type;
			return nested;
		}
		public void UpdateNestedIdentifier(Nested nested, string identifier)
		{
			Helper.ValidateIdentifier(Helper.Identifiers(base.Members), identifier);
			UpdateMemberIdentifier(nested, identifier);
		}
		public void UpdateNestedDescription(Nested nested, string description)
		{
			nested.Description = description;
		}
		public void DeleteNested(Nested nested)
		{
			DeleteMember(nested);
		}
		public void UpdateRuleableAlways(IRuleable ruleable, RuleType value)
		{
			((dynamic)ruleable).Always = value;
		}
		public IncludedPort ToInclude(Entity Aggregate = null)
		{
			IncludedPort container = new IncludedPort
			{
				Target = this
			};
			// Members that are neither Elementary nor Nested are left out of the included port.
			foreach (Member item in base.Members)
			{
				if (item is Elementary elementary)
				{
					container.CreateMember(elementary.ToExposed);
					continue;
				}
				if (item is Nested nested)
				{
					container.CreateMember(nested.ToExposed);
				}
			}
			return container;
		}
		public override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.Write("Cardinality", Cardinality);
		}
		public override void Read(IReader reader)
		{
			base.Read(reader);
			Cardinality = reader.Read<Cardinality>("Cardinality");
		}
	}
}
