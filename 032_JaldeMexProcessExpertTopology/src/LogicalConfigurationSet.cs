/*
 * Models a set of logical configuration elements tied to one target Equipment. The target is held
 * as a keyed reference and the elements as a reference collection. Reload takes a template of the
 * same type, repoints the target by key and applies the template's elements to the existing
 * collection. OnDelete releases the element references before the base deletion runs. Relationship
 * updates by name are matched without regard to case; any other name goes to the base class.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System;
    using System.ComponentModel;
    using JaldeMex.ProcessExpert.IsaXml;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.CachingBase;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Utility;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region LogicalConfigurationSet
	[DataContract(IsReference = true, Name = "LogicalConfigurationSet", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class LogicalConfigurationSet : BaseEntity, ITopologyEntity, ICachable, IIdentifiable
	{

		#region Instance Variables
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "Target")]
		private Reference<Equipment> _target;
		#endregion

		#region Properties
		public Equipment Target
		{
			// Returns null while no reference object exists; otherwise it returns whatever the
			// reference resolves to.
			get { return (_target != null) ? _target.Value : default(Equipment); }
		}
		private References<LogicalConfigurationElement> _elements;
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "Elements")]
		public References<LogicalConfigurationElement> Elements
		{
			get { return _elements; }
			internal set 
			{
				// The setter compares references, so assigning the same collection instance raises
				// no "Elements" notification.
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
			// Called after the base flush and with no null check, so Elements must already be set
			// before any flush.
			Elements.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			LogicalConfigurationSet template = newValue as LogicalConfigurationSet;
			if (template != null)
			{
				// The target is repointed through UpdateOneToOneRelationship, so a notification
				// fires only when the reference reports a real change. The template's _target must
				// not be null here.
				UpdateOneToOneRelationship("Target", template._target.Key);
				// The existing collection instance is kept and changes are applied to it, so a
				// reload never goes through the Elements setter or raises its notification.
				Elements.ApplyChanges(template._elements);
			}
		}

		public override void OnDelete()
		{
			// The element references are cleared first, while this entity is still intact, and
			// only then does the base deletion run.
			Elements.ClearReferences();
			base.OnDelete();
		  }

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// The match ignores case. For example, "target" selects this branch, and the
			// notification then carries "target" as passed rather than "Target".
			if (String.Compare(relationship, "Target", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_target.Update(relatedObjectId))
				{
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
			}
			else
				base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		#endregion

		#region Methods

		#endregion

	}
	#endregion


}
