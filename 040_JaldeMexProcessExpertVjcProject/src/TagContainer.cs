using System;
using System.Collections.Generic;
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

namespace JaldeMex.ProcessExpert.Vjc.Project {
 /// <summary><para>Represents the TagContainer of the Vjc Project.</para></summary>
[DataContract(Name="TagContainer", Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
public partial class TagContainer : VjcRecordContainer, IIdentifiable , IProgressable {
	 
	 
	private int _scantime;
	 
	 
	private int _number;
	 
	 
	private string _protocol;
	 
	 
	private string _ofsextension;
	 
	 
	/// <summary>
	/// Stored as a string so that a blank value, meaning no optimization, can be represented
	/// alongside the numbers 1 to 100.
	/// </summary>
	private string _optimizemodbusvalue;
	
	/// <summary>
	/// Reload changes this list in place instead of replacing it, so the property's change event
	/// does not fire on reload.
	/// </summary>
	private List<string> _deviceaddressplccollection;
	
	 
	/// <summary>
	/// The reference field is serialized, while the public property is read-only. Changes go
	/// through UpdateOneToOneRelationship.
	/// </summary>
	[DataMember(Name="AssociatedControlProject")]
	private Reference<JaldeMex.ProcessExpert.Project.Project> _associatedcontrolproject;
	 
	 
	/// <summary>
	/// Devices that use this container. It is flushed, merged and cleared together with the
	/// container.
	/// </summary>
	private References<IoDevice> _iodevices;
	
	 
	/// <summary><para>Scan time</para></summary>
	[DataMember(Name="ScanTime")]
	public int ScanTime {
		get { return _scantime; }
		internal set {
				if (_scantime != value) {
					_scantime = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ScanTime"));
				}
		}
	}

	/// <summary><para>Drop number</para></summary>
	[DataMember(Name="Number")]
	public int Number {
		get { return _number; }
		internal set {
				if (_number != value) {
					_number = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Number"));
				}
		}
	}

	/// <summary><para>Protocol type used in the PLC application, I.E. TIWAY or MODBUS</para></summary>
	[DataMember(Name="Protocol")]
	public string Protocol {
		get { return _protocol; }
		internal set {
				if (_protocol != value) {
					_protocol = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Protocol"));
				}
		}
	}

	/// <summary><para>The project extension to be used with this container.</para></summary>
	[DataMember(Name="OfsExtension")]
	public string OfsExtension {
		get { return _ofsextension; }
		internal set {
				if (_ofsextension != value) {
					_ofsextension = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OfsExtension"));
				}
		}
	}

	/// <summary><para>For [MODBUS, MODBSTD, MODBPLUS, MODBUPWR] is a value between 1 and 100 (inclusive) determines the minimum number of points required in a modbus message. 1 means no optimization. Blank value means no optimization. If value is not set, and the controller supports it, the default value might be 60.</para></summary>
	[DataMember(Name="OptimizeModbusValue")]
	public string OptimizeModbusValue {
		get { return _optimizemodbusvalue; }
		internal set {
				if (_optimizemodbusvalue != value) {
					_optimizemodbusvalue = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("OptimizeModbusValue"));
				}
		}
	}

	/// <summary><para>Collection of device address plc strings local to this field bus</para></summary>
	[DataMember(Name="DeviceAddressPlcCollection")]
	public List<string> DeviceAddressPlcCollection {
		get { return _deviceaddressplccollection; }
		internal set {
				if (!ReferenceEquals(_deviceaddressplccollection, value)) {
					_deviceaddressplccollection = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DeviceAddressPlcCollection"));
				}
		}
	}

	/// <summary><para>Reference to the associated Control Project.</para></summary>
	public JaldeMex.ProcessExpert.Project.Project AssociatedControlProject {
		get {
				// Returns null when no reference object exists.
				return (_associatedcontrolproject == null) ? null : _associatedcontrolproject.Value;
		}
	}

	/// <summary><para>Populate the Io Devices</para></summary>
	[DataMember(Name="IoDevices")]
	public References<IoDevice> IoDevices {
		get { return _iodevices; }
		internal set {
				if (!ReferenceEquals(_iodevices, value)) {
					_iodevices = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IoDevices"));
				}
		}
	}


	/// <summary>
	/// Flushes the base queue before the device collection's queue.
	/// </summary>
	public override void FlushEventsQueue() {
		base.FlushEventsQueue();
		IoDevices.FlushEventsQueue();
	}

	/// <summary>
	/// Copies every field from a reloaded copy. Only values that differ raise events.
	/// </summary>
	public override void Reload( object newValue ) {
		base.Reload(newValue);
		TagContainer value = newValue as TagContainer;
		if (value != null) {
			ScanTime = value.ScanTime;
			Number = value.Number;
			Protocol = value.Protocol;
			// Merges the devices into the existing collection without replacing the instance.
			IoDevices.ApplyChanges(value.IoDevices);
			OfsExtension = value.OfsExtension;
			OptimizeModbusValue = value.OptimizeModbusValue;
			// Clearing and refilling the existing list means both lists must be non-null.
			// List.AddRange throws ArgumentNullException for a null source.
			DeviceAddressPlcCollection.Clear();
			DeviceAddressPlcCollection.AddRange(value.DeviceAddressPlcCollection);
			// Reads the other copy's reference key when its _associatedcontrolproject is set.
			if (value._associatedcontrolproject != null) {
				UpdateOneToOneRelationship("AssociatedControlProject", value._associatedcontrolproject.Key);
			}
		}
	}

	public override void OnDelete() {
		// Releases the device references before the base deletion runs.
		IoDevices.ClearReferences();
		 
		base.OnDelete();
	}

	public override void UpdateOneToOneRelationship( string relationship, long relatedObjectId ) {
				// Matches case-insensitively and returns once handled. Any other name is passed to
				// the base class.
				if (string.Compare(relationship, "AssociatedControlProject", StringComparison.OrdinalIgnoreCase) == 0) {
					// PropertyChanged fires only when Update reports that the referenced id
					// changed.
					if (_associatedcontrolproject.Update(relatedObjectId)) {
						OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
					}
					return;
				}
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
	}
}}
