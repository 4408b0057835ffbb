namespace JaldeMex.ProcessExpert.Vjc.Project
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using Ace;
	using JaldeMex.ProcessExpert.ExecutableBaseContract;
	using JaldeMex.ProcessExpert.Core;
	using JaldeMex.ProcessExpert.Core.Exceptions;
	using JaldeMex.ProcessExpert.Core.Helper;
	using JaldeMex.ProcessExpert.Core.ObjectContracts;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.Data.Externalization;
	using JaldeMex.ProcessExpert.Data.Attribute;
	using JaldeMex.ProcessExpert.Project;
	using JaldeMex.ProcessExpert.Repository;
	using JaldeMex.ProcessExpert.Vjc.Project;
	using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
	using JaldeMex.ProcessExpert.Vjc.Tools;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	using System.Globalization;
	using System.ComponentModel.DataAnnotations;
	/// <summary>
	/// IODevice Module
	/// </summary>
	[DataContract(Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
	[Persistible]
	public class IoDevice : VjcRecord, IDeletable<IoDevice>, IDeletable, ICommunicationMappingClient
	{

		#region Fields

		/// <summary>
		/// Backing field of <see cref="Parent" />
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Persistent]
		[DataMember(Name = "Parent")]
		Reference<IoServer> _parent;

		/// <summary>
		/// Backing field of <see cref="Address" />
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Persistent]
		string _address;

		/// <summary>
		/// Backing field of <see cref="StartupMode" />
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Persistent]
		Mode _startupMode;

		/// <summary>
		/// Backing field of <see cref="Priority" />
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Persistent]
		string _priority;

		/// <summary>
		/// Backing field of <see cref="Memory" />
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Persistent]
		bool _memory;

		/// <summary>
		/// Backing field of <see cref="CommunicationPort" />
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Persistent]
		[DataMember(Name = "CommunicationPort")]
		Reference<CommunicationPort> _communicationPort;

		/// <summary>
		/// Backing field of <see cref="TagContainer" />
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		[Persistent]
		[DataMember(Name = "TagContainer")]
		Reference<TagContainer> _tagContainer;

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the Parent
		/// </summary>
		/// <value>
		/// The Parent
		/// </value>
		[Persistent]
		public IoServer Parent
		{
			get { return _parent; }

			set
			{
				if (_parent != value)
				{
					IoServer entity = _parent;
					_parent = value;
					OnModified("Parent", value, entity);
				}
			}
		}

		/// <summary>
		/// Gets or sets the Address
		/// </summary>
		/// <value>
		/// The Address
		/// </value>
		[DataMember]
		[Persistent]
		public string Address
		{
			get { return _address; }

			set
			{
				if (_address != value)
				{
					string entity = _address;
					_address = value;
					OnModified("Address", value, entity);
				}
			}
		}

		/// <summary>
		/// Gets or sets the StartupMode
		/// </summary>
		/// <value>
		/// The StartupMode
		/// </value>
		[Persistent]
		[DataMember]
		public Mode StartupMode
		{
			get { return _startupMode; }

			set
			{
				if (_startupMode != value)
				{
					Mode entity = _startupMode;
					_startupMode = value;
					OnModified("StartupMode", value, entity);
				}
			}
		}

		/// <summary>
		/// Gets or sets the Priority
		/// </summary>
		/// <value>
		/// The Priority
		/// </value>
		[DataMember]
		[Persistent]
		public string Priority
		{
			get { return _priority; }

			set
			{
				if (_priority != value)
				{
					string entity = _priority;
					_priority = value;
					OnModified("Priority", value, entity);
				}
			}
		}

		/// <summary>
		/// Gets or sets the Memory
		/// </summary>
		/// <value>
		/// The Memory
		/// </value>
		[DataMember]
		[Persistent]
		public bool Memory
		{
			get { return _memory; }

			set
			{
				if (_memory != value)
				{
					bool entity = _memory;
					_memory = value;
					OnModified("Memory", value, entity);
				}
			}
		}

		/// <summary>
		/// Gets or sets the CommunicationPort
		/// </summary>
		/// <value>
		/// The CommunicationPort
		/// </value>
		[Trigger(TriggerOrder.End, "OnCommunicationPortChanging")]
		[Persistent]
		public CommunicationPort CommunicationPort
		{
			get { return _communicationPort; }

			set
			{
				if (_communicationPort != value)
				{
					OnCommunicationPortChanging("CommunicationPort", value);
					CommunicationPort entity = _communicationPort;
					_communicationPort = value;
					OnModified("CommunicationPort", value, entity);
				}
			}
		}

		/// <summary>
		/// Gets or sets the TagContainer
		/// </summary>
		/// <value>
		/// The TagContainer
		/// </value>
		[Trigger(TriggerOrder.End, "OnTagContainerChanging")]
		[Persistent]
		public TagContainer TagContainer
		{
			get { return _tagContainer; }

			set
			{
				if (_tagContainer != value)
				{
					OnTagContainerChanging("TagContainer", value);
					TagContainer entity = _tagContainer;
					_tagContainer = value;
					OnModified("TagContainer", value, entity);
				}
			}
		}

		public override string ParentFullPath
		{
			get
			{
				return Parent.ParentFullPath + @"\" + Parent.Identifier + @"\IODevices";
			}
		}

		public override string EntityType
		{
			get
			{
				return "IODevice";
			}
		}

		public override string NotificationEntityDisplayName
		{
			get
			{
				return this.Identifier;
			}
		}
		public override string FullPath
		{
			get
			{
				return EntityFullPath;
			}
		}

		public override string NotificationEntity
		{
			get
			{
				return "IODevice";
			}
		}

		protected internal override string TableName
		{
			get
			{
				return "units";
			}
		}
		#endregion

		#region Constructors

		public IoDevice(string identifier) : base()
		{
			this.Identifier = identifier;
			this.Address = string.Format(CultureInfo.InvariantCulture, "Alias_{0}", Identifier);
			this.StartupMode = Mode.Primary;
			this.Priority = string.Empty;
			this.IsModified = true;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Gets a deletor of <see cref="IoDevice"/>.
		/// </summary>
		/// <returns>
		/// A deletor of <see cref="IoDevice"/>.
		/// </returns>
		public IDeletor<IoDevice> GetDeletor()
		{
			return this.Parent;
		}
		#endregion

		#region ICommunicationMappingClient Members

		/// <summary>
		/// Method to check if the object needs to be regenerated or not
		/// </summary>
		/// <returns>
		/// True if there is modification for the object
		/// </returns>
		public bool CanGenerate()
		{
			return (this.IsModified || this.Parent.IsModified ||
				 (this.CommunicationPort != null && this.CommunicationPort.Parent.IsModified)
			       );
		}

		#endregion

		#region Properties

		/// <summary>
		/// Used during the generation of the IODevice updates
		/// </summary>
		public IDictionary<string, string> IoDeviceRecord
		{
			get;
			set;
		}
		/// <summary>
		/// Generates JobRecord for IODevice 
		/// </summary>
		/// <param name="updates">
		/// List of configuration updates.
		/// </param>
		/// <param name="ipAddress">
		/// ip address.
		/// </param>
		/// <param name="listeningPortNumber">
		/// listengin port number
		/// </param>
		public virtual void Generate(VjcBulkUpdate updates, string ipAddress, string listeningPortNumber)
		{
			UpdateTable updateTable = updates.GetUpdateTable(this.TableName);
			var ioDeviceUpdate = updateTable.UpdateRecords.Where(x => x.ContainsKey("SOCOID") && x["SOCOID"] == Key.ToString()).FirstOrDefault();

			if (ioDeviceUpdate == null)
			{
				CreateUpdateRecords();
				if (TagContainer != null)
				{
					UpdateIoDeviceRecord("PROTOCOL", this.TagContainer.AddressGenerator.GetProtocolName(TagContainer.Protocol));
					UpdateIoDeviceRecord("NUMBER", this.TagContainer.Number.ToString(CultureInfo.InvariantCulture));
					string address = this.TagContainer.AddressGenerator.GenerateIoDeviceAddress(this.Address, ipAddress, listeningPortNumber);
					UpdateIoDeviceRecord("ADDR", address);
				}
				updateTable.UpdateRecords.Add(this.IoDeviceRecord);
				IsModified = false;
			}
		}
		/// <summary> Method to Update IO device
		/// 
		/// </summary>
		public void UpdateIOdevice()
		{
			bool isOpcuaContainer = this.TagContainer.IsOPCUASuppported();
			if (isOpcuaContainer == true)
			{
				Address = string.Empty;
			}
			else
			{
				Address = string.Format(CultureInfo.InvariantCulture, "Alias_{0}", Identifier);
			}
		}
		/// <summary> Method to create update records
		/// 
		/// </summary>
		protected IDictionary<string, string> CreateUpdateRecords()
		{
			if (IoDeviceRecord == null)
			{
				IoDeviceRecord = new Dictionary<string, string>();
			}
			string clusterName = Parent.Parent.Identifier;
			string serverName = Parent.Identifier;
			UpdateIoDeviceRecord("CLUSTER", clusterName);
			UpdateIoDeviceRecord("NAME", Identifier);
			UpdateIoDeviceRecord("SERVER", serverName);

			if (CommunicationPort != null)
			{
				UpdateIoDeviceRecord("PORT", CommunicationPort.Identifier);
			}
			else
			{
				IoDeviceRecord.Remove("PORT");
			}

			UpdateIoDeviceRecord("MODE", Enum.GetName(StartupMode.GetType(), StartupMode));

			if (!(string.IsNullOrEmpty(Priority)))
			{
				UpdateIoDeviceRecord("PRIORITY", Priority);
			}
			else
			{
				IoDeviceRecord.Remove("PRIORITY");
			}

			UpdateIoDeviceRecord("MEMORY", Memory.ToString(CultureInfo.InvariantCulture));

			UpdateIoDeviceRecord("SOCOID", Key.ToString(CultureInfo.InvariantCulture));
			UpdateIoDeviceRecord("COMMENT", Description);
			return IoDeviceRecord;
		}
		public void UpdateIoDeviceRecord(string name, string value)
		{
			if (!IoDeviceRecord.ContainsKey(name))
			{
				IoDeviceRecord.Add(name, string.Empty);
			}
			IoDeviceRecord[name] = value;
		}

		/// <summary>
		/// Gets the entity full path.
		/// </summary>
		/// <value>
		/// The entity full path.
		/// </value>
		public override string EntityFullPath
		{
			get
			{
				return ParentFullPath + @"\" + Identifier;
			}
		}

		/// <summary>
		/// Updates the specified entity.
		/// </summary>
		/// <param name="args">
		/// The specified entity
		/// </param>
		public override void Update(UpdateArgs args)
		{
			this.LockForModification(Identifier, string.Format(CultureInfo.InvariantCulture, "editing the properties"));
			using (TransactionRecord record = new TransactionRecord("Update", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "IODevice"), EntityType))
			{
				string newVal = args.NewValue.ToString().Trim();
				string iodeviceOldName = Identifier;
				ActionData actionData = new ActionData()
				{
					Entity = EntityFullPath,
					EntityType = EntityType,
					NewValue = newVal

				};
				IsModified = true;

				switch (args.Expression)
				{
					case "Identifier":
						actionData.OldValue = this.Identifier;
						actionData.Attribute = "Identifier";
						Identifier = newVal;
						AdressChangeNotification(newVal, iodeviceOldName);
						Address = string.Format(CultureInfo.InvariantCulture, "Alias_{0}", newVal);
						break;
					case "Address":
						actionData.Attribute = "Address";
						actionData.OldValue = this.Address;
						Address = newVal;
						break;
					case "Priority":
						actionData.OldValue = this.Priority;
						actionData.Attribute = "Priority";
						Priority = newVal;
						break;
					case "StartupMode":
						actionData.OldValue = this.StartupMode.ToString();
						actionData.Attribute = "StartupMode";
						StartupMode = (Mode)Enum.Parse(typeof(Mode), newVal);
						break;
					case "Memory":
						actionData.OldValue = this.Memory.ToString();
						actionData.Attribute = "Memory";
						Memory = Convert.ToBoolean(newVal, CultureInfo.InvariantCulture);
						break;
					case "TagContainer":
						this.TagContainer = args.NewValue as TagContainer;
						var tag = Parent.Parent.Tags.First(tag1 => tag1.Identifier.Equals(this.TagContainer.Identifier, StringComparison.OrdinalIgnoreCase));
						tag.AddIoDevice(this);
						UpdateIOdevice();
						NotificationHelper.SendNotification("TagContainer", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "New IODevice {0} is added to the container", this.Identifier), this.EntityType);
						break;
					case "Port":
						var port = args.NewValue as CommunicationPort;
						this.CommunicationPort = port;
						foreach (var communicationBoard in Parent.CommunicationBoards)
						{
							foreach (var communicationPort in communicationBoard.CommunicationPorts.Where(communicationPort => port != null && communicationPort.Identifier.Equals(port.Identifier, StringComparison.OrdinalIgnoreCase)))
							{
								communicationPort.AddIoDevice(this);
								break;
							}
						}
						break;
					default:
						base.Update(args);
						break;
				}

				NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, iodeviceOldName);
				record.Complete = true;
			}
		}
		private void AdressChangeNotification(string newIodeviceName, string oldIodeviceName)
		{
			ActionData actionData = new ActionData()
			{
				Entity = EntityFullPath,
				EntityType = EntityType,
				NewValue = string.Format(CultureInfo.InvariantCulture, "Alias_{0}", newIodeviceName),
				Attribute = "Address",
				OldValue = this.Address

			};
			NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, oldIodeviceName);
		}


		/// <summary>
		/// Evicts this instance.
		/// </summary>
		public override void Evict()
		{
			if (TagContainer != null)
			{
				TagContainer.RemoveIoDevice(this);
			}
			else
			{
				RemoveFromContainerForNonIoDevice();
			}

			if (this.CommunicationPort != null)
			{
				this.CommunicationPort.RemoveIoDevice(this);
			}
			this.CommunicationPort = null;
			base.Evict();
		}

		/// <summary>
		/// Removes from container for non io device.
		/// </summary>
		private void RemoveFromContainerForNonIoDevice()
		{
			if (TagContainer == null && (this is CicodeIoDevice || this is DiskIoDevice))
			{
				var tags = Parent.Parent.Tags;
				if (tags.Any())
				{
					TagContainer container = tags.Where(x => x.IoDevices.Contains(this)).FirstOrDefault();
					if (container != null && container.EntityState != EntityState.Deleted)
					{
						container.RemoveIoDevice(this);
					}
				}
			}
		}

		/// <summary>
		/// Deletes the io device.
		/// </summary>
		protected void DeleteIoDevice()
		{
			Evict();
		}

		/// <summary>
		/// Gets a string identifying the Client resource.
		/// </summary>
		public string ClientResourceIdentifier
		{
			get { return Identifier; }

		}

		/// <summary>
		/// Called when [identifier changing].
		/// </summary>
		/// <param name="propName">
		/// Name of the prop.
		/// </param>
		/// <param name="value">
		/// The value.
		/// </param>
		protected override void OnIdentifierChanging(string propName, string value)
		{
			base.OnIdentifierChanging(propName, value);
			if (propName == "Identifier" && Parent != null && (!IsIoDeviceIdentifierUnique(value, this.Key)))
			{
				string reason = string.Format(CultureInfo.InvariantCulture, "Duplicate Identifier, '{0}' already exists in '{1}'.", value, Parent.Identifier);
				NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", value, reason));
				throw new IdentifierNotValidException(this, reason);
			}
		}
		/// <summary> To check if the container supports Nua
		/// 
		/// </summary>
		public bool IsSupportingNuaProtocol()
		{
			bool result = false;
			if (this.TagContainer != null && this.TagContainer.Protocol.Equals("OPCUA Embedded"))
				result = true;
			return result;
		}

		protected override void OnIdentifierChanged(string propName, string oldValue)
		{
			if (this.TagContainer != null && this.TagContainer.ProjectFacets != null)
			{
				foreach (var item in this.TagContainer.ProjectFacets)
				{
					item.MarkAsOutOfDate();
				}
				this.TagContainer.UpdateProgressState();
			}
			base.OnIdentifierChanged(propName, oldValue);
		}

		/// <summary>
		/// Determines whether the specified identifier is unique.
		/// </summary>
		/// <param name="identifier">
		/// The identifier.
		/// </param>
		/// <param name="key">
		/// The key.
		/// </param>
		/// <returns>
		///   <c>true</c> if the specified identifier is unique; otherwise, <c>false</c>.
		/// </returns>
		private bool IsIoDeviceIdentifierUnique(string identifier, long key)
		{
			return !Parent.IoDevices.Any(ioDevice => string.Equals(ioDevice.Identifier, identifier, StringComparison.OrdinalIgnoreCase) && !ioDevice.Key.Equals(key));
		}

		/// <summary>
		/// Write
		/// </summary>
		public override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.Write("Address", Address);
			writer.Write("StartupMode", StartupMode);
			writer.Write("Priority", Priority);
			writer.Write("Memory", Memory);
			writer.Write("CommunicationPort", CommunicationPort,ItemSpecs.Partial);
		}

		public override void Read(IReader reader)
		{
			base.Read(reader);
			this.Address = reader.Read<string>("Address");
			this.StartupMode = reader.Read<Mode>("StartupMode");
			this.Priority = reader.Read<string>("Priority");
			this.Memory = reader.Read<bool>("Memory");
			this.CommunicationPort = reader.Read<CommunicationPort>("CommunicationPort", ItemSpecs.Partial);
			if (this.CommunicationPort != null)
			{
				this.CommunicationPort.AddIoDevice(this);
			}
		}

		#endregion

		#region Triggers
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "OK here. Since This is used by the weaver.")]
		protected void OnTagContainerChanging(string propertyName, TagContainer value)
		{
			if (this.TagContainer != null)
			{
				this.TagContainer.RemoveIoDevice(this);
				this.IsModified = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "OK here. Since This is used by the weaver.")]
		protected void OnCommunicationPortChanging(string propertyName, CommunicationPort value)
		{
			if (this.CommunicationPort != null)
			{
				this.CommunicationPort.RemoveIoDevice(this);
				this.IsModified = true;
			}
		}

		#endregion

		#region bulk
		public override void Evict(VjcBulkUpdate updates)
		{
			this.LockForDeletion(this.Identifier);
			base.Evict(updates);
			NotificationHelper.SendNotification("Delete", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", this.Identifier), this.EntityType);
		}
		#endregion
	}
}
