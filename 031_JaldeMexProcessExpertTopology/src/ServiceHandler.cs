using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Query;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using MethodUtils = JaldeMex.ProcessExpert.Data.Entity;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// SAM topology service handler object.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology")]
    public abstract class ServiceHandler : PhysicalResource, IExternalizableExtension, IUpdatable, IUpdateTemplateTarget, ITemplatizedTopologyEntity
    {
        /// <summary>
        /// Gets or sets the reference instance.
        /// </summary>
        /// <value>
        /// The reference instance.
        /// </value>
        [Persistent]
        [DataMember(Name = "ReferenceInstance")]
        private Reference<TopologyInstance> referenceInstance;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceHandler"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        protected ServiceHandler(Equipment parent)
            : base(parent)
        {
        }

        /// <summary>
        /// Gets or sets the area.
        /// </summary>
        /// <value>
        /// The area.
        /// </value>
        public string Area { get; set; }

        /// <summary>
        /// Gets the reference instance.
        /// </summary>
        /// <value>
        /// The reference instance.
        /// </value>
        [Persistent]
        public TopologyInstance ReferenceInstance
        {
            get
            {
                return referenceInstance;
            }

            protected set
            {
                if (referenceInstance != value)
                {
                    var oldValue = referenceInstance;
                    referenceInstance = value;
                    OnModified(MethodUtils.NameOf(() => ReferenceInstance), value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Returns a fully qualified path string.
        /// </summary>
        /// <value>The full identifier path.</value>
        /// <returns>System.String.</returns>
        public override string FullPath
        {
            get
            {
                // Parent is assumed non-null here; a handler with no parent equipment throws when
                // its path is read.
                return Parent.FullPath + @"\" + Identifier;
            }
        }

        /// <summary>
        /// Gets the notification entity display name.
        /// </summary>
        /// <value>
        /// Name of the notification entity.
        /// </value>
        public override string NotificationEntityDisplayName
        {
            get
            {
                return Identifier;
            }
        }

        /// <summary>
        /// Initializes the <see cref="T:Entity"/> instance for optimization purposes.
        /// </summary>
        public override void Evict()
        {
            if (ReferenceInstance != null)
            {
                // The links are copied to a list first, because deleting them while iterating the
                // live collection would modify it during enumeration.
                foreach (var interfaceLink in ReferenceInstance.InterfaceLinks.ToList())
                {
                    Instantiation.Domain.DeleteInterfaceLink(interfaceLink);
                }

                // The instance is evicted after its links are gone and before the base entity is
                // evicted.
                ReferenceInstance.Evict();
            }

            base.Evict();
        }

        /// <summary>
        /// Gets or sets the engine.
        /// </summary>
        /// <value>
        /// The engine.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "Propertysetter", Justification = "Ok, Since it is a datamember")]
        public IEngine Engine
        {
            get
            {
                return GetEngine(Parent);
            }

            // The setter does nothing, because the engine is always derived from the equipment
            // chain; it exists only so the member can serialize.
            set
            {
            }
        }

        /// <summary>
        /// Gets the engine.
        /// </summary>
        /// <param name="equipment">The equipment.</param>
        /// <returns></returns>
        private IEngine GetEngine(Equipment equipment)
        {
            // The method recurses to the top-level equipment and takes that equipment's root
            // entity as the engine.
            if (equipment.ParentEquipment != null)
            {
                return GetEngine(equipment.ParentEquipment);
            }

            // Returns null when the root entity does not implement IEngine.
            return equipment.RootEntity as IEngine;
        }

        #region IUpdatable Members

        /// <summary>
        /// This method fetches those TemplatizedTopologyEntity which are updatable and need change reason for this update.
        /// </summary>
        /// <returns>
        /// Updatable IEnumerable<ITemplatizedTopologyEntity/>s
        /// </returns>
        public virtual IEnumerable<ITemplatizedTopologyEntity> FetchUpdateableEntities()
        {
            var updatableEntities = new List<ITemplatizedTopologyEntity>();

            if (EntityUpdateHelper.HasNewTemplateVersion(this))
            {
                updatableEntities.Add(this);
            }

            return updatableEntities;
        }
        
        /// <summary>
        /// Updates the template.
        /// </summary>
        /// <param name="templateIdentifier">The template identifier.</param>
        /// <param name="templateVersion">The template version.</param>
        /// <param name="deletedInterfaceLinks">The deleted interface links.</param>
        public virtual void UpdateTemplate(string templateIdentifier, string templateVersion, out IList<InterfaceLink> deletedInterfaceLinks)
        {
            deletedInterfaceLinks = EntityUpdateHelper.UpdateTemplate(this, templateIdentifier, templateVersion, null);
        }

        /// <summary>
        /// Sends the move notification.
        /// </summary>
        /// <param name="oldPath">The old path.</param>
        /// <param name="targetPath">The target path.</param>
        public void SendMoveNotification(string oldPath, string targetPath)
        {
            // Every occurrence of "\" followed by the parent identifier is removed from the path,
            // not only the last one.
            string path = FullPath.Replace(@"\" + Parent.Identifier, string.Empty);

            string description = string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) is moved from ({3}) to ({4})", ReferenceInstance.Identifier, ReferenceInstance.Template.Identifier, ReferenceInstance.Template.Version, oldPath, targetPath);

            NotificationHelper.SendNotification("Update", path, description, EntityType, false);
        }

        /// <summary>
        /// Checks if equipment can be updated.
        /// </summary>
        /// <returns>TRUE if can be updated, FALSE otherwise.</returns>
        public bool CanUpdate()
        {
            // An update is possible only when the latest template version is strictly newer than
            // the one the instance uses.
            return Templatization.Domain.GetLatestTemplate(ReferenceInstance.Template.Identifier).Version.CompareTo(ReferenceInstance.Template.Version) > 0;
        }

        /// <summary>
        /// Checks if equipment can be updated based on update arguments.
        /// </summary>
        /// <param name="args">Update arguments for the update operation.</param>
        /// <param name="reasonNotUpdate">Reason why theme-folder not updated.</param>
        /// <returns>TRUE if can be updated, FALSE otherwise.</returns>
        public bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            reasonNotUpdate = string.Empty;
            // Always returns true with an empty reason, whatever the arguments are.
            return true;
        }

        /// <summary>
        /// Updates the themefolder and returns an updated themefolder.
        /// Template identifier on which theme is based will no change,
        /// only template version can be changed. If a same version is passed as
        /// input only description can be updated else nothing will be changed.
        /// </summary>
        /// <param name="args">Update arguments for update operation.</param>
        /// <returns>An updated themefolder. if doesn't get itself modified TRUE is raised.</returns>
        public virtual void Update(UpdateArgs args)
        {
            // The entity is locked for editing before the template update is applied.
            this.LockForModification(Identifier, "editing the properties", true);

            EntityUpdateHelper.UpdateTemplatizedTopologyEntity(this, args, EntityType);
        }

        #endregion

        #region IUpdateTemplateTarget Members

        /// <summary>
        /// Configures the instance parameter.
        /// </summary>
        /// <param name="parameterFullPath">The parameter full path.</param>
        /// <param name="value">The value.</param>
        public void ConfigureInstanceParameter(string parameterFullPath, string value)
        {
            ReferenceInstance.SetParameterValue(parameterFullPath, value);
            // The value is read back from the instance after setting it, so listeners receive the
            // stored value rather than the input string.
            OnImplicitParameterUpdated(parameterFullPath, ReferenceInstance.GetParameterValue(parameterFullPath));
        }

        /// <summary>
        /// Configures the instance parameters.
        /// </summary>
        /// <param name="parameterValuePairs">The parameter value pairs.</param>
        public void ConfigureInstanceParameters(IEnumerable<Tuple<string, string>> parameterValuePairs)
        {
            ReferenceInstance.SetParameterValues(parameterValuePairs, OnImplicitParameterUpdated);
        }

        /// <summary>
        /// To indicate whether OnImplicitParameterUpdate function
        /// is called by SetParameterValue (method in TopologyInstance)
        /// or any other code.
        /// </summary>
        private bool hasParameterValueHandled = false;

        /// <summary>
        /// Raises the <see cref="E:ImplicitParameterUpdated" /> event.
        /// </summary>
        /// <param name="parameterFullPath">The parameter full path.</param>
        /// <param name="value">The value.</param>
        private void OnImplicitParameterUpdated(string parameterFullPath, string value)
        {
            // The flag stops the Identifier, Description and Area change handlers from writing the
            // value back into the instance while this sync runs.
            hasParameterValueHandled = true;
            EntityUpdateHelper.OnImplicitParameterUpdated(this, parameterFullPath, value);
            // The flag is not reset if the helper throws, which would leave write-back turned off
            // afterwards.
            hasParameterValueHandled = false;
        }

        #endregion

        #region Entity Members

        /// <summary>
        /// Called when identifier changed.
        /// </summary>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="oldValue">The old value.</param>
        protected override void OnIdentifierChanged(string propName, string oldValue)
        {
            if (!hasParameterValueHandled)
            {
                var instance = this.ReferenceInstance;
                // An identifier rename is mirrored into the instance's "$Name" parameter unless
                // the change came from a parameter sync.
                if (instance != null) { instance.SetParameterValue("$Name", this.Identifier); }
            }

            base.OnIdentifierChanged(propName, oldValue);
        }

        /// <summary>
        /// Called when the Description Changed.
        /// </summary>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="oldValue">The old value.</param>
        protected override void OnDescriptionChanged(string propName, string oldValue)
        {
            if (this.ReferenceInstance != null && !hasParameterValueHandled)
            {
                // This override does not call the base handler.
                this.ReferenceInstance.SetParameterValue("$Description", this.Description);
            }
        }

        /// <summary>
        /// Called when the Area Changed.
        /// </summary>
        protected void OnAreaChanged()
        {
            if (!hasParameterValueHandled)
            {
                // Unlike the other handlers, this one does not check for a null instance.
                this.ReferenceInstance.SetParameterValue("$Area", this.Area);
            }
        }

        #endregion

        #region IExternalizableExtension Members

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            // A placeholder string is read so the field layout stays in step with Write.
            reader.Read<string>("Dummy");

            IList<ParameterRecord> parameters;
            ReferenceInstance = reader.ReadReferenceInstance(Identifier, out parameters);

            // Parameters are kept and not applied yet, because they may refer to entities that are
            // not loaded.
            this.parameters = parameters;
        }

        IList<ParameterRecord> parameters;

        public virtual void ReadComplete()
        {
            // Handle external rules after all entity from other packages are read completely
            ReferenceInstance.SetInstanceParameters(parameters);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // An empty placeholder is written so the layout matches the matching read in Read.
            writer.Write<string>("Dummy", string.Empty);

            writer.WriteReferenceInstance(ReferenceInstance);
        }

        /// <summary>
        /// Gets the serviceHandler port.
        /// </summary>
        /// <returns>The port.</returns>
        public virtual string GetPort()
        {
            // No Port information for elements other than Server, so default returns as NULL.
            return null;
        }

        /// <summary>
        /// Determines whether this instance is deployed.
        /// </summary>
        /// <returns><c>true</c> if this instance is deployed; otherwise, <c>false</c></returns>
        public virtual bool IsDeployed()
        {
            // Derived handlers override this; by default a handler reports itself as not deployed.
            return false;
        }

        #endregion
    }
}
