#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology.Interfaces;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using System.Runtime.Serialization;
using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;


#endregion

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Abstract root of a topology: owns a list of equipment and adds an area to the identifier and
    /// description it inherits. Derived classes supply usage registration, reports and area-change
    /// hooks.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class TopologyRootEntity : NodeEntity, IExternalizableExtension, IUpdatable, IUpdateTemplateTarget, IReportable
    {
        [Persistent]
        private string area;

        /// <summary>
        /// Marked both persistent and data member, so the same equipment list is stored by the
        /// persistence layer and sent through the data contract.
        /// </summary>
        [DataMember(Name = "Equipments")]
        [Persistent]
        private References<Equipment> equipments;

        /// <summary>
        /// Equipments is set before Identifier so the equipment list already exists when any change
        /// handling runs on the identifier assignment.
        /// </summary>
        protected TopologyRootEntity(string identifier)
        {
            this.Equipments = new References<Equipment>();
            this.Identifier = identifier;
        }

        #region attributes

        [Persistent]
        [Trigger(TriggerOrder.First, "OnAreaChanging")]
        [Trigger(TriggerOrder.Last, "OnAreaChanged")]
        public String Area
        {
            get
            {
                return this.area;
            }
            set
            {
                // Assigning the same value does nothing: no hooks fire and no modification is
                // recorded.
                if (!Equals(this.area, value))
                {
                    // The changing hook runs while the old area is still stored, then the field
                    // changes, then the modification is recorded, and the changed hook runs last
                    // with the old value.
                    this.OnAreaChanging("Area", value);
                    string oldValue = this.area;
                    this.area = value;
                    this.OnModified("Area", value, oldValue);
                    this.OnAreaChanged("Area", oldValue);
                }
            }
        }

        [Persistent]
        [ExposeAsReadOnly]
        public References<Equipment> Equipments
        {
            get
            {
                return this.equipments;
            }
            private set
            {
                if (this.equipments != value)
                {
                    IList<Equipment> oldValue = this.equipments;
                    // Whatever list is passed in is wrapped in a References owned by this entity
                    // under the "Equipments" property name, so later Add and Remove calls go
                    // through that wrapper.
                    this.equipments = new References<Equipment>(value, this, "Equipments", false);
                    // we don't raise a OnModified change in case the value is the same because
                    // it will acknowledge every time a "Evict", which reset first the property value to null.
                    this.OnModified("Equipments", value, oldValue);
                }
            }
        }

        #endregion

        /// <summary>
        /// Empty here; derived classes decide what a usage purpose means for them.
        /// </summary>
        public virtual void RegisterUsage(String purpose)
        {
            // by default this method does nothing. it is the responsibility of derived classes to implement it properly.
        }


        public virtual void UnregisterUsage(String purpose)
        {
            // by default this method does nothing. it is the responsibility of derived classes to implement it properly.
        }

        #region IExternalizable Implementation
        /// <summary>
        /// Serializes the object.
        /// </summary>
        /// <param name="formatter">The formatter to use to serialize.</param>
        /// <param name="filename">The filename the serialized file needs to be stored to</param>
        public virtual void ExportEntity(IFormatter formatter, String filename)
        {
            formatter.Serialize(filename, this);
        }


        #endregion

        #region Equipments/Products

        /// <summary>
        /// Adds an equipment to the <see cref="Equipments" /> collection.
        /// Informs the Equipment that this is the parent (RootEntity property).
        /// </summary>
        /// <param name="equipment">The Equipment to add.</param>
        /// <remarks>Raises the property value change events for the <see cref="Equipments" /> property.</remarks>
        protected void AddEquipment(Equipment equipment)
        {
            // The equipment is added before its RootEntity is set, so the back-reference is valid
            // once the method returns.
            this.equipments.Add(equipment);
            equipment.RootEntity = this;
        }

        /// <summary>
        /// Removes an equipment from the <see cref="Equipments" /> collection.
        /// </summary>
        /// <param name="equipment">The Equipment to remove.</param>
        /// <remarks>
        /// Does not raise the property value chenge event for the <see cref="Equipments" /> property;
        /// besause ChangeTracking events would raise Inconsistencies.
        /// </remarks>
        protected void RemoveEquipment(Equipment equipment)
        {
            // The removed equipment keeps its RootEntity; only the collection entry is dropped.
            this.equipments.Remove(equipment);
        }

        #endregion


        #region Life Cycle
        /// <summary>
        /// Evicts all content of the node and itself.
        /// </summary>
        public override void Evict()
        {
            // The list is iterated over a copy because each step removes the item from the live
            // collection.
            foreach (Equipment equipment in this.equipments.ToList())
            {
                // Each equipment is detached, evicted and announced with a "Delete" notification
                // before the base eviction of this entity runs.
                this.equipments.Remove(equipment);
                equipment.Evict();
                NotificationHelper.SendNotification("Delete", equipment.FullPath,
                    String.Format(CultureInfo.InvariantCulture, "{0} is deleted", equipment.Identifier),
                    equipment.EntityType);
            }
            base.Evict();

            // Progress "Completed" is reported only after every equipment and the entity itself
            // are evicted.
            SvcExecutionContext.Current.AuditProvider.Progress("Completed");
        }

        #endregion

        #region IUpdatable implementation

        /// <summary>
        /// The default always allows the update and returns an empty reason.
        /// </summary>
        public virtual bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            reasonNotUpdate = string.Empty;
            return true;
        }


        /// <summary>
        /// Distributes the update request to the appropriate entity update methods.
        /// </summary>
        /// <param name="args">Properties of the entity to update.</param>
        public virtual void Update(UpdateArgs args)
        {
            // The entity is locked for modification before the transaction opens. A null NewValue
            // fails at the ToString call that follows.
            this.LockForModification(this.Identifier, "editing the properties", true);
            string newValue = args.NewValue.ToString();

            using (TransactionRecord lm = new TransactionRecord("Update",
                this.FullPath,
                String.Format(CultureInfo.InvariantCulture,
                "{0} {1}", "Update", this.EntityType), this.EntityType))
            {
                ActionData actionData = new ActionData { NewValue = newValue, Entity = Identifier, EntityType = EntityType };
                // The identifier is captured before the switch, so the notification can name the
                // entity even when the update renames it.
                string originalId = Identifier;
                // Only Identifier, Description and Area are handled. Any other expression changes
                // nothing, yet a notification is still sent and the transaction still completes.
                switch (args.Expression)
                {
                    case "Identifier":
                        actionData.OldValue = this.Identifier;
                        actionData.Attribute = "Identifier";
                        this.Identifier = newValue;
                        break;
                    case "Description":
                        actionData.OldValue = this.Description;
                        actionData.Attribute = "Description";
                        this.Description = newValue;
                        break;
                    case "Area":
                        actionData.OldValue = this.Area;
                        actionData.Attribute = "Area";
                        this.Area = newValue;
                        break;
                }
                NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, originalId);

                // The transaction is marked complete only when no exception has occurred inside
                // the block.
                lm.Complete = true;
            }

        }


        protected virtual void OnAreaChanging(String propName, String value) { }
        protected virtual void OnAreaChanged(String propName, String oldValue) { }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the equipment.
        /// </summary>
        /// <param name="identifier">the identifier of the equipment.</param>
        /// <returns>the equipment.</returns>
        public virtual Equipment GetEquipment(string identifier)
        {
            // Queries the data provider, not the in-memory list, and matches on both this root and
            // the identifier. It returns null when no equipment matches.
            return (from e in SvcExecutionContext.Current.DataProvider.Where<Equipment>("RootEntity = ? AND Identifier = ?", this, identifier)
                    select e).FirstOrDefault();
        }


        /// <summary>
        /// Gets the equipment.
        /// </summary>
        /// <param name="predicate">the predicate as function.</param>
        /// <returns>the equipment.</returns>
        public virtual T GetEquipment<T>(Func<T, bool> predicate) where T : Equipment
        {
            // Only the root filter goes to the provider; the predicate runs in memory on every
            // returned T.
            return (from t in SvcExecutionContext.Current.DataProvider.Where<T>("RootEntity = ?", this) where predicate(t) select t).FirstOrDefault();
        }

        #endregion

        #region FetchUpdateableEntities service

        /// <summary>
        /// Fetches all templatized entities of this topology entity.
        /// </summary>
        /// <returns>
        /// A sequence of entities, or an empty sequence.
        /// </returns>
        public virtual IEnumerable<ITemplatizedTopologyEntity> FetchUpdateableEntities()
        {
            // The result is lazy, so it reflects the equipment collection at the time it is
            // enumerated.
            return this.equipments.SelectMany(e => e.FetchUpdateableEntities());
        }
        #endregion


        #region Read / Write implementation

        /// <summary>
        /// The list is reset before base.Read so that code in the base hierarchy reading or setting
        /// equipment finds a list that is not null.
        /// </summary>
        public override void Read(IReader reader)
        {
            // default initialization required for deep hierarchy
            this.Equipments = new References<Equipment>();

            base.Read(reader);

            this.Area = reader.Read<string>(Entity.NameOf(() => this.Area));
            this.Equipments = new References<Equipment>(reader.ReadCollection<Equipment>(Entity.NameOf(() => this.Equipments)), this, "Equipments", false);
            // RootEntity is set on every descendant, not just top-level equipment, because the
            // loaded children come without that back-reference.
            DeepSet(this.equipments, this);

        }

        /// <summary>
        /// To be called when the root entity is completely read (after loading from database or external file).
        /// </summary>
        public virtual void ReadComplete()
        {
            // Call this only after the whole root has been read, so each equipment's ReadComplete
            // can rely on the full graph being present.
            this.equipments.ForEach(
                delegate(Equipment equipment)
                {
                    equipment.ReadComplete();
                });
        }
        /// <summary>
        /// Recursive function to set the RootEntity of all the descendants.
        /// </summary>
        private static void DeepSet(IEnumerable<Equipment> list, TopologyRootEntity entity)
        {
            // A null list ends the recursion for equipment that has no children.
            if (list == null || entity == null)
                return;

            foreach (Equipment e in list)
            {
                e.RootEntity = entity;
                DeepSet(e.Children, entity);
            }
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write(Entity.NameOf(() => this.Area), this.Area);
            // The backing References list is written, not the read-only wrapper.
            writer.Write<IList<Equipment>>(Entity.NameOf(() => this.Equipments), this.equipments);
        }

        #endregion

       

        #region IReportable implementation

        /// <summary>
        /// Serializes the area under the name "Area". The setter deliberately ignores incoming
        /// values, so deserialization never changes the area.
        /// </summary>
        [DataMember(Name = "Area")]
        private string Areak__BackingProperty
        {
            get { return this.area; }
            set
            {
            }
        }

        /// <summary>
        /// Contains the <see cref="EquipmentRecord"/> entries of all <see cref="Equipments"/> and their children.
        /// </summary>
        public IList<EquipmentRecord> EquipmentRecords { get; set; }

        /// <summary>
        /// Gets a new <see cref="TopologyEntityRecord"/> instance for this entity.
        /// </summary>
        /// <returns></returns>
        public virtual TopologyEntityRecord GetTopologyEntityRecord()
        {
            TopologyEntityRecord record = new TopologyEntityRecord
            {
                Identifier = this.Identifier,
                Equipments = new List<EquipmentRecord>(),
            };

            // Equipments
            EquipmentRecords = new List<EquipmentRecord>();
            // EquipmentRecords is rebuilt from scratch on every call, so records from an earlier
            // call never accumulate.
            AddEquipmentRecords(equipments);
            record.Equipments.AddRange(this.EquipmentRecords);


            // Properties
            record.Properties = new TopologyEntityProperties();
            record.Properties.Identifier = this.Identifier;
            record.Properties.Description = this.Description;
            record.Properties.Area = this.Area;

            return record;
        }

        /// <summary>
        /// Gets the Participant Report for the entities of TopologyRootEntity type.
        /// </summary>
        /// <returns>string containing the participant report</returns>
        public virtual string GetParticipantReport()
        {
            return string.Empty;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Adds recursively to <see cref="EquipmentRecords"/>.
        /// </summary>
        /// <param name="equipments">The equipments to add; or their children.</param>
        private void AddEquipmentRecords(IList<Equipment> equipments)
        {
            foreach (Equipment eq in equipments)
            {
                EquipmentRecord eqRecord = new EquipmentRecord();

                eqRecord.Instance = eq.Identifier;
                eqRecord.Description = eq.Description;

                // Only equipment that has a reference instance produces a record. Its children are
                // still visited, so a record-less parent can have recorded children.
                if (null != eq.ReferenceInstance)
                {
                    eqRecord.Template = eq.ReferenceInstance.Template.Identifier;
                    // The version is converted through object, so a null Version gives an empty
                    // string.
                    eqRecord.Version = Convert.ToString((object)eq.ReferenceInstance.Template.Version);

                    eqRecord.State = eq.ReferenceInstance.IsValid ? "Valid" : "Invalid";
                    this.EquipmentRecords.Add(eqRecord);
                }

                if (eq.Children != null && eq.Children.Any())
                {
                    AddEquipmentRecords(eq.Children);
                }

            }
        }
        #endregion

    }
}
