/*
 * Represents a domain root as a topology folder with no state of its own. Each override here only
 * calls the TopologyFolder implementation. Flushing, reloading and deleting therefore act on the
 * inherited Alias, Area, Parameters and Children exactly as they do for a plain folder. The
 * update-replace-template handler interface is declared here but no member is added, so inherited
 * members satisfy it.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using JaldeMex.ProcessExpert.IsaXml;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.CachingBase;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using IFolder = JaldeMex.ProcessExpert.Instantiation.IFolder;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Utility;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region DomainRoot
	[DataContract(Name = "DomainRoot", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class DomainRoot : TopologyFolder, ITopologyEntity, IIdentifiable, IFolder, ICachable, IUpdateReplaceTemplateHandler
	{

		#region Instance Variables

		#endregion

		#region Properties

		#endregion

		#region Event Handlers
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <summary>
		/// A DomainRoot is a TopologyFolder, so when the template passed in is a DomainRoot, the
		/// base Reload copies its folder fields.
		/// </summary>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		  }

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		#endregion

		#region Methods

		#endregion

	}
	#endregion


}
