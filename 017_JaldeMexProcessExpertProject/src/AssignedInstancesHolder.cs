namespace JaldeMex.ProcessExpert.Project
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.Data.Attribute;

	/// <summary>
	/// Assigned instances holder to hold all assignedinstance items.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
	[Persistible]
	public class AssignedInstancesHolder : Entity
	{
		/// <summary>
		/// Assigned instances references.
		/// </summary>
		[Persistent]
		[DataMember(Name = "AssignedInstances")]
		private References<AssignedInstances> assignedInstances;

		/// <summary>
		/// Gets or sets the assigned instances.
		/// </summary>
		[Persistent]
		public IList<AssignedInstances> AssignedInstances
		{
			get
			{
				return this.assignedInstances;
			}

			internal set
			{
				if (this.assignedInstances != value)
				{
					IList<AssignedInstances> oldValue = this.assignedInstances;
					// The given list is wrapped in a new References owned by this holder, so the
					// getter returns the wrapper, not the list passed in.
					this.assignedInstances = new References<AssignedInstances>(value, this, "AssignedInstances", false);
					this.OnModified("AssignedInstances", value, oldValue, true);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AssignedInstancesHolder"/> class.
		/// </summary>
		public AssignedInstancesHolder()
		{
			this.AssignedInstances = new List<AssignedInstances>();
		}

		/// <summary>
		/// Evicts this instance.
		/// </summary>
		public override void Evict()
		{
			// Each child is evicted before the collection is cleared; clearing first would leave
			// the children unreached.
			foreach (AssignedInstances item in this.AssignedInstances)
			{
				item.Evict();
			}

			this.AssignedInstances.Clear();

			base.Evict();
		}
	}
}
