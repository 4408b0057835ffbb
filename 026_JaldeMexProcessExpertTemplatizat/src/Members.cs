using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationUtils;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Sql;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Templatization
{
	/// <summary>
	/// Represents an formal argument to a <see cref="Function"/>.
	/// </summary>
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public sealed class Argument : Pin, IArgument
	{
		#region Construction

		internal Argument()
		{
		}
		#endregion Construction
	}

	/// <summary>
	/// Determines if <see cref="Template"/>s are currently used by any or all other <see cref="Template"/>s.
	/// </summary>
	internal class PurgeHelper
	{
		internal class PurgeInfo
		{
			public bool IsWorkingCopy { get; set; }
			public bool IsLastVersion { get; set; }
			/// <summary>
			/// These are the templates that list this one among their dependencies.
			/// </summary>
			public List<BaseTemplate> UsedBy { get; set; }
			public bool HasExternalReferences { get; set; }
		}

		private readonly Dictionary<long, PurgeInfo> purgeInfo = new Dictionary<long, PurgeInfo>(); 

		public PurgeHelper()
		{
			Initialize();
		}

		#region Query

		/// <summary>
		/// Indexer that returns the <see cref="PurgeInfo"/> for the specified template's key
		/// </summary>
		/// <param name="template">The <see cref="BaseTemplate"/> for which the PurgeInfo will be queried.</param>
		/// <returns>The <see cref="PurgeInfo"/> object.</returns>
		public PurgeInfo this[BaseTemplate template]
		{
			get
			{
				// This throws for a template loaded after this helper was built, because the table
				// is filled only once in the constructor.
				return purgeInfo[template.Key];
			}
		}

		/// <summary>
		/// Determines if the specified template could be purged (meaning it is not linked to an external reference 
		/// or used by any other template with an external reference.
		/// </summary>
		/// <param name="folders">The list of folders of folders of templates approved for purge.</param>
		/// <returns>The list of <see cref="Reference"/>s containing all descendant templates that could be purged in this run.</returns>
		public List<Reference> GetAllPurgeableReferences(IEnumerable<Group> folders)
		{
			// A reference is returned only when its target passes every purge test, so a chosen
			// template held back by a user is dropped from the list.
			return  GetExpadedHierarchy(folders).Where(r => Purgeable(r.Target)).ToList(); // Expand and filter selections into purgeables...
		}

		/// <summary>
		/// Determines if the specified template could be purged (meaning it is not linked to an external reference 
		/// or used by any other template with an external reference.
		/// </summary>
		/// <param name="template">The <see cref="BaseTemplate"/>to be considered for purge.</param>
		/// <returns>True if the template can be purged.</returns>
		protected bool Purgeable(BaseTemplate template)
		{
			PurgeInfo info = this[template];

			// Not if working copy...
			if (info.IsWorkingCopy)
			{
				return false;
			}

			// Not if last approved...
			if (info.IsLastVersion)
			{
				return false;
			}

			// Not if has external references...
			if (info.HasExternalReferences)
			{
				return false;
			}

			// Not used by any other template that is not purgeable...
			return info.UsedBy.All(Purgeable);
		}

		#endregion Query
		#region Initialization

		protected void Initialize()
		{
			// Every template is loaded once and indexed, so each later lookup is answered from
			// memory, apart from one database query per template.
			List<BaseTemplate> templates = SvcExecutionContext.Current.DataProvider.All<BaseTemplate>().ToList();
			Dictionary<BaseTemplate, List<BaseTemplate>> dependentsMap = new Dictionary<BaseTemplate, List<BaseTemplate>>(); 
			foreach (var template in templates)
			{
				foreach (var dependency in template.Dependencies)
				{
					List<BaseTemplate> dependents;
					// This inverts the Dependencies lists into a map from each template to the
					// templates that use it.
					if (dependentsMap.TryGetValue(dependency, out dependents))
					{
						dependents.Add(template);
					}
					else
					{
						dependentsMap.Add(dependency, new List<BaseTemplate> {template});
					}
				}
			}

			foreach (BaseTemplate template in templates)
			{
				// Working copy with version 0.0.0...
				var isWorkingCopy = template.Version == new Version(0, 0, 0);

				// The highest released/approved...
				var isLastVersion = (
					template is Interface
					? template.State == StateType.Approved && !templates.Any(t => t is Interface && t.Identifier == template.Identifier && t.State == StateType.Approved && t.Version > template.Version)
					: template.State == StateType.Approved && !templates.Any(t => t is Template && t.Identifier == template.Identifier && t.State == StateType.Approved && t.Version > template.Version)
				);

				// Templates that refer to this template...
				List<BaseTemplate> list;

				// All templates that refers to this templates in their hierarchies...
				var usedBy = dependentsMap.TryGetValue(template, out list) ? list : new List<BaseTemplate>();

				// Templates that have local references to this template, such as Recipe step actions referring selection rules...
				var hasExternalReferences = ResolveHasExternalReferences(template);

				// Add throws if two templates share a key.
				purgeInfo.Add(template.Key, new PurgeInfo { IsWorkingCopy = isWorkingCopy, IsLastVersion = isLastVersion, UsedBy = usedBy, HasExternalReferences = hasExternalReferences });
			}
		}

		/// <summary>
		/// Determines if an entity has any external references... 
		/// </summary>
		private static bool ResolveHasExternalReferences(IEntity template)
		{
			using (var statement = ((Context)SvcExecutionContext.Current.DataProvider).CreateStatement())
			{
				// One matching row is enough to show that an external reference exists.
				statement.Prepare("SELECT TOP 1 %ID FROM JaldeMex_ProcessExpert_Templatization.XReference WHERE Template = ?");

				using (Result result = statement.Execute(template.Key))
				{
					return result.Next();
				}
			}
		}

		#endregion Initialization
		#region Resolution

		private IEnumerable<Reference> GetExpadedHierarchy(IEnumerable<Group> groups)
		{
			/// Expand and filter selections into purgeables...
			List<Reference> references = groups.SelectMany(g => g.Collect<Reference>()).ToList();
			List<BaseTemplate> templates = references.Select(r => r.Target).Distinct().ToList();
			// Lazy: Expand runs again for each reference tested against it below.
			IEnumerable<BaseTemplate> dependencies = templates.SelectMany(Expand);
			// References anywhere under Root are returned, not only those under the chosen groups,
			// so any dependent of a chosen template is included.
			return Root.Instance.Collect<Reference>().Where(r => templates.Contains(r.Target) || dependencies.Contains(r.Target)).ToList();
		} 

		private IEnumerable<BaseTemplate> Expand(BaseTemplate template)
		{
			// Depth first over dependents; a template reached by two paths is yielded twice.
			foreach (var use in this[template].UsedBy)
			{
				yield return use;
				foreach (var next in Expand(use))
				{
					yield return next;
				}
			}
		}

		#endregion Resolution
	}

	[Persistible(Global = true, Check = false)]
	public sealed class XReference : Entity
	{
		[Persistent(Indexed = true)]
		string system;

		/// <summary>
		/// Returns the database name corresponding to the external reference.
		/// </summary>
		[Persistent(Indexed = true)]
		public string System
		{
			get { return system; }
			set
			{
				if (system != value)
				{
					string old = system;
					system = value;
					OnModified(nameof(System), value, old, false);
				}
			}
		}


		[Persistent]
		long entity;

		/// <summary>
		/// Returns the entity ID corresponding to the external reference.
		/// </summary>
		[Persistent]
		public long Entity
		{
			get { return entity; }
			set
			{
				if (entity != value)
				{
					long old = entity;
					entity = value;
					OnModified(nameof(Entity), value, old, false);
				}
			}
		}

		[Persistent(Indexed = true)]
		Reference<Template> template;

		/// <summary>
		/// Returns the template corresponding to the external reference.
		/// </summary>
		[Persistent(Indexed = true)]
		public Template Template
		{
			get
			{
				return template;
			}
			set

			{
				if (template != value)
				{
					Template old = template;
					template = value;
					OnModified(nameof(Template), value, old, false);
				}
			}
		}

		internal XReference(IEntity external, Template template)
		{
			// An external entity is recorded by its database name and key, not by an object
			// reference.
			System = external.Database;
			Entity = external.Key;
			Template = template;
		}

		internal XReference(string database, long key, Template template)
		{
			System = database;
			Entity = key;
			Template = template;
		}
	}

	/// <summary>
	/// Represents an external reference notification.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public class ExternalReferenceMessage : NotificationItemBase
	{
		[DataMember]
		public string System
		{
			get; set;
		}

		[DataMember]
		public bool Used
		{
			get; set;
		}

		[DataMember]
		public long TemplateKey
		{
			get; set;
		}
	}

	/// <summary>
	/// Represents an a library interface included within a <see cref="Template"/>.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	[Persistible(Global = true)]
	public sealed class Include : Block, IIncluded<Template>, IRuleable
	{
		#region Properties

		[Persistent]
		[DataMember(Name = "Target")]
		private Reference<Template> target;

		/// <summary>
		/// Defines the version of the <see cref="Template"/> <see cref="Template"/> included in the <see cref="Template"/>.
		/// </summary>
		[DataMember]
		public Version Version
		{
			// Both version and signature come from the target and throw while the target is unset.
			get { return Target.Version; }
			internal set { Helper.Drain(value); }
		}

		public Guid Signature { get { return Target.Signature; } }

		public Selection Selection
		{
			get
			{
				// Only the first selection found in a compartment counts.
				return Members.OfType<Compartment>().SelectMany(c => c.Members).OfType<Selection>().FirstOrDefault();
			}
		}

		/// <summary>
		/// Returns the <see cref="Template"/> target template.
		/// </summary>
		[Persistent]
		public Template Target
		{
			get { return target; }
			internal set
			{
				if (target != value)
				{
					Template old = target;
					target = value;
					OnModified(nameof(Target), value, old, true);
				}
			}
		}

		[Persistent]
		RuleType always;

		/// <summary>
		/// Defines the <see cref="RuleType"/> with which this <see cref="Template"/> will included in the <see cref="Template"/>.
		/// </summary>
		[Persistent, DataMember]
		public RuleType Always
		{
			get { return always; }

			internal set
			{
				if (always != value)
				{
					RuleType old = always;
					always = value;
					OnModified(nameof(Always), value, old, true);
				}
			}
		}

		[Persistent]
		RuleType dflt;

		/// <summary>
		/// Defines the <see cref="RuleType"/> with which this <see cref="Template"/> will included in the <see cref="Template"/>.
		/// </summary>
		[Persistent][DataMember]
		public RuleType Default
		{
			get { return dflt; }

			internal set
			{
				if (dflt != value)
				{
					RuleType old = dflt;
					dflt = value;
					OnModified(nameof(Default), value, old, true);
				}
			}
		}

		public Template Origin
		{
			get { return Target; }
		}

		#endregion Properties
		#region Construction

		internal Include()
		{
			// Both rules start as optional.
			Always = RuleType.Optional;
			Default = RuleType.Optional;
		}
		#endregion Construction
		#region Resolution

		internal IEnumerable<string> GetAllExposedParameterPath()
		{
			return this.Collect<ExposedParameter>().Select(GetExposedParameterPath).Distinct();
		}

		internal IEnumerable<string> GetAllExposedPathWithIdentifier()
		{
			return this.Collect<ExposedParameter>().Select(GetExposedPathWithIdentifier);
		}

		internal static string GetExposedParameterPath(Member exposed)
		{
			List<string> path = new List<string>();
			for (Complex ancestor = exposed.Complex; ancestor != null; ancestor = ancestor.Complex)
			{
				if (ancestor is ExposedInclude)
				{
					path.Insert(0, ((ExposedInclude)ancestor).Identifier);
				}
			}

			// The owning include opens the path, then each enclosing exposed include from
			// outermost to innermost, joined by a backslash; for example "Inc\\Sub".
			path.Insert(0, exposed.Owner.Identifier); // Include's will be unique due to replication scheme...
			return string.Join("\\", path);
		}

		internal static string GetExposedPathWithIdentifier(Member member)
		{
			return $"{GetExposedParameterPath(member)}\\{member.Identifier}";
		}

		/// <summary>
		/// Invoked by <see cref="Helper"/> to rebinding this instance with the given target.
		/// </summary>
		internal override void Rebind(object target)
		{
			// The argument is ignored and the instance always rebinds to its own target.
			base.Rebind(Target);
		}
		#endregion Resolution
		#region Operation

		/// <summary>
		/// Writes an externalized representation of the instance using the given writer.
		/// </summary>
		public override void Write(IWriter writer)
		{
			/// Honor & Write ...
			base.Write(writer);

			writer.Write(nameof(Always), Always);
			writer.Write(nameof(Default), Default);
			// The target is written as a fragment keyed by its signature, so reading it back finds
			// the template by signature rather than by key.
			writer.WriteFragment(nameof(Target), Value.Format(Target.Signature), Target);
		}

		/// <summary>
		/// Reads an externalized representation of the instance using the given reader.
		/// </summary>
		public override void Read(IReader reader)
		{
			base.Read(reader);
			
			Always = reader.Read<RuleType>(nameof(Always));
			Default = reader.Read<RuleType>(nameof(Default));

			var fragment = reader.ReadFragment<Template>(nameof(Target));
			// The target is looked up by the saved signature and must be set before Rebind.
			Target = fragment.Open("Signature = ?", Guid.Parse(fragment.Signature));

			Rebind(Target);
		}

		#endregion Operation
	}

	/// <summary>
	/// Represents an <see cref="Interface"/> port, included in a <see cref="Template"/>.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	[Persistible(Global = true)]
	public class IncludedPort : BasePort, IIncluded<Port>
	{
		[DataMember(Name = "Target")]
		[Persistent]
		Reference<Port> target;

		public override Cardinality Cardinality
		{
			get
			{
				return Target.Cardinality;
			}

			internal set
			{
				// Cardinality, role and interface come from the target port and cannot be set on
				// the include.
				throw new InvalidOperationException();
			}
		}

		public override RoleType Role
		{
			get
			{
				return Target.Role;
			}

			internal set
			{
				throw new InvalidOperationException();
			}
		}

		public override Interface Interface
		{
			get
			{
				// The target port's owner must be an interface, or this cast throws.
				return (Interface)Target.Owner;
			}
			internal set
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Returns the "disable" pin of the port enabling the default disable binding facility for ports.
		/// </summary>
		public Pin Disable
		{
			get
			{
				return Helper.Collect<Pin>(Members).FirstOrDefault(m => m.Identifier == "$Disable");
			}
		}

		/// <summary>
		/// Returns the <see cref="Port"/> target port.
		/// </summary>
		[Persistent]
		public Port Target
		{
			get { return target; }
			internal set
			{
				if (target != value)
				{
					Port old = target;
					target = value;
					OnModified(nameof(Target), value, old, true);
				}
			}
		}

		public override Port Origin
		{
			get { return Target; }
		}

		#region Construction

		internal IncludedPort()
		{
			// Included ports are required, and they always get the built-in pins below.
			Always = RuleType.Required;
			InitializeDefaultProperties();
		}

		protected virtual void InitializeDefaultProperties()
		{
			/// Inclusions are filtered by selection...
			IsSelectedFiltered = true;

			/// SELF... 
			CreatePin<Property>(string.Empty, DirectionType.Input, CanonicalType.Boolean, "$Disable");         // Port disable flag
			CreatePin<Property>(string.Empty, DirectionType.Output, CanonicalType.Unknown, "$InstanceID");   // Port instance ID
			CreatePin<Property>(string.Empty, DirectionType.Output, CanonicalType.Unknown, "$TemplateID"); // Port template ID 
			CreatePin<Property>(string.Empty, DirectionType.Output, CanonicalType.Unknown, "$InstanceDesc");
			CreatePin<Property>(string.Empty, DirectionType.Output, CanonicalType.Boolean, "$IsConnected");   // Port isConnected
		}

		#endregion Construction

		#region Explosion

		public void Explode()
		{
			foreach (var exposedInclude in Members.OfType<ExposedNested>())
			{
				exposedInclude.Explode();
			}
		}

		#endregion Explosion
		#region Resolution
		/// <summary>
		/// Invoked by <see cref="Helper"/> to rebinding this instance with the given target.
		/// </summary>
		internal override void Rebind(object target)
		{
			base.Rebind(Target);
		}

		#endregion Resolution
		#region Operation

		public override void Write(IWriter writer)
		{
			/// Honor & Write ...
			base.Write(writer);

			// The interface signature and the port role are saved together, because a port is read
			// back as one of the interface's two sides.
			writer.WriteFragment<Interface>(nameof(Target), Fragment<Interface>.Compose(Target.Interface.Signature, Target.Role), Target.Interface);
		}

		public override void Read(IReader reader)
		{
			/// Honor & Read ...
			base.Read(reader);

			var fragment = reader.ReadFragment<Interface>(nameof(Target));
			var @interface = fragment.Open("Signature = ?", Guid.Parse(fragment.Signature));
			// The first role maps to side A and any other role to side B.
			Target = (RoleType)Enum.Parse(typeof(RoleType), fragment.Data) == RoleType.First ? @interface.A : @interface.B;

			Rebind(Target);
		}
		#endregion Operation
	}
}
