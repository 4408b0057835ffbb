using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Security;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.ServiceContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.Logging;
using JaldeMex.ProcessExpert.Core.Enums;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Instantiation;
namespace JaldeMex.ProcessExpert.Application
{
	/// <summary>
	/// What is facet for instance.
	/// </summary>
	[DataContract(Name="InstanceFacet", Namespace="JaldeMex.ProcessExpert.Application")]
	public class InstanceFacet : InstanceMember
	{
		/// <summary>
		/// Gets and sets the isenabled.
		/// </summary>
		[DataMember(Name="IsEnabled", EmitDefaultValue=true)]
		public bool IsEnabled
		{
			get
			{
				return this._isenabled;
			}
			internal set
			{
				if ((this._isenabled != value))
				{
					this._isenabled = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsEnabled"));
				}
			}
		}
		bool _isenabled = default(bool);
		
		/// <summary>
		/// Gets and sets the instanceidentifier.
		/// </summary>
		[DataMember(Name="InstanceIdentifier", EmitDefaultValue=true)]
		public string InstanceIdentifier
		{
			get
			{
				return this._instanceidentifier;
			}
			internal set
			{
				// String inequality compares values, so assigning an equal string in a new
				// instance raises no event.
				if ((this._instanceidentifier != value))
				{
					this._instanceidentifier = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("InstanceIdentifier"));
				}
			}
		}
		string _instanceidentifier = default(string);
		
		/// <summary>
		/// Gets the template.
		/// </summary>
		public Templatization.Facet Template
		{
			get
			{
				// Returns null when the reference field itself is null. Otherwise the result
				// depends on the reference's Value.
				return this._template == null ? null : this._template.Value;
			}
		}

		/// <summary>
		/// Gets and sets the templatek: eagerbackingproperty.
		/// </summary>
		[DataMember(Name="Templatek__EagerBackingProperty", EmitDefaultValue=true)]
		public Templatization.Facet Templatek__EagerBackingProperty
		{
			get
			{
				return this._templatek__eagerbackingproperty;
			}
			internal set
			{
				// The eager backing value is stored without notification, separately from the
				// _template reference. Reload keeps the two in step.
				this._templatek__eagerbackingproperty = value;
			}
		}
		Templatization.Facet _templatek__eagerbackingproperty = default(Templatization.Facet);
		
		/// <summary>
		/// Gets and sets the templateidentifier.
		/// </summary>
		[DataMember(Name="TemplateIdentifier", EmitDefaultValue=true)]
		public string TemplateIdentifier
		{
			get
			{
				return this._templateidentifier;
			}
			internal set
			{
				if ((this._templateidentifier != value))
				{
					this._templateidentifier = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TemplateIdentifier"));
				}
			}
		}
		string _templateidentifier = default(string);
		
		/// <summary>
		/// Gets and sets the participantbasetype.
		/// </summary>
		[DataMember(Name="ParticipantBaseType", EmitDefaultValue=true)]
		public string ParticipantBaseType
		{
			get
			{
				return this._participantbasetype;
			}
			internal set
			{
				if ((this._participantbasetype != value))
				{
					this._participantbasetype = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ParticipantBaseType"));
				}
			}
		}
		string _participantbasetype = default(string);
		
		/// <summary>
		/// Gets the usagecount.
		/// </summary>
		public InstanceUsageCount UsageCount
		{
			get
			{
				// Returns null when the reference field itself is null.
				return this._usagecount == null ? null : this._usagecount.Value;
			}
		}

		/// <summary>
		/// Gets and sets the usagecountk: eagerbackingproperty.
		/// </summary>
		[DataMember(Name="UsageCountk__EagerBackingProperty", EmitDefaultValue=true)]
		public InstanceUsageCount UsageCountk__EagerBackingProperty
		{
			get
			{
				return this._usagecountk__eagerbackingproperty;
			}
			internal set
			{
				this._usagecountk__eagerbackingproperty = value;
			}
		}
		InstanceUsageCount _usagecountk__eagerbackingproperty = default(InstanceUsageCount);

		/// <summary>
		/// Flushes any service events currently in the queue.
		/// </summary>
		/// <remarks>
		/// Flushes any service events currently in the queue.
		/// </remarks>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <summary>
		/// Reloads with newValues.
		/// </summary>
		/// <param name="newValue">The new value to update with.</param>
		/// <remarks>
		/// Reloads with newValues.
		/// </remarks>
		public override void Reload(object newValue)
		{
			// A relationship whose reference is null on newValue or on this object is skipped,
			// since reading .Key or calling Update on a null reference throws.
			base.Reload(newValue);
			InstanceFacet newinstancefacet = newValue as InstanceFacet;
			if (newinstancefacet != null)
			{
				this.IsEnabled = newinstancefacet.IsEnabled;
				this.InstanceIdentifier = newinstancefacet.InstanceIdentifier;
				// Only the key is copied. The relationship override raises
				// PropertyChanged("Template") only if Update reports that the key changed.
				if (newinstancefacet._template != null && this._template != null)
				{
					this.UpdateOneToOneRelationship("Template", newinstancefacet._template.Key);
				}
				this.TemplateIdentifier = newinstancefacet.TemplateIdentifier;
				this.ParticipantBaseType = newinstancefacet.ParticipantBaseType;
				if (newinstancefacet._usagecount != null && this._usagecount != null)
				{
					this.UpdateOneToOneRelationship("UsageCount", newinstancefacet._usagecount.Key);
				}

				// The eager values are copied after the keys, so the cached objects match the keys
				// that were just set.
				this.Templatek__EagerBackingProperty = newinstancefacet.Templatek__EagerBackingProperty;

				this.UsageCountk__EagerBackingProperty = newinstancefacet.UsageCountk__EagerBackingProperty;
			}
		}

		/// <summary>
		/// Call only by a service.
		/// </summary>
		/// <remarks>
		/// Call only by a service.
		/// </remarks>
		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <summary>
		/// Updates the one-to-one relationship named 'relationship' with the related object.
		/// </summary>
		/// <param name="relationship">Name of the relationship to update.</param>
		/// <param name="relatedObjectId">Key of the related object with which to create a relationship.</param>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// The match is case-insensitive, so "template" and "TEMPLATE" also select this
			// reference.
			if (String.Compare(relationship, "Template", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (this._template.Update(relatedObjectId))
				{
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
				// This returns without calling the base, so the base never sees "Template".
				return;
			}
			if (String.Compare(relationship, "UsageCount", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (this._usagecount.Update(relatedObjectId))
				{
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
				// "UsageCount" is handled here and never reaches the base either.
				return;
			}
			// Any other relationship name is passed through to the base class.
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		/// <summary>
		/// Reference to the template facet.
		/// </summary>
		[DataMember(Name="Template", EmitDefaultValue=true)]
		private JaldeMex.ProcessExpert.Data.Reference<JaldeMex.ProcessExpert.Templatization.Facet> _template;

		/// <summary>
		/// Reference to the usage count.
		/// </summary>
		[DataMember(Name="UsageCount", EmitDefaultValue=true)]
		private JaldeMex.ProcessExpert.Data.Reference<JaldeMex.ProcessExpert.Instantiation.InstanceUsageCount> _usagecount;
	}
}
