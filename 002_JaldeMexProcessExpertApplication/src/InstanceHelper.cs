using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using System.Globalization;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;


namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Helpers for instance notifications, external references and folder hierarchies.
    /// </summary>
    public static class InstanceHelper
    {
        /// <summary>
        /// Notifies the uniqueness violation.
        /// </summary>
        /// <param name="instance">The instance.</param>
        public static void NotifyUniquenessViolation(this JaldeMex.ProcessExpert.Instantiation.Instance instance)
        {
            // The instance's Template must be non-null, because its version is used in the header
            // text.
            string header = InstanceHelper.GetNotificationDisplayInstanceIdentifier(instance.Identifier, instance.TemplateIdentifier, instance.Template.Version.ToString());

            // The invariant culture keeps the logged and notified text the same under every
            // locale.
            string content = string.Format(CultureInfo.InvariantCulture, "Instance {0} is created with non unique element identifier. Update the identifier of this instance or modify the template logic.", header);

            NotificationHelper.SendNotification("Create", instance.FullPath, content, "Instance");

            SvcExecutionContext.Current.ServiceHub.Logger.Warn(content);
        }

        /// <summary>
        /// Gets the display string of an instance for notifications.
        /// </summary>
        /// <param name="identifier">The instance identifier.</param>
        /// <param name="templateIdentifier">The template identifier.</param>
        /// <param name="templateVersion">The template version.</param>
        /// <returns></returns>
        public static string GetNotificationDisplayInstanceIdentifier(string identifier, string templateIdentifier, string templateVersion)
        {
            string headerString = string.Empty;
            // With an empty identifier the header omits it. For example, ("", "Pump", "2") gives
            // "(Pump [2])" and ("P1", "Pump", "2") gives "P1 (Pump [2])".
            if (string.IsNullOrEmpty(identifier))
            {
                headerString = "({1} [{2}])";
            }
            else
            {
                headerString = "{0} ({1} [{2}])";
            }

            return string.Format(CultureInfo.InvariantCulture, headerString, identifier, templateIdentifier, templateVersion);
        }

        /// <summary>
        /// Gets the parent folders of the instances in the difference list so removed folders can be destroyed.
        /// The future difference list data may be used instead as well.
        /// </summary>
        /// <param name="instances">The list of instances in the difference list.</param>
        /// <returns></returns>
        public static List<ApplicationFolder> GetParentFolders(IList<ApplicationInstance> instances)
        {
            List<ApplicationFolder> parents = new List<ApplicationFolder>();
            // Each distinct parent is walked up to its topmost folder just below the
            // ApplicationRoot. Instances in different subfolders of one top folder therefore yield
            // that top folder once.
            foreach (var folder in instances.Select(item => item.Parent).Distinct())
            {
                var currentFolder = folder;

                // The loop compares the exact type, so a subclass of ApplicationRoot does not stop
                // the walk. If a parent is null, the loop stops there.
                while (currentFolder.Parent != null && currentFolder.Parent.GetType() != typeof(ApplicationRoot))
                {
                    currentFolder = currentFolder.Parent;
                }
                // The "as" cast adds null when the top node is not an ApplicationFolder.
                parents.Add(currentFolder as ApplicationFolder);
            }

            var distinctParents = parents.Distinct();

            return distinctParents.ToList();
        }

        /// <summary>
        /// Gets the parent folders' hierarchy of the instances in the difference list so removed folders can be destroyed.
        /// The future difference list data may be used instead as well
        /// </summary>
        /// <param name="instances">The list of instances in the difference list.</param>
        /// <returns></returns>
        public static List<Int64> GetParentFoldersHierarchy(IList<ApplicationInstance> instances)
        {
            // Collects each distinct parent folder key together with the keys of all its
            // ancestors, stopping below the root. Keys shared between branches are removed by
            // Distinct.
            List<Int64> folderKeys = new List<Int64>();
            foreach (var folder in instances.Select(item => item.Parent).Distinct())
            {
                folderKeys.Add(folder.Key);
                GetParentFolderHierarchy(folderKeys, folder);
            }

            var folders = folderKeys.Distinct();

            return folders.ToList();
        }

        /// <summary>
        /// Gets the parent folder hierarchy.
        /// </summary>
        /// <param name="folderKeys">The folder keys.</param>
        /// <param name="folder">The folder.</param>
        private static void GetParentFolderHierarchy(List<Int64> folderKeys, Folder folder)
        {
            // Unlike GetParentFolders, this stop test uses "is", so subclasses of ApplicationRoot
            // also end the recursion.
            if (folder.Parent != null && !(folder.Parent is ApplicationRoot))
            {
                folderKeys.Add(folder.Parent.Key);
                GetParentFolderHierarchy(folderKeys, folder.Parent);
            }
        }

        /// <summary>
        /// Removes the external reference of the instance.
        /// </summary>
        /// <param name="instance"></param>
        public static void RemoveExternalReference(this Instance instance)
        {
            //removing the reference of the instance from asset workspace
            foreach (AssetWorkSpace workspace in SvcExecutionContext.Current.DataProvider.All<AssetWorkSpace>().Where(workspace => workspace.ApplicationInstances.Contains(instance)))
            {
                // The loop removes from each workspace's own ApplicationInstances collection, not
                // from the query being enumerated.
                workspace.ApplicationInstances.Remove(instance);
            }
        }

        /// <summary>
        /// Returns the linked and assigned Instances
        /// </summary>
        /// <param name="instance"></param>
        public static List<Int64> GetLinkedAndAssignedInstances(ApplicationInstance instance)
        {
            // Returns the keys of link destinations that are other ApplicationInstances marked as
            // assigned.
            return instance.InterfaceLinks.Where(l => IsLinkedAndAssigned(l.DestinationInstance, instance)).Select(l => l.DestinationInstance.Key).ToList();
        }

        private static bool IsLinkedAndAssigned(Instance linkedInstance, Instance instance)
        {
            ApplicationInstance linkedAppInstance = linkedInstance as ApplicationInstance;
            // Self-links and destinations that are not ApplicationInstances are excluded.
            if (linkedInstance != instance && linkedAppInstance != null)
            {
                return linkedAppInstance.IsAssigned;
            }
            return false;
        }
    }
}
