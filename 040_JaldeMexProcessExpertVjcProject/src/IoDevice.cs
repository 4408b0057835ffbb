/*
 * Models an IO device record with scalar settings (address, startup mode, priority, memory flag)
 * and three single-valued links: its IoServer parent, its CommunicationPort and its TagContainer.
 * The links are stored as Reference fields that are serialized directly, while the public
 * properties expose only the resolved Value. Every link change goes through
 * UpdateOneToOneRelationship, which raises PropertyChanged under the relationship name when the
 * Reference reports a change. Reload copies the scalars and relationship keys from another
 * IoDevice. The Cicode and disk device classes delegate their lifecycle overrides here.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Contracts;
using JaldeMex.ProcessExpert.Core.ChangePropagation;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.PropertyContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Vjc.Project {
 /// <summary><para>Represents the IO device.</para></summary>
[DataContract(Name="IoDevice", Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
public partial class IoDevice : VjcRecord, IIdentifiable , ICommunicationMappingClient, ICachable {
	 
	 
	private string _address;
	 
	 
	private Mode _startupmode;
	 
	 
	private string _priority;
	 
	 
	private bool _memory;
	 
	 
	/// <summary>
	/// The links are serialized as Reference fields, not through the read-only properties. This way
	/// the stored key survives a round trip even though the public side only exposes the resolved
	/// object.
	/// </summary>
	[DataMember(Name="Parent")]
	private Reference<IoServer> _parent;
	 
	 
	[DataMember(Name="CommunicationPort")]
	private Reference<CommunicationPort> _communicationport;
	 
	 
	[DataMember(Name="TagContainer")]
	private Reference<TagContainer> _tagcontainer;
	
	 
	/// <summary><para>Indicates that the IO device is defined by a string, being a read address in case of Input IO device.</para></summary>
	[DataMember(Name="Address")]
	public string Address {
		get { return _address; }
		internal set {
				// Only a changed value raises PropertyChanged, so a Reload with identical data
				// causes no event for this property.
				if (_address != value) {
					_address = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Address"));
				}
		}
	}

	/// <summary><para>Reflects the processing mode of the object at project startup time with respect to the simulation system.</para></summary>
	[DataMember(Name="StartupMode")]
	public Mode StartupMode {
		get { return _startupmode; }
		internal set {
				if (_startupmode != value) {
					_startupmode = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StartupMode"));
				}
		}
	}

	/// <summary><para>Priority order of the I/O device.</para></summary>
	[DataMember(Name="Priority")]
	public string Priority {
		get { return _priority; }
		internal set {
				if (_priority != value) {
					_priority = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Priority"));
				}
		}
	}

	/// <summary><para>Indicates whether the I/O device is of memory type.</para></summary>
	[DataMember(Name="Memory")]
	public bool Memory {
		get { return _memory; }
		internal set {
				if (_memory != value) {
					_memory = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Memory"));
				}
		}
	}

	/// <summary><para>Parent of the object.</para></summary>
	public IoServer Parent {
		get {
				// A missing Reference field yields null. Otherwise the Reference decides what
				// Value resolves to.
				return (_parent == null) ? null : _parent.Value;
		}
	}

	/// <summary><para>Port of communication the IO device is using.</para></summary>
	public CommunicationPort CommunicationPort {
		get {
				return (_communicationport == null) ? null : _communicationport.Value;
		}
	}

	/// <summary><para>Container of the tags.</para></summary>
	public TagContainer TagContainer {
		get {
				return (_tagcontainer == null) ? null : _tagcontainer.Value;
		}
	}


	public override void FlushEventsQueue() {
		base.FlushEventsQueue();
		 
	}

	public override void Reload( object newValue ) {
		base.Reload(newValue);
		// If newValue is not an IoDevice, only the base reload takes effect.
		IoDevice value = newValue as IoDevice;
		if (value != null) {
			// Reads the other copy's private Reference fields directly, so its _parent,
			// _communicationport and _tagcontainer must all be non-null for the reload to
			// complete. The keys go through the same dispatch that outside callers use, so a
			// changed link raises PropertyChanged named after the relationship.
			UpdateOneToOneRelationship("Parent", value._parent.Key);
			Address = value.Address;
			StartupMode = value.StartupMode;
			Priority = value.Priority;
			Memory = value.Memory;
			UpdateOneToOneRelationship("CommunicationPort", value._communicationport.Key);
			UpdateOneToOneRelationship("TagContainer", value._tagcontainer.Key);
			 
		}
	}

	public override void OnDelete() {
		 
		base.OnDelete();
	}

	public override void UpdateOneToOneRelationship( string relationship, long relatedObjectId ) {
				// Names are matched with an ordinal, case-insensitive comparison, so "parent" and
				// "PARENT" both select the Parent link. Each match returns early, and a name that
				// matches none of the three falls through to the base class.
				if (string.Compare(relationship, "Parent", StringComparison.OrdinalIgnoreCase) == 0) {
					// The event fires only when Update reports a change. It carries the caller's
					// spelling of the name, so a call with "parent" raises
					// PropertyChanged("parent"), not "Parent".
					if (_parent.Update(relatedObjectId)) {
						OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
					}
					return;
				}
				if (string.Compare(relationship, "CommunicationPort", StringComparison.OrdinalIgnoreCase) == 0) {
					if (_communicationport.Update(relatedObjectId)) {
						OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
					}
					return;
				}
				if (string.Compare(relationship, "TagContainer", StringComparison.OrdinalIgnoreCase) == 0) {
					if (_tagcontainer.Update(relatedObjectId)) {
						OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
					}
					return;
				}
			// Any name this class does not handle is resolved by the base implementation.
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
	}
}}
