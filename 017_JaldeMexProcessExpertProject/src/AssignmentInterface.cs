namespace JaldeMex.ProcessExpert.Project
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.Core.Enums;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.Data.Attribute;
	using JaldeMex.ProcessExpert.Solver;

	/// <summary>
	/// This class contains information about an assignment interface.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
	[Persistible]
	public class AssignmentInterface : AssignmentMember
	{
		/// <summary>
		/// The alias.
		/// </summary>
		[Persistent]
		private string alias;
		
		/// <summary>
		/// The is enabled.
		/// </summary>
		[Persistent]
		private bool isAssignmentInterfaceEnabled;
		
		/// <summary>
		/// The role.
		/// </summary>
		[Persistent]
		private RoleType role;
		
		/// <summary>
		/// The role identifier.
		/// </summary>
		[Persistent]
		private string roleIdentifier;
		
		/// <summary>
		/// The template identifier.
		/// </summary>
		[Persistent]
		private string templateIdentifier;
		
		/// <summary>
		/// The template version.
		/// </summary>
		[Persistent]
		private string templateVersion;
		
		/// <summary>
		/// The type.
		/// </summary>
		[Persistent]
		private InterfaceType type;

		/// <summary>
		/// Initializes a new instance of the <see cref="AssignmentInterface"/> class.
		/// </summary>
		/// <param name="interface">
		/// The interface.
		/// </param>
		public AssignmentInterface(Role @interface)
				: base(@interface) 
		{
			// All values are copied from the role at construction; the base constructor has
			// already set identifier, description and parent path.
			this.TemplateIdentifier = @interface.TemplateIdentifier;
			this.TemplateVersion = @interface.TemplateVersion;
			this.Type = @interface.Type;
			this.RoleIdentifier = @interface.RoleIdentifier;
			this.Role = @interface.RoleType;
			this.Alias = @interface.Alias;
			this.IsEnabled = @interface.IsEnabled;
		}

		/// <summary>
		/// Gets the alias.
		/// </summary>
		[DataMember]
		[Persistent]
		public string Alias 
		{
			get
			{
				return this.alias;
			} 
			
			private set
			{
				if (this.alias != value)
				{
					string oldValue = this.alias;
					this.alias = value;
					this.OnModified("Alias", value, oldValue, true);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether IsEnabled.
		/// </summary>
		[DataMember]
		[Persistent]
		public bool IsEnabled 
		{
			get
			{
				return this.isAssignmentInterfaceEnabled; 
			}
			
			internal set
			{
				if (this.isAssignmentInterfaceEnabled != value)
				{
					bool oldValue = this.isAssignmentInterfaceEnabled;
					this.isAssignmentInterfaceEnabled = value;
					this.OnModified("IsEnabled", value, oldValue, true);
				}
			}
		}
		
		/// <summary>
		/// Gets the role.
		/// </summary>
		[DataMember]
		[Persistent]
		public RoleType Role 
		{
			get
			{
				return this.role;
			} 
		
			private set
			{
				if (this.role != value)
				{
					RoleType oldValue = this.role;
					this.role = value;
					this.OnModified("Role", value, oldValue, true);
				}
			}
		}
		
		/// <summary>
		/// Gets the role identifier.
		/// </summary>
		[DataMember]
		[Persistent]
		public string RoleIdentifier 
		{
			get
			{
				return this.roleIdentifier; 
			}

			private set
			{
				if (this.roleIdentifier != value)
				{
					string oldValue = this.roleIdentifier;
					this.roleIdentifier = value;
					this.OnModified("RoleIdentifier", value, oldValue, true);
				}
			}
		}

		/// <summary>
		/// Gets the template identifier.
		/// </summary>
		[DataMember]
		[Persistent]
		public string TemplateIdentifier 
		{
			get
			{
				return this.templateIdentifier; 
			}

			private set
			{
				if (this.templateIdentifier != value)
				{
					string oldValue = this.templateIdentifier;
					this.templateIdentifier = value;
					this.OnModified("TemplateIdentifier", value, oldValue, true);
				}
			}
		}

		/// <summary>
		/// Gets the template version.
		/// </summary>
		[DataMember]
		[Persistent]
		public string TemplateVersion 
		{
			get
			{
				return this.templateVersion; 
			} 

			private set
			{
				if (this.templateVersion != value)
				{
					string oldValue = this.templateVersion;
					this.templateVersion = value;
					this.OnModified("TemplateVersion", value, oldValue, true);
				}
			}
		}

		/// <summary>
		/// Gets the type.
		/// </summary>
		[DataMember]
		[Persistent]
		[EagerLoad]
		[SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Scope = "member", Justification = "OK to suppress since the name is used in different Dll")]
		public InterfaceType Type 
		{
			get
			{
				return this.type; 
			}
			
			private set
			{
				if (this.type != value)
				{
					InterfaceType oldValue = this.type;
					this.type = value;
					this.OnModified("Type", value, oldValue, true);
				}
			}
		}

		/// <summary>
		/// This method performs the clone operation of Importable interface and it returns a new instance.
		/// </summary>
		/// <returns>
		/// clone of this instance.
		/// </returns>
		public override object Clone()
		{
			// The copy is shallow: it shares references with this instance and does not call the
			// constructor again.
			return base.MemberwiseClone();
		}

		/// <summary>
		/// This method performs the update operation of Importable interface on an instance.
		/// </summary>
		/// <param name="item">
		/// The item.
		/// </param>
		public override void Update(SolverItem item)
		{
			// The base sets identifier, description and parent path first; the interface-specific
			// fields follow only when the item is a Role.
			base.Update(item);

			var @interface = item as Role;
			if (@interface != null)
			{
				// Alias, role, role identifier, template identifier and type are not refreshed
				// here; they keep the values from construction.
				this.TemplateVersion = @interface.TemplateVersion;
				this.IsEnabled = @interface.IsEnabled;
				// Reads the parent's enabled flag, so the Role passed in must have a parent.
				this.IsParentEnabled = @interface.Parent.IsEnabled;
			}
		}

		/// <summary>
		/// Gets or sets the Type__EagerBackingProperty.
		/// </summary>
		[DataMember]
		private InterfaceType Typek__EagerBackingProperty
		{
			// Exposes the type to serialization under a second member name; assigning it does
			// nothing, so deserialization cannot change the type this way.
			get
			{
				return this.type;
			}

			set
			{
			}
		}
	}
}
