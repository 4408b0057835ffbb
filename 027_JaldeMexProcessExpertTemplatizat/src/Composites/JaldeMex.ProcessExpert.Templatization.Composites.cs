/*
 * Declares Topological, an abstract serializable template below Composite. Its lifecycle overrides
 * pass each call straight to the base class, so its flushing, reloading, deletion and relationship
 * handling are exactly those of Composite and Template.
 */
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Repository.Checksums;
using JaldeMex.ProcessExpert.Repository.Queries;
using JaldeMex.ProcessExpert.Repository.Utilities;
using System.ServiceModel;

namespace JaldeMex.ProcessExpert.Templatization.Composites
{
	#region Types

	#endregion

	#region Fields

	#endregion

	#region Constructors

	#endregion

	#region Properties

	#endregion

	#region Methods

	#endregion

	/// <summary>
    /// Base interface for all object templates of type Topological.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Composites", Name = "Topological")]
	public abstract class Topological : Composite, IIdentifiable
	{
		#region Types

		#endregion

		#region Fields

		#endregion

		#region Constructors

		/// <exclude/>
		protected Topological()
		{

		}

		#endregion

		#region Properties

		#endregion

		#region Methods

		/// <exclude/>
		public override void FlushEventsQueue()
		{
			// Through Composite, Template flushes its own queue first and then the queues of its
			// Attributes and Categories references.
			base.FlushEventsQueue();
		}

		/// <exclude/>
		public override void Reload(object newValue)
		{

			// Reloading reaches Template, which copies Type and Subtype and applies attribute and
			// category changes when newValue is a Template.
			base.Reload(newValue);
		}

		/// <exclude/>
		public override void OnDelete()
		{
			// Template clears its Attributes and Categories references before the base deletion
			// runs.
			base.OnDelete();
		}

		/// <exclude/>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// Topological defines no relationship names of its own, so every name is resolved
			// further up the chain.
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}
}
