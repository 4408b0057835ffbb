namespace JaldeMex.ProcessExpert.Project
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.Data.Attribute;

	/// <summary>
	/// Assigned Instance entity to hold Instances to facet mapping.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
	[Persistible]
	public class AssignedInstances : Entity
	{
		/// <summary>
		/// Instance key.
		/// </summary>
		[Persistent]
		private long instanceKey;

		/// <summary>
		/// Facet keys.
		/// </summary>
		[Persistent]
		private IList<long> facetKeys;

		/// <summary>
		/// Gets or sets the instance key.
		/// </summary>
		[DataMember]
		[Persistent]
		public long InstanceKey
		{
			get
			{
				return this.instanceKey;
			}

			internal set
			{
				// Only a real change raises OnModified, so assigning the same key does not mark
				// the entity as modified.
				if (this.instanceKey != value)
				{
					long oldValue = this.instanceKey;
					this.instanceKey = value;
					this.OnModified("InstanceKey", value, oldValue, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the facet key.
		/// </summary>
		[DataMember]
		[Persistent]
		public IList<long> FacetKeys
		{
			get
			{
				return this.facetKeys;
			}

			internal set
			{
				// This compares list references, not contents, so changing items in the existing
				// list raises no modification here.
				if (this.facetKeys != value)
				{
					IList<long> oldValue = this.facetKeys;
					this.facetKeys = value;
					this.OnModified("FacetKeys", value, oldValue, true);
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AssignedInstances"/> class.
		/// </summary>
		/// <param name="inst">Instance Key.</param>
		public AssignedInstances(long inst)
		{
			this.InstanceKey = inst;

			// Cardinality: Multiple
			this.FacetKeys = new List<long>();
		}
	}
}
