/*
 * Represents a topology folder node that carries an alias, an area, a collection of folder
 * parameters and a collection of child nodes. Alias and Area are plain values copied during
 * Reload. Parameters and Children are reference collections that are flushed after the base class,
 * updated in place on reload and cleared before the base deletion. DomainRoot derives from this
 * type and adds nothing, so these rules also cover it.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System.ComponentModel;
    using JaldeMex.ProcessExpert.IsaXml;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.CachingBase;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using IFolder = JaldeMex.ProcessExpert.Instantiation.IFolder;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Utility;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region TopologyFolder
	[DataContract(Name = "TopologyFolder", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class TopologyFolder : NodeEntity, ITopologyEntity, IIdentifiable, IFolder, ICachable
	{

		#region Instance Variables
		private string _alias;
		private string _area;
		private References<FolderParameter> _parameters;
		/// <summary>
		/// Children are typed as NodeEntity, the same base type this folder derives from, so
		/// folders can nest.
		/// </summary>
		private References<NodeEntity> _children;
		#endregion

		#region Properties
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "Alias")]
		public string Alias
		{ 
			get { return _alias; }
			internal set 
			{
				// String inequality compares by value, so assigning an equal string raises no
				// "Alias" notification.
				if (_alias != value)
				{
					_alias = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Alias"));
				}
			}
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "Area")]
		public string Area
		{ 
			get { return _area; }
			internal set 
			{
				if (_area != value)
				{
					_area = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Area"));
				}
			}
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "Parameters")]
		public virtual References<FolderParameter> Parameters
		{
			get { return _parameters; }
			internal set 
			{
				if (_parameters != value)
				{
					_parameters = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Parameters"));
				}
			}
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "Children")]
		public References<NodeEntity> Children
		{
			get { return _children; }
			internal set 
			{
				if (_children != value)
				{
					_children = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Children"));
				}
			}
		}
		#endregion

		#region Event Handlers
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			// Both collections are flushed after the base with no null check, so each must be
			// assigned beforehand.
			Parameters.FlushEventsQueue();
			Children.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			TopologyFolder template = newValue as TopologyFolder;
			if (template != null)
			{
				Alias = template.Alias;
				Area = template.Area;
				// The template's parameters are read through the virtual property, while its
				// children come from the field, which the Children getter also returns.
				Parameters.ApplyChanges(template.Parameters);
				// Changes are applied to the existing collections, so neither setter nor its
				// notification runs during a reload.
				Children.ApplyChanges(template._children);
			}
		}

		public override void OnDelete()
		{
			// Parameters are cleared, then children, and only after that is the base deletion
			// called.
			Parameters.ClearReferences();
			Children.ClearReferences();
			base.OnDelete();
		  }

		/// <summary>
		/// A folder has no one-to-one links of its own, so the name goes straight to NodeEntity.
		/// </summary>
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
