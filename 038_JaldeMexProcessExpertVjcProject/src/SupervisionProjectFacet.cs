/*
 * Holds the equipment generation type and equipment name for a supervision assignment of an
 * instance facet, and keeps those facets in step with changes elsewhere. Two subscribed static
 * handlers react to instance and folder change messages. They find the affected facets through the
 * data provider, lock each one and pass the change to a virtual hook that subclasses override.
 * They then refresh the progress state of the owning containers and, for instance changes, of
 * their projects. RefreshTemplate reports whether the facet was built from an older template
 * version, and DeleteAssignmentsUpdateInfo queues deletion of the facet's generated records in a
 * bulk update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [Persistible]
    public class SupervisionProjectFacet : ProjectFacet
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Persistent]
        EquipmentGenerationType equipmentGenerationType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Persistent]
        string equipmentName;

        public SupervisionProjectFacet(JaldeMex.ProcessExpert.Application.InstanceFacet instanceFacet)
            : base(instanceFacet)
        {
            // Because the field starts as null, assigning string.Empty through the property counts
            // as a change and raises OnModified.
            EquipmentName = string.Empty;
        }

        protected SupervisionProjectFacet()
        {
            EquipmentName = string.Empty;
        }

        /// <summary>
        /// The setter raises OnModified with the new and old value only when the value actually
        /// changes; assigning the same value does nothing.
        /// </summary>
        [Persistent]
        public EquipmentGenerationType EquipmentGenerationType
        {
            get 
            {
                return equipmentGenerationType; 
            }
            set 
            {
                if (equipmentGenerationType != value)
                {
                    var old_value = equipmentGenerationType; 
                    equipmentGenerationType = value; 
                    OnModified("EquipmentGenerationType", value, old_value, false);
                }
            }
        }

        [Persistent]
        public string EquipmentName
        {
            get 
            {
                return equipmentName; 
            }
            set 
            { 
                if (equipmentName != value)
                {
                    var old_value = equipmentName; 
                    equipmentName = value;
                    OnModified("EquipmentName", value, old_value, false);
                }
            }
        }

        /// <summary>
        /// Returns the Instance.
        /// </summary>
        public Instance ProjectFacetInstance
        {
            // Null when the facet is not attached to an instance facet.
            get
            {
                if (InstanceFacet != null)
                {
                    return InstanceFacet.Instance;
                }

                return null;
            }
        }

        /// <summary>
        /// Compares the stored TemplateVersion string with the current Version of the instance
        /// facet's template; when they differ it refreshes the element values and returns true,
        /// otherwise it returns false and changes nothing. InstanceFacet must be set and its
        /// template must be a BaseTemplate, or the comparison throws.
        /// </summary>
        public virtual bool RefreshTemplate(VjcBulkUpdate updates)
        {
            bool isProjecFacetObsolete = false;
            
            if(this.TemplateVersion != ((BaseTemplate)InstanceFacet.Template).Version.ToString())
            {
                UpdateElementValues();
                isProjecFacetObsolete = true;
            }

            return isProjecFacetObsolete;
        }

        /// <summary>
        /// This function just update the bulk information for deletion. 
        /// </summary>
        /// <param name="updates"></param>
        public void DeleteAssignmentsUpdateInfo(VjcBulkUpdate updates)
        {
            foreach (ElementData genData in GeneratedData)
            {
                // Each generated element is queued for deletion, by its key as an
                // invariant-culture string, in the update table chosen by its class name.
                UpdateTable updateTable = updates.GetUpdateTable(VjcObjectModelHelper.GetUpdateTableName(genData.ClassName));

                // The eqparam table is given a three-column key of NAME, CLUSTER and EQUIP before
                // the delete is queued.
                if (updateTable.TableName.Equals("eqparam"))
                {
                    updateTable.TableKey = new DbfKeyCollection() { "NAME", "CLUSTER", "EQUIP" };
                }

                updateTable.DeleteRecords.Add(genData.Key.ToString(CultureInfo.InvariantCulture));
                updates.UpdateFacetsInformation(genData.Key, false);
            }
            DataProjectFacetHelper.DeleteItemName(this, updates, null);
        }

        [Subscribe(Source = typeof(ApplicationInstance), Message = typeof(EntityChange))]
        public static void InstanceChange(ApplicationInstance instance, EntityChange changeInfo)
        {
            if (changeInfo.State != EntityState.Modified)
            {
                return;
            }

            var hierarchyChanged = changeInfo.PropertyChanges.OfType<PropertyChange>().Any(prop => prop.Name == "Parent" || prop.Name == "Area");
            if (!hierarchyChanged)
            {
                return;
            }

            // Every supervision facet whose InstanceKey equals the changed instance's key is
            // locked, updated through its hook, and has its parent container collected once.
            var supervisionProjectFacets = SvcExecutionContext.Current.DataProvider.Where<SupervisionProjectFacet>("InstanceKey = ?", new object[] { instance.Key });
            List<Container> containers = new List<Container>();
            if (supervisionProjectFacets != null && supervisionProjectFacets.Any())
            {
                foreach (var supervisionProjectFacet in supervisionProjectFacets)
                {
                    supervisionProjectFacet.LockForModification(supervisionProjectFacet.Identifier);
                    supervisionProjectFacet.UpdateOnInstanceChange(instance, changeInfo);
                    // get containers to update its progress
                    if (!containers.Contains(supervisionProjectFacet.Parent))
                    {
                        containers.Add(supervisionProjectFacet.Parent);
                    }
                }
            }

            if (containers.Count > 0)
            {
                // update progressstate at container level
                List<JaldeMex.ProcessExpert.Project.Project> projects = new List<JaldeMex.ProcessExpert.Project.Project>();
                // Each distinct container is refreshed once, and each distinct project once after
                // all containers are done; for example two facets in one container lead to a
                // single container refresh.
                foreach (Container container in containers)
                {
                    container.UpdateProgressState(container);
                    if (!projects.Contains(container.ParentProject))
                    {
                        projects.Add(container.ParentProject);
                    }
                }

                // update progressstate at project level
                projects.ForEach((x) => x.UpdateProgressState(null));
            }
        }

        /// <summary>
        /// Empty hook called after the facet is locked; subclasses override it to react to a Parent
        /// or Area change of the instance.
        /// </summary>
        protected virtual void UpdateOnInstanceChange(ApplicationInstance instance, EntityChange changeInfo)
        {
        }

        protected virtual void UpdateOnFolderChange(ApplicationFolder folder, FolderData changeInfo)
        {
        }

        [Subscribe(Source = typeof(ApplicationFolder), Message = typeof(FolderData))]
        public static void FolderChange(ApplicationFolder folder, FolderData folderData)
        {
            var affectedFolderInstance = folder.GetHierarchicalInstances;
            var effectedFacets = affectedFolderInstance.Cast<ApplicationInstance>().Where(instance => instance.IsAssigned)
                                  .SelectMany(instance => instance.Facets
                                      .Select(instanceFacet => SvcExecutionContext.Current.DataProvider.Where<SupervisionProjectFacet>("InstanceFacet = ?", new object[] { instanceFacet }))
                                      .SelectMany((affectedFacets) => affectedFacets));

            foreach (var supervisionProjectFacet in effectedFacets)
            {
                supervisionProjectFacet.LockForModification(supervisionProjectFacet.Identifier);
                supervisionProjectFacet.UpdateOnFolderChange(folder, folderData);
                supervisionProjectFacet.Parent.UpdateProgressState(null);
            }
        }
    }
}
