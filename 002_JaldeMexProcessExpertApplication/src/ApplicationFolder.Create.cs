/*
 * Creates child folders and instances under an application folder, and removes instances whose
 * template can no longer be resolved. The public creation methods first call LockForModification
 * and check that the identifier is unique. They then hand off to private internal methods that
 * build the object, attach it, refresh the matching area and, for some paths, send a notification.
 * Instance creation commits one unit to ApplicationSizeLicenseTransactionManager before adding the
 * instance. It then sets the $Name parameter while SkipInstanceIdentifierUniqueness is true, and
 * resets that flag in a finally block. CleanupFolder walks the whole folder tree recursively.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.Application.Licensing;
using JaldeMex.ProcessExpert.Application.Source.Model;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;

namespace JaldeMex.ProcessExpert.Application
{
    public partial class ApplicationFolder : Folder, IPastable, IMultiExportable, IExternalizeServiceProvider, IInternalizeServiceProvider, IProvideMultitargetDeleteInputHandler
    {
        private static object lockObject = new object();

        /// <summary>
        /// Uniqueness is checked only against the direct child folders of this folder. On a
        /// duplicate, the message from IsUnique is appended after a newline in the thrown
        /// exception. folderIndex is the position passed to InsertFolder.
        /// </summary>
        public ApplicationFolder CreateFolder(string identifier, int folderIndex)
        {
            // Runs before the uniqueness check, so both the check and the insertion happen after
            // the lock is taken.
            this.LockForModification(this.Identifier);
            string message;
            bool isFolderUnique = ValidationExtensions.IsUnique(identifier, this.Folders, f => f.Identifier, out message);
            if (!isFolderUnique)
            {
                string newIdentifierExceptionMessage = string.Format(CultureInfo.InvariantCulture, "Cannot create folder. {0}{1}", Environment.NewLine, message);
                throw new IdentifierNotValidException(null, newIdentifierExceptionMessage);
            }
            return CreateFolderInternal(identifier, folderIndex);
        }

        /// <summary>
        /// Inserts at a given position and sends no notification, unlike the overload that takes an
        /// action.
        /// </summary>
        private ApplicationFolder CreateFolderInternal(string identifier, int folderIndex)
        {
            ApplicationFolder newFolder = new ApplicationFolder(identifier);
            this.InsertFolder(newFolder, folderIndex);
            this.UpdateFolderArea(newFolder);

            return newFolder;
        }

        /// <summary>
        /// Appends the folder through AddFolder. With a null action no notification is sent.
        /// "Paste" and "Create" produce "X is pasted" and "X is created"; any other non-null action
        /// is still sent, but with an empty message.
        /// </summary>
        private ApplicationFolder CreateFolderInternal(string identifier, string action = null)
        {
            ApplicationFolder newFolder = new ApplicationFolder(identifier);
            AddFolder(newFolder);
            string message = string.Empty;

            var fullPath = newFolder.FullPath;

            if (action != null)
            {
                switch (action)
                {
                    case "Paste":
                        message = string.Format(CultureInfo.InvariantCulture, "{0} is pasted", newFolder.Identifier);
                        break;
                    case "Create":
                        message = string.Format(CultureInfo.InvariantCulture, "{0} is created", newFolder.Identifier);
                        break;
                    default:
                        break;
                }
                // Trim removes backslashes only at the ends, so "\Root\A\" becomes "Root\A" and
                // the inner separators stay.
                fullPath = fullPath.Trim(Convert.ToChar(@"\", CultureInfo.InvariantCulture));
                NotificationHelper.SendNotification(action, fullPath, message, "Folder");
            }

            this.UpdateFolderArea(newFolder);
            return newFolder;
        }

        public override Instance CreateInstance(string templateIdentifier, string templateVersion, string uniqueIdentifier = null)
        {
            return CreateInstance(templateIdentifier, templateVersion, hierarchical: true, uniqueIdentifier: uniqueIdentifier);
        }

        /// <summary>
        /// The uniqueness check uses the computed identifier, not the raw name, and is scoped to
        /// templateIdentifier. With hierarchical false, the two are the same.
        /// </summary>
        public ApplicationInstance CreateInstance(string templateIdentifier, string templateVersion, string name, bool hierarchical)
        {
            this.LockForModification(this.Identifier);
            string instanceIdentifier = CreateInstanceIdentifier(name, hierarchical);

            bool isInstanceIdentifierUnique = IdentifierManager.IsInstanceIdentifierUnique(instanceIdentifier, templateIdentifier);
            if (!isInstanceIdentifierUnique)
            {
                string newIdentifierExceptionMessage = "Not able to create instance." + Environment.NewLine + "Identifier is not unique.";
                throw new IdentifierNotValidException(instanceIdentifier, newIdentifierExceptionMessage);
            }
            return CreateInstanceInternal(templateIdentifier, templateVersion, name, hierarchical);
        }

        /// <summary>
        /// Performs no up-front uniqueness check. If setting $Name throws
        /// IdentifierNotValidException, the callback sets success to false. The instance is still
        /// added and returned through the out parameter, and no notification is sent.
        /// </summary>
        internal bool TryCreateInstance(string templateIdentifier, string templateVersion, string name, bool hierarchical, out ApplicationInstance instance)
        {
            this.LockForModification(this.Identifier);
            this.CreateInstanceIdentifier(name, hierarchical);
            bool success = true;
            instance = CreateInstanceInternal(templateIdentifier, templateVersion, name, hierarchical, () =>
                {
                    success = false;
                });
            return success;
        }

        /// <summary>
        /// The naming rule from InstanceIdentifierProvider is consulted only for hierarchical
        /// identifiers; otherwise the name is returned unchanged.
        /// </summary>
        internal string CreateInstanceIdentifier(string name, bool hierarchical)
        {
            IInstanceNamingRule namingRule = InstanceIdentifierProvider.Get();
            string instanceIdentifier = name;
            if (hierarchical)
            {
                instanceIdentifier = namingRule.CalculateInstanceIdentifier(this, name);
            }
            return instanceIdentifier;
        }

        /// <summary>
        /// When uniqueIdentifier is null, IdentifierManager generates the name. A caller-supplied
        /// name gets the same uniqueness check as the explicit-name overload.
        /// </summary>
        public ApplicationInstance CreateInstance(string templateIdentifier, string templateVersion, bool hierarchical, string uniqueIdentifier = null)
        {
            this.LockForModification(this.Identifier);
            string name;
            if (uniqueIdentifier == null) {
                name = IdentifierManager.GetInstanceUniqueName(this, templateIdentifier, hierarchical);
            } else {
                name = uniqueIdentifier;
                string instanceIdentifier = CreateInstanceIdentifier(name, hierarchical);
                if (!IdentifierManager.IsInstanceIdentifierUnique(instanceIdentifier, templateIdentifier))
                {
                    string newIdentifierExceptionMessage = "Not able to create instance." + Environment.NewLine + "Identifier is not unique.";
                    throw new IdentifierNotValidException(instanceIdentifier, newIdentifierExceptionMessage);
                }
            }

            return CreateInstanceInternal(templateIdentifier, templateVersion, name, hierarchical);
        }

        /// <summary>
        /// The order is: set the flag, construct the instance, commit the license unit, attach the
        /// instance, then set its name. Because of this order, a failure while naming leaves the
        /// instance attached and the license unit committed.
        /// </summary>
        private ApplicationInstance CreateInstanceInternal(string templateIdentifier, string templateVersion, string name, bool hierarchical, Action exceptionHandler = null)
        {
            SkipInstanceIdentifierUniqueness = true;

            ApplicationInstance instance = new ApplicationInstance(templateIdentifier, templateVersion, hierarchical);
            ApplicationSizeLicenseTransactionManager.Commit(1);
            this.AddInstance(instance);

            bool skipNotification = false;
            try
            {
                // Naming is the only step inside the try, so only an IdentifierNotValidException
                // raised here changes the outcome.
                instance.SetParameterValue("$Name", name);
            }
            catch (IdentifierNotValidException)
            {
                skipNotification = true;
                if (exceptionHandler != null)
                {
                    exceptionHandler();
                }
                else
                {
                    // A bare throw keeps the original stack trace; the finally block still runs
                    // before the exception leaves.
                    throw;
                }
            }
            finally
            {
                // Runs on both success and failure, so the area update and the flag reset always
                // happen. The creation notification is sent only when naming succeeded.
                UpdateInstanceArea(instance);
                SkipInstanceIdentifierUniqueness = false;
                string path = instance.FullPath;
                path = path.Trim(Convert.ToChar(@"\", CultureInfo.InvariantCulture));

                if (!skipNotification)
                {
                    string message = string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) is created", instance.Identifier, templateIdentifier, templateVersion);
                    NotificationHelper.SendNotification("Create", path, message, "Instance");
                }
            }

            return instance;
        }
        public void CleanupFolder()
        {
            RemoveCorruptedInstances(this);
        }

        /// <summary>
        /// Depth-first: instances in this folder are handled before its child folders. Broken
        /// instances are collected and deleted after the loop rather than during it, so
        /// folder.Instances is not changed while it is being enumerated.
        /// </summary>
        private void RemoveCorruptedInstances(Folder folder)
        {
            List<Instance> collection = new List<Instance>();
            foreach (Instance instance in folder.Instances)
            {
                try
                {
                    // The value is discarded. Reading Template serves only to raise
                    // EntityNotFoundException when the template is missing.
                    var template = instance.Template;
                }
                catch (EntityNotFoundException)
                {
                    collection.Add(instance);
                }
            }
            folder.DeleteInstances(collection);
            foreach (Folder childFolder in folder.Folders)
            {
                RemoveCorruptedInstances(childFolder);
            }
        }

    }
}
