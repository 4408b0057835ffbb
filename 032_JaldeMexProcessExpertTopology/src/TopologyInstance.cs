/*
 * Represents a topology instance that adds a collection of TopologyElement references to the base
 * Instance. Flush and reload run the base logic first and then handle Elements. Reload applies the
 * template's elements to the existing collection. Delete clears the element references before
 * calling the base.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System.ComponentModel;
    using JaldeMex.ProcessExpert.IsaXml;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using IInstance = JaldeMex.ProcessExpert.Instantiation.IInstance;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Utility;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region TopologyInstance
	[DataContract(IsReference = false, Name = "TopologyInstance", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class TopologyInstance : Instance, IIdentifiable
	{

		#region Instance Variables
		private References<TopologyElement> _elements;
		#endregion

		#region Properties
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "Elements")]
		public References<TopologyElement> Elements
		{
			get { return _elements; }
			internal set 
			{
				// Only a different collection instance raises the "Elements" notification.
				if (_elements != value)
				{
					_elements = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Elements"));
				}
			}
		}
		#endregion

		#region Event Handlers
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			// Elements must be assigned, since it is flushed without a check.
			Elements.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			TopologyInstance template = newValue as TopologyInstance;
			if (template != null)
			{
				// Runs only when the new value is a TopologyInstance. Any other object gets only
				// the base reload.
				Elements.ApplyChanges(template._elements);
			}
		}

		public override void OnDelete()
		{
			// Element references are released before the base deletion, not after it.
			Elements.ClearReferences();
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
