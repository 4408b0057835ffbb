/*
 * Models a two-sided interface template with port A in Elements[0], port B in Elements[1], and two
 * rule tables paired with them by position in Rules. Editing methods change an elementary or
 * nested member on one port, find its mirror on the other port through the bindings, and apply the
 * same change to that mirror. They also keep the owning port's rule table in step: input members
 * get a column placed after the preceding ruleable, and other directions lose theirs. The
 * constructor creates the ports and tables that the indexers rely on, Read tops Rules up to two,
 * and Upgrade retargets nested members to the latest interfaces from Domain.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	[SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
	public sealed class Interface : BaseTemplate
	{
		[Persistent]
		InterfaceType type;

		[Persistent, DataMember]
		public InterfaceType Type
		{
			get
			{
				return type;
			}
			internal set
			{
				if (type != value)
				{
					var old = type;
					type = value;
					OnModified("Type", value, old, true);
				}
			}
		}
		[Persistent]
		ExecutionOrderType executionOrder;
		[Persistent, DataMember]
		public ExecutionOrderType ExecutionOrder
		{
			get
			{
				return executionOrder;
			}
			internal set
			{
				if (executionOrder != value)
				{
					var old = executionOrder;
					executionOrder = value;
					OnModified("ExecutionOrder", value, old, true);
				}
			}
		}

		/// <summary>
		/// A and B depend on the two ports created in the constructor holding the first two element
		/// slots, A before B.
		/// </summary>
		public Port A
		{
			get
			{
				return (Port)Elements[0];
			}
		}

		[DataMember]
		public string PortA
		{
			get
			{
				return A.Identifier;
			}
			internal set
			{
				Helper.Drain(value);
			}
		}

		public Port B
		{
			get
			{
				return (Port)Elements[1];
			}
		}

		[DataMember]
		public string PortB
		{
			get
			{
				return B.Identifier;
			}
			internal set
			{
				Helper.Drain(value);
			}
		}

		/// <summary>
		/// RuleTableA belongs to port A and RuleTableB to port B; CreateTableColumn and
		/// OnReorderedBlockMember pick the table by comparing a port with A.
		/// </summary>
		public Table RuleTableA
		{
			get
			{
				return Rules[0];
			}
		}

		public Table RuleTableB
		{
			get
			{
				return Rules[1];
			}
		}

		/// <summary>
		/// Left maps to A; every other role, Right included, maps to B.
		/// </summary>
		public Port this[RoleType role]
		{
			get
			{
				return role == RoleType.Left ? A : B;
			}
		}

		/// <summary>
		/// Lists the interface of every nested member on either port, each interface only once.
		/// </summary>
		public override IList<BaseTemplate> Dependencies
		{
			get
			{
				var result = new List<BaseTemplate>();
				result.AddRange(A.Members.Union(B.Members).OfType<Nested>().Select(n => n.Interface).Distinct());
				return result;
			}
		}
		
		/// <summary>
		/// The order matters: port A must be created before B, and the first table before the
		/// second, because A, B, RuleTableA and RuleTableB read fixed positions.
		/// </summary>
		internal Interface()
		{
			ExecutionOrder = ExecutionOrderType.AB;
			CreateElement<Port>("A");
			CreateElement<Port>("B");
			Rules.Add(new Table());
			Rules.Add(new Table());
		}

		/// <summary>
		/// The flags are not used; every nested member on both ports is retargeted to the latest
		/// version of its interface.
		/// </summary>
		internal override void Upgrade(bool isAutoDeferred, bool isTemplateUpdate, bool isFolderTemplatesUpdate = false)
		{
			A.Members.OfType<Nested>().ForEach(Upgrade);
			B.Members.OfType<Nested>().ForEach(Upgrade);
		}

		internal void Upgrade(Nested nested)
		{
			var latest = Domain.GetLatestInterface(nested.Interface.Identifier);
			Replace(nested, latest);
		}

		/// <summary>
		/// When the nested member already points at iface, nothing changes; otherwise it is moved
		/// to the port of iface with the same role as its current target, A for Left and B
		/// otherwise.
		/// </summary>
		internal static void Replace(Nested nested, Interface iface)
		{
			if (nested.Interface == iface) return;
			var port = iface[nested.Target.Role];
			nested.Target = port;
		}

		internal static void Replace(Nested nested, Port port)
		{
			if (nested.Interface == port.Interface) return;
			nested.Target = port;
		}

		public T GetMember<T>(RoleType role, int index) where T : Member
		{
			return this[role].GetMember<T>(index);
		}
	
		public override List<string> GetSupportedTypes()
		{
			return base.GetSupportedTypes().Union(Registry.Realizes(typeof(Transform)).Select(i => i.FullName)).ToList();
		}

		/// <summary>
		/// A sender qualifies only when the base check passes, it is an Interface, and its Type
		/// equals this Type; the identifier comparison below ignores case.
		/// </summary>
		protected override bool IsSupportedBaseTemplate(BaseTemplate sender)
		{
			var iface = sender as Interface;
			var isBaseValid = base.IsSupportedBaseTemplate(sender);
			if (!isBaseValid || iface == null || this.Type != iface.Type) return false;
			//prevents a defer of an interface by itself, to avoid infinite loop when resolving dependencies
			if (sender.Identifier.Equals(this.Identifier, StringComparison.OrdinalIgnoreCase)) return false;
			return true;
		}

		/// <summary>
		/// A nested member can get a rule column only when neither table has one for it. It can
		/// lose one only when some table has one and its elementary direction is not Input.
		/// </summary>
		public bool CanCreateNestedRuleColumn(Nested nested)
		{
			return RuleTableA[nested] == null && RuleTableB[nested] == null;
		}

		public bool CanDeleteNestedRuleColumn(Nested nested)
		{
			return (RuleTableA[nested] != null || RuleTableB[nested] != null) && nested.ElementaryDirection != DirectionType.Input;
		}

		/// <summary>
		/// Finds the ruleable whose column a member's column should follow, looking at the members
		/// that precede it in its port. For an elementary member this is the last preceding input
		/// elementary. For any other member it is the last preceding nested member with a column in
		/// either table; if there is none, it falls back to the last input elementary on the whole
		/// port. Example: for port [x(input), n1(nested with column), y(input), n2], y gets x and
		/// n2 gets n1. A null result makes callers place the column with isAfter false, or before
		/// null.
		/// </summary>
		private IRuleable GetPreviewRuleable(Member member)
		{
			var members = ((Port)member.Owner).Members.TakeWhile(m => !m.Equals(member)).ToArray();

			IRuleable ruleable;
			if (!(member is Elementary))
			{
				ruleable = members.OfType<Nested>().LastOrDefault(n => RuleTableA[n] != null || RuleTableB[n] != null);
				if (ruleable == null)
				{
					return ((Port)member.Owner).Members.OfType<Elementary>().LastOrDefault(e => e.Direction == DirectionType.Input);
				}
			}
			else
			{
				ruleable = members.OfType<Elementary>().LastOrDefault(e => e.Direction == DirectionType.Input);
			}
			return ruleable;
		}

		public void UpdateExecutionOrder(ExecutionOrderType order)
		{
			ExecutionOrder = order;
		}

		/// <summary>
		/// Throws ArgumentException and leaves Type unchanged when any nested member on either port
		/// uses an interface of another type.
		/// </summary>
		public void UpdateType(InterfaceType type)
		{
			var members = A.Members.OfType<Nested>().Union(B.Members.OfType<Nested>());
			if (members.Any(n => n.Interface.Type != type)) throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "There are nested interfaces incompatibles with the type {0}", type));
			Type = type;
		}

		public void UpdatePortCardinality(Port port, uint cardinality)
		{
			port.Cardinality = new Cardinality(cardinality);
			CheckBindingsOnCardinalityChange(port, cardinality);
		}

		/// <summary>
		/// When the cardinality is 0 or 1, every binding with either end on an input elementary of
		/// this port is deleted. A cardinality of 2 or more leaves bindings alone.
		/// </summary>
		private void CheckBindingsOnCardinalityChange(Block port, uint cardinality)
		{
			if (cardinality < 2)
			{
				var inputs = port.Members.OfType<Elementary>().Where(e => e.Direction == DirectionType.Input).ToList();
				if (inputs.Count > 0)
				{
					var bindings = Bindings.Where(b => inputs.Contains<IBindable>(b.Source) || inputs.Contains<IBindable>(b.Destination));
					DeleteBindings(bindings);
				}
			}
		}

		/// <summary>
		/// After a member moves in a block, its column is moved to follow the column of its new
		/// preceding ruleable. The target must be an IRuleable, and a member without a column is
		/// ignored.
		/// </summary>
		protected override void OnReorderedBlockMember(Block block, Member target)
		{
			var table = block == A ? RuleTableA : RuleTableB;

			var column = table[(IRuleable)target];
			if (column == null) return;

			var reference = GetPreviewRuleable(target);
			if (reference != null)
			{
				table.MoveColumnAfter(table[reference], column);
			}
			else
			{
				table.MoveColumnBefore(null, column);
			}
		}

		Elementary CreatePortElementary(Port port, DirectionType direction, CanonicalType type, string identifier, string description)
		{
			var elementary = port.CreateElementary(direction, type, identifier, description);
			UpdateRuleTable(elementary);
			return elementary;
		}

		public void ValidateElementary(string identifier)
		{
			Helper.ValidateIdentifier(Helper.Identifiers(A.Members), identifier, false);
			Helper.ValidateIdentifier(Helper.Identifiers(B.Members), identifier, false);
		}

		/// <summary>
		/// The identifier is checked against both ports before anything is created. A2B and B2A
		/// create a mirrored pair, with the input on the first-named port and the output on the
		/// other, bound from input to output. A2T, B2T, T2A and T2B create a single member, and any
		/// other flow throws.
		/// </summary>
		public void CreateElementary(FlowType flow, CanonicalType type, string identifier, string description)
		{
			ValidateElementary(identifier);

			switch (flow)
			{
				case FlowType.A2B:
					CreateBinding(CreatePortElementary(A, DirectionType.Input, type, identifier, description), CreatePortElementary(B, DirectionType.Output, type, identifier, description), BindingType.GraphicalLine);
					break;
				case FlowType.A2T:
					CreatePortElementary(A, DirectionType.Input, type, identifier, description);
					break;
				case FlowType.T2B:
					CreatePortElementary(B, DirectionType.Output, type, identifier, description);
					break;
				case FlowType.B2A:
					CreateBinding(CreatePortElementary(B, DirectionType.Input, type, identifier, description), CreatePortElementary(A, DirectionType.Output, type, identifier, description), BindingType.GraphicalLine);
					break;
				case FlowType.B2T:
					CreatePortElementary(B, DirectionType.Input, type, identifier, description);
					break;
				case FlowType.T2A:
					CreatePortElementary(A, DirectionType.Output, type, identifier, description);
					break;
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Creates the mirror on the other port with the same type, identifier and description. The
		/// direction flips: Output becomes Input, and every other direction becomes Output.
		/// </summary>
		private Elementary CreateOppositeElementary(Port port, Elementary elementary)
		{
			var oppositePort = Elements[0].Equals(port) ? B : A;
			var direction = elementary.Direction == DirectionType.Output ? DirectionType.Input : DirectionType.Output;
			return CreatePortElementary(oppositePort, direction, elementary.Type, elementary.Identifier, elementary.Description);
		}

		/// <summary>
		/// The opposite pin is looked up first because it is found through the bindings, and those
		/// bindings are deleted further down. Whichever member of the pair ends up as output is set
		/// to RuleType.Always. A mirrored pair is rebuilt as a binding running from its input side
		/// to its output side, the same way CreateElementary binds.
		/// </summary>
		public void UpdatePortElementaryDirection(Port port, Elementary elementary, DirectionType newDirection)
		{
			var opposite = this.GetOppositePin<Elementary>(elementary);

			port.UpdateElementaryDirection(elementary, newDirection);
			UpdateRuleTable(elementary);
			if (newDirection == DirectionType.Output)
			{
				port.UpdateRuleableAlways(elementary, RuleType.Always);
			}
			else if (opposite != null)
			{
				port.UpdateRuleableAlways(opposite, RuleType.Always);
			}

			if (opposite == null)
			{
				DeleteBindings(elementary);
			}
			else
			{
				var oppositeDirection = newDirection == DirectionType.Output ? DirectionType.Input : DirectionType.Output;
				var opposed = (Port)opposite.Owner;
				opposed.UpdateElementaryDirection(opposite, oppositeDirection);
				UpdateRuleTable(opposite);
				DeleteBindings(elementary);
				if (newDirection == DirectionType.Output)
				{
					CreateBinding(opposite, elementary, BindingType.GraphicalLine);
				}
				else
				{
					CreateBinding(elementary, opposite, BindingType.GraphicalLine);
				}
			}
		}

		/// <summary>
		/// Direct mode adds a mirror on the other port and binds input to output. Otherwise only
		/// the bound mirror is deleted, with deleteMirror false, and the given elementary stays.
		/// </summary>
		public void UpdatePortElementaryMode(Port port, Elementary elementary, bool isDirectMode)
		{
			if (isDirectMode)
			{
				var opposite = CreateOppositeElementary(port, elementary);
				DeleteBindings(elementary);

				if (elementary.Direction == DirectionType.Input)
					CreateBinding(elementary, opposite, BindingType.GraphicalLine);
				else
					CreateBinding(opposite, elementary, BindingType.GraphicalLine);
			}
			else
			{
				var opposite = this.GetOppositePin<Elementary>(elementary);
				DeleteElementary((Port)opposite.Owner, opposite, false);
			}
		}

		public void UpdatePortElementaryType(Port port, Elementary elementary, CanonicalType type)
		{
			port.UpdateElementaryType(elementary, type);
			var opposite = this.GetOppositePin<Elementary>(elementary);
			if (opposite != null)
			{
				var opposed = (Port)opposite.Owner;
				opposed.UpdateElementaryType(opposite, type);
			}
		}

		/// <summary>
		/// Validation leaves out the member's current identifier, so keeping the same name passes;
		/// the rename then reaches the mirror as well.
		/// </summary>
		public void UpdatePortElementaryIdentifier(Port port, Elementary elementary, string identifier)
		{
			Helper.ValidateIdentifier(Helper.IdentifiersExcept(A.Members, elementary.Identifier), identifier, false);
			Helper.ValidateIdentifier(Helper.IdentifiersExcept(B.Members, elementary.Identifier), identifier, false);
			port.UpdateElementaryIdentifier(elementary, identifier);
			var opposite = this.GetOppositePin<Elementary>(elementary);
			if (opposite != null)
			{
				var opposed = (Port)opposite.Owner;
				opposed.UpdateElementaryIdentifier(opposite, identifier);
			}
		}

		public void UpdatePortElementaryDescription(Port port, Elementary elementary, string description)
		{
			port.UpdateElementaryDescription(elementary, description);
			var opposite = this.GetOppositePin<Elementary>(elementary);
			if (opposite != null)
			{
				var opposed = (Port)opposite.Owner;
				opposed.UpdateElementaryDescription(opposite, description);
			}
		}

		/// <summary>
		/// The mirror is deleted with deleteMirror false so the recursion stops after one level.
		/// The member and its rule column are deleted afterwards.
		/// </summary>
		public void DeleteElementary(Port port, Elementary elementary, bool deleteMirror)
		{
			var opposite = this.GetOppositePin<Elementary>(elementary);
			if (deleteMirror && opposite != null)
			{
				DeleteElementary((Port)opposite.Owner, opposite, false);
			}
			DeleteBlockMember(port, elementary);
			DeleteTableColumn(elementary);
		}

		public void DeleteElementary(Port port, Elementary elementary)
		{
			DeleteElementary(port, elementary, true);
		}

		/// <summary>
		/// A new nested member gets a column unless its elementary direction is Output. Passing a
		/// null reference goes through the three-argument overload, where isAfter is true for
		/// nested members.
		/// </summary>
		private Nested CreatePortNested(Port port, Port type, string identifier)
		{
			var nested = port.CreateNested(type, identifier);
			if (nested.ElementaryDirection != DirectionType.Output)
			{
				CreateTableColumn((Port)nested.Owner, nested, null);
			}

			return nested;
		}

		/// <summary>
		/// An empty identifier is replaced by one generated from the child interface's identifier,
		/// avoiding names on both ports. A2B puts the child's A on port A and the child's B on port
		/// B. B2A puts the child's A on port B and the child's B on port A. Either way the binding
		/// runs from the member targeting the child's A.
		/// </summary>
		public void CreateNested(FlowType flow, Interface @interface, string identifier)
		{
			if (string.IsNullOrEmpty(identifier))
			{
				identifier = Helper.GenerateIdentifier(Helper.Identifiers(A.Members).Union(Helper.Identifiers(B.Members)), @interface.Identifier);
			}

			switch (flow)
			{
				case FlowType.A2B:
					CreateBinding(CreatePortNested(A, @interface.A, identifier), CreatePortNested(B, @interface.B, identifier), BindingType.GraphicalLine);
					break;
				case FlowType.B2A:
					CreateBinding(CreatePortNested(B, @interface.A, identifier), CreatePortNested(A, @interface.B, identifier), BindingType.GraphicalLine);
					break;
				default:
					throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// The new column is placed after the column of the preceding ruleable, or with isAfter
		/// false when there is none.
		/// </summary>
		public void CreateNestedRuleColumn(Nested nested)
		{
			if (!CanCreateNestedRuleColumn(nested)) return;
			var reference = GetPreviewRuleable(nested);
			CreateTableColumn((Port)nested.Owner, nested, reference, reference != null);
		}

		public void UpdatePortNestedIdentifier(Port port, Nested nested, string identifier)
		{
			Helper.ValidateIdentifier(Helper.IdentifiersExcept(A.Members, nested.Identifier), identifier, false);
			Helper.ValidateIdentifier(Helper.IdentifiersExcept(B.Members, nested.Identifier), identifier, false);
			port.UpdateNestedIdentifier(nested, identifier);
			var opposite = this.GetOppositePin<Nested>(nested);
			if (opposite != null)
			{
				var opposed = (Port)opposite.Owner;
				opposed.UpdateNestedIdentifier(opposite, identifier);
			}
		}

		public void UpdatePortNestedDescription(Port port, Nested nested, string description)
		{
			port.UpdateNestedDescription(nested, description);
			var opposite = this.GetOppositePin<Nested>(nested);
			if (opposite != null)
			{
				var opposed = (Port)opposite.Owner;
				opposed.UpdateNestedDescription(opposite, description);
			}
		}

		public void DeleteNested(Port port, Nested nested)
		{
			DeleteNested(port, nested, true);
		}

		public void DeleteNested(Port port, Nested nested, bool deleteMirror)
		{
			var opposite = this.GetOppositePin<Nested>(nested);
			if (deleteMirror && opposite != null)
			{
				DeleteNested((Port)opposite.Owner, opposite, false);
			}
			DeleteBlockMember(port, nested);
			DeleteTableColumn(nested);
		}

		public void DeleteNestedRuleColumn(Nested nested)
		{
			if (CanDeleteNestedRuleColumn(nested)) DeleteTableColumn(nested);
		}

		public void UpdatePortRuleableAlways(Port port, IRuleable ruleable, RuleType value)
		{
			port.UpdateRuleableAlways(ruleable, value);
			UpdateTableColumnAlways(ruleable);
		}

		/// <summary>
		/// Without an explicit flag, nested members are placed after the reference and elementary
		/// members are not.
		/// </summary>
		public Column CreateTableColumn(Port port, IRuleable ruleable, IRuleable reference)
		{
			return CreateTableColumn(port, ruleable, reference, ruleable is Nested);
		}

		/// <summary>
		/// Port A maps to RuleTableA and any other port to RuleTableB. The reference ruleable is
		/// translated to its column in that table, and null stays null.
		/// </summary>
		public Column CreateTableColumn(Port port, IRuleable ruleable, IRuleable reference, bool isAfter)
		{
			var table = port == A ? RuleTableA : RuleTableB;
			return base.CreateTableColumn(table, ruleable, reference == null ? null : table[reference], isAfter);
		}

		void UpdateRuleTable(Elementary elementary)
		{
			if (elementary.Direction == DirectionType.Input)
			{
				var reference = GetPreviewRuleable(elementary);
				CreateTableColumn((Port)elementary.Owner, elementary, reference, reference != null);
			}
			else
			{
				DeleteTableColumn(elementary);
			}
		}

		/// <summary>
		/// The source becomes Output and the destination Input before binding.Swap reverses the
		/// ends, so afterwards the source end is the input, as in other bindings made here.
		/// </summary>
		public void Swap(Binding binding)
		{
			var opposedSource = (Pin)binding.Source;
			var opposedDestination = (Pin)binding.Destination;
			opposedSource.Direction = DirectionType.Output;
			opposedDestination.Direction = DirectionType.Input;
			binding.Swap();
		}

		/// <summary>
		/// Returns the other end of the first binding that touches sender and whose other end is a
		/// different member of type T, or null when no binding qualifies.
		/// </summary>
		private T GetOppositePin<T>(T sender) where T : Member, IBindable
		{
			var binding = Bindings.FirstOrDefault(b => b.Match(sender)
				&& (!b.Destination.Equals(sender) && b.Destination is T || !b.Source.Equals(sender) && b.Source is T));
			if (binding == null) return default(T);
			return binding.Source.Equals(sender) ? (T)binding.Destination : (T)binding.Source;
		}

		/// <summary>
		/// An interface is always included through one of its ports; the overload that takes a role
		/// does that.
		/// </summary>
		public override Block ToInclude(Entity Aggregate = null)
		{
			throw new InvalidOperationException();
		}

		/// <summary>
		/// Create an Include block
		/// </summary>
		/// <param name="role"></param> Interface PortA or PortB
		/// <param name="explode"></param> Explode Include Block
		/// <param name="Aggregate"></param> Memory area where the new includeBlock is created
		/// <returns></returns>
		public Block ToInclude(RoleType role, bool explode, Entity Aggregate = null)
		{
			// The left port's include block gets RuleType.Fired, and the right one gets
			// RuleType.Always.
			var port = this[role].ToInclude(Aggregate);
			port.LeftRight = role == RoleType.Left ? RuleType.Fired : RuleType.Always;
			if (explode) port.Explode();
			return port;
		}

		public override void Write(IWriter writer)
		{
			base.Write(writer);

			writer.Write("Type", Type);
			writer.Write("ExecutionOrder", ExecutionOrder);
		}

		public override void Read(IReader reader)
		{
			base.Read(reader);

			Type = reader.Read<InterfaceType>("Type");
			ExecutionOrder = reader.Read<ExecutionOrderType>("ExecutionOrder");

			// Data with fewer than two tables is padded so that RuleTableA and RuleTableB can
			// always be read.
			while (Rules.Count < 2)
			{
				Rules.Add(new Table());
			}
		}
	}
}
