namespace JaldeMex.ProcessExpert.Project
{
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.Data.Attribute;
	using JaldeMex.ProcessExpert.Solver;

	/// <summary>
	/// This class contains abstraction of the object at System Architect.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
	public abstract partial class AssignmentMember : ProjectItem
	{
		[Persistent]
		private bool innerIsParentEnabled;

		[Persistent]
		private string parentPath;

		/// <summary>
		/// Initializes a new instance of the <see cref="AssignmentMember"/> class.
		/// </summary>
		/// <param name="item">
		/// The item.
		/// </param>
		protected AssignmentMember(SolverItem item)
		{
			this.Identifier = item.Identifier;
			this.Description = item.Description;
			this.ParentPath = item.ParentPath;
		}

		/// <summary>
		/// Gets the full path.
		/// </summary>
		public override string FullPath
		{
			get
			{
				// The full path is always derived from the parent path and the identifier and is
				// never stored.
				return Utils.BuildIncludePath(new[] { this.ParentPath, this.Identifier });
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether IsParentEnabled.
		/// </summary>
		[DataMember]
		[Persistent]
		public bool IsParentEnabled
		{
			get
			{
				return this.innerIsParentEnabled;
			}

			set
			{
				// Like the other setters, OnModified runs only when the value really changes.
				if (this.innerIsParentEnabled != value)
				{
					bool oldValue = this.innerIsParentEnabled;
					this.innerIsParentEnabled = value;
					this.OnModified("IsParentEnabled", value, oldValue, true);
				}
			}
		}

		/// <summary>
		/// Gets the parent path.
		/// </summary>
		[DataMember]
		[Persistent]
		public string ParentPath
		{
			get
			{
				return this.parentPath;
			}

			protected set
			{
				if (this.parentPath != value)
				{
					string oldValue = this.parentPath;
					this.parentPath = value;
					this.OnModified("ParentPath", value, oldValue, true);
				}
			}
		}

		/// <summary>
		/// This method performs the update operation of an instance.
		/// </summary>
		/// <param name="item">
		/// The item.
		/// </param>
		public virtual void Update(SolverItem item)
		{
			this.Identifier = item.Identifier;
			this.Description = item.Description;
			this.ParentPath = item.ParentPath;
		}
	}
}
