/*
 * Extends InstanceMember with five flags and a keyed reference to a BaseTemplate. The flags raise
 * PropertyChanged only when their value changes. The template reference raises an event, named by
 * the caller, only through UpdateOneToOneRelationship. Reload first lets InstanceMember and
 * BaseEntity copy their parts, then copies the flags and re-points the template by key.
 * Relationship names other than Template fall through to InstanceMember, which handles Instance,
 * so one call can address either reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public class InstanceStruct : InstanceMember
	{
		private bool _isEnabled;
		private bool _hasExposedParameter;
		private bool _hasExposedInterface;
		private bool _selectionParameterValue;
		private bool _isOptional;

		/// <summary>
		/// Serialized under the name Template and typed as BaseTemplate; it is a separate field
		/// from Instance's own template reference.
		/// </summary>
		[DataMember(Name = "Template")]
		private Reference<BaseTemplate> _template;

		[DataMember]
		public bool IsEnabled
		{
			get
			{
				return _isEnabled;
			}
			internal set
			{
				if (_isEnabled != value)
				{
					_isEnabled = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsEnabled"));
				}
			}
		}

		[DataMember]
		public bool HasExposedParameter
		{
			get
			{
				return _hasExposedParameter;
			}
			internal set
			{
				if (_hasExposedParameter != value)
				{
					_hasExposedParameter = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("HasExposedParameter"));
				}
			}
		}

		[DataMember]
		public bool HasExposedInterface
		{
			get
			{
				return _hasExposedInterface;
			}
			internal set
			{
				if (_hasExposedInterface != value)
				{
					_hasExposedInterface = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("HasExposedInterface"));
				}
			}
		}

		[DataMember]
		public bool SelectionParameterValue
		{
			get
			{
				return _selectionParameterValue;
			}
			internal set
			{
				if (_selectionParameterValue != value)
				{
					_selectionParameterValue = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("SelectionParameterValue"));
				}
			}
		}

		[DataMember]
		public bool IsOptional
		{
			get
			{
				return _isOptional;
			}
			internal set
			{
				if (_isOptional != value)
				{
					_isOptional = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsOptional"));
				}
			}
		}

		public BaseTemplate Template
		{
			get
			{
				// Returns null when no template reference exists; otherwise it returns the
				// reference's Value.
				return _template != null ? _template.Value : null;
			}
		}

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			// Call the base Reload
			base.Reload(newValue);

			// Set the properties for this instance
			var instanceStruct = newValue as InstanceStruct;
			// Only an InstanceStruct source updates these; any other member type reloads just the
			// inherited fields.
			if (instanceStruct != null)
			{
				this.IsEnabled = instanceStruct.IsEnabled;
				this.HasExposedParameter = instanceStruct.HasExposedParameter;
				this.HasExposedInterface = instanceStruct.HasExposedInterface;
				this.SelectionParameterValue = instanceStruct.SelectionParameterValue;
				this.IsOptional = instanceStruct.IsOptional;
				// The source's key is read without a check, so the source is expected to carry a
				// template reference. The event fires only if Update returns true.
				this.UpdateOneToOneRelationship("Template", instanceStruct._template.Key);
			}
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// "TEMPLATE" matches here; "Instance" falls to the InstanceMember override, and any
			// other name continues up to Entity.
			if (string.Compare(relationship, "Template", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if(this._template.Update(relatedObjectId))
				{
					this.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
			}
			else
			{
				base.UpdateOneToOneRelationship(relationship, relatedObjectId);
			}
		}
	}//class InstanceStruct
} // namespace JaldeMex.ProcessExpert.Instantiation
