using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
{
	/// <summary>
	/// Represents the fundamental template of an instance breakdown structure, capable of representing
	/// fields, arguments, ports, properties, variables, actors and function nets. <see cref="Constituent"/>'s
	/// are non-runnable and are to be contrasted with <see cref="Function"/>'s and <see cref="Interface"/>s.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	[Persistible(Global = true)]
	public abstract class Constituent : Block, IConstituent
	{
		[Persistent]
		private string type;

		/// <summary>
		/// The type of the constituent templates as enumerated within the system.
		/// </summary>
		[Persistent][DataMember]
		public virtual string Type
		{
			get { return type; }

			set
			{
				if (type != value)
				{
					string old = type; 
					type = value;
					OnModified(nameof(Type), value, old, true);
				}
			}
		}

		[Persistent]
		private string version;

		/// <summary>
		/// Should be shared with system version, but might not be.
		/// </summary>
		[Persistent][DataMember]
		public string Version
		{
			get { return version; }

			set
			{
				if (version != value)
				{
					string old = version;
					version = value;
					OnModified(nameof(Version), value, old, true);
				}
			}
		}

		#region Construction

		/// <summary>
		/// Instantiates a new instance of <see cref="Constituent"/>.
		/// </summary>
		protected Constituent()
		{
			// Type starts as the runtime class name, so a subclass is tagged by its own name until
			// something sets it otherwise.
			Type = GetType().Name;
		}

		#endregion Construction

		#region Creation

		/// <summary>
		/// Creates a <see cref="Variable"/> with the given direction, type and identifier.
		/// </summary>
		protected Variable CreateVariable(DirectionType direction, CanonicalType type, string identifier)
		{
			return CreatePin<Variable>(direction, type, identifier);
		}

		/// <summary>
		/// Creates a <see cref="Variable"/> with the given direction, type, identifier and mark.
		/// </summary>
		protected Variable CreateVariable(DirectionType direction, CanonicalType type, string identifier, bool @implicit)
		{
			var it = CreatePin<Variable>(direction, type, identifier); it.IsImplicit = @implicit; return it;
		}

		/// <summary>
		/// Creates a <see cref="Variable"/> with the given direction, type, identifier and mark.
		/// </summary>
		protected Variable CreateVariableAfter(DirectionType direction, CanonicalType type, string identifier, bool @implicit, Member reference)
		{
			var it = InsertPinAfter<Variable>(direction, type, identifier, reference); it.IsImplicit = @implicit; return it;
		}

		/// <summary>
		/// Creates a <see cref="Variable"/> with the given direction, type, identifier and description.
		/// </summary>
		protected Variable CreateVariable(DirectionType direction, CanonicalType type, string identifier, string description)
		{
			return CreatePin<Variable>(direction, type, identifier, description);
		}

		/// <summary>
		/// Creates a <see cref="Variable"/> with the given direction, type, identifier, description and mark.
		/// </summary>
		protected Variable CreateVariable(DirectionType direction, CanonicalType type, string identifier, string description, bool @implicit)
		{
			var it = CreatePin<Variable>(direction, type, identifier, description); it.IsImplicit = @implicit; return it;
		}

		#endregion Creation

		#region Modification

		/// <summary>
		/// Sets the identifiers of variables to be contained within the <see cref="Constituent"/>.
		/// </summary>
		public virtual IEnumerable<Member> SetVariables(IEnumerable<string> identifiers)
		{
			// The identifiers are buffered once so the count and the order can be compared without
			// enumerating the caller's sequence twice.
			List<string> temporary = identifiers.ToList(); 
			List<string> current = Members.OfType<Variable>().Where(v => !v.IsImplicit).Select(v => v.Identifier).ToList();
			// An equal count plus the same identifiers in the same order means nothing changes,
			// and an empty list is returned before anything is deleted or moved.
			if (current.Count == temporary.Count)
			{
				bool identical = true;
				for (int i = 0; i <= current.Count - 1; i++)
				{
					if (current[i] != temporary[i])
					{
						identical = false; 
						break;
					}
				}

				if (identical)
				{
					return new List<Member>();
				}
			}

			// Only explicit variables are candidates; implicit ones are never deleted here,
			// whatever identifiers are passed.
			var removed = Members.OfType<Variable>().Where(v => !v.IsImplicit).ToList();
			// Identifiers are matched ordinally, so a name differing only in case counts as
			// absent, and its variable is deleted and recreated.
			foreach (Variable member in removed.Where(m => !identifiers.Contains(m.Identifier, StringComparer.Ordinal)))
			{
				DeleteMember(member);
			}

			foreach (string variable in identifiers)
			{
				// The lookup covers every member, not only variables, so an identifier that
				// already names some other member is moved rather than created as a variable.
				Member member = Members.FirstOrDefault(m => StringComparer.Ordinal.Equals(m.Identifier, variable));
				if (member != null)
				{
					// Each match is moved after the previous one in turn, so the members end up in
					// the order of the identifiers.
					Helper.MoveAfter(Members, null, member);
				}

				else
				{
					// A new name becomes a bidirectional pin of unknown type; if the list holds a
					// name twice, its second occurrence finds the first pin and moves it.
					CreatePin<Variable>(DirectionType.Both, CanonicalType.Unknown, variable);
				}
			}

			// Only the variables that were actually deleted are returned, because those still in
			// Members are excluded.
			return removed.Except(Members);
		}

		#endregion Modification
		#region Operation

		/// <summary>
		/// Writes an externalized representation of the instance using the given writer.
		/// </summary>
		public override void Write(IWriter writer)
		{
			base.Write(writer);                     
			writer.Write(nameof(Type), Type);       
			writer.Write(nameof(Version), Version); 
		}

		/// <summary>
		/// Reads an externalized representation of the instance using the given reader.
		/// </summary>
		public override void Read(IReader reader)
		{
			base.Read(reader);

			// A missing Type falls back to the class name, the same value the constructor sets.
			Type = reader.Read<string>(nameof(Type)) ?? GetType().Name;
			Version = reader.Read<string>(nameof(Version));
		}

		#endregion Operation
	}
}
