namespace JaldeMex.ProcessExpert.Templatization
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Core;
    using Data;
    using Data.Externalization;
    using Commands;
    using Commands.Generic;
    using Events;
    using Facets;
    using FoundationEssentials;
    using FoundationEssentials.ClientNotification;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Messaging;
    using FoundationEssentials.Services;
    using FoundationServices;
    using FoundationUtils;
    using FoundationUtils.Configuration;
    using Repository;
    using Systems;
    using Transient;

    /// <summary>
    /// Core Template domain
    /// </summary>
    [SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
    public static class Domain
    {
        /// <summary>
        /// This is the maximum permissible number of template batches for an update
        /// </summary>
        private static readonly int commitTemplatesSize = 100;

        /// <summary>
        /// This is the maximum number of times we'll try to reload the file
        /// </summary>
        private const int maxNumOfRetryLoadingFile = 3;

        /// <summary>
        /// Dictionary of active templates that are being saved.
        /// </summary>
        private static Dictionary<KeyValuePair<string, Version>, Guid> activeTemplatesForSave = new Dictionary<KeyValuePair<string, Version>, Guid>();

        /// <summary>
        /// Gets or sets list of templates for update
        /// </summary>
        private static List<BaseTemplate> BaseTemplatesListToPublish { get; set; }

        /// <summary>
        /// Serializes folder updates that share the list of templates to publish.
        /// </summary>
        private static readonly object publishListLock = new object();

        #region Updates

        /// <summary>
        /// Updates folder templates
        /// </summary>
        /// <param name="folder">folder that needs to be updated</param>
        /// <param name="catalog">template catalog</param>
        /// <param name="isAutODeferred">is auto deferred checkbox checked or not in dialog</param>
        /// <returns>Returns list of templates to be updated</returns>
        public static UpdateFolderTemplatesResult UpdateFolderTemplates(Group folder, XElement catalog, bool isAutODeferred)
        {
            var updateFolderTemplateResult = new UpdateFolderTemplatesResult();
            IMultiCommitContextScope multiCommitScope = null;
            NotificationHelper.SendNotification("Update", "Global Templates", "Update", "Template", true);
            
            // Starts the Template activity report
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            Monitor.Enter(publishListLock);
            try
            {
                // The static list collects every template updated in this call so that one
                // combined update event can be published at the end. It is shared by all callers
                // of the class, and PublishUpdate sets it to null afterwards.
                BaseTemplatesListToPublish = new List<BaseTemplate>();

                var templateIds = catalog.XPathSelectElements("./TopLevelTemplates/Templates").ToList();
                
                // Above 100 templates the work is split into chunks of 100, each run in its own
                // transaction of one multi-commit scope, so a failure affects only its own chunk.
                // With 250 entries there are three transactions, of 100, 100 and 50 templates.
                if (templateIds.Count() > commitTemplatesSize)
                {
                    // Split into chunks
                    var templatesLists = SplitList(templateIds);
                    multiCommitScope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(SvcExecutionContext.Current.DataProvider.Database, SvcExecutionContext.Current.Info);

                    foreach (var templatesList in templatesLists)
                    {
                        multiCommitScope.ExecuteTransaction(() =>
                        {
                            UpdateFolderTemplates(templatesList, updateFolderTemplateResult, isAutODeferred, false);
                        });
                    }
                }
                else
                {
                    UpdateFolderTemplates(templateIds, updateFolderTemplateResult, isAutODeferred, false);
                }

                // After a lengthy operation disable the activity report progress display
                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();

                // Publishing runs after all chunks are done. When chunking was used, it runs in
                // one more transaction of the same scope, so the event is committed together with
                // its own unit of work.
                if (BaseTemplatesListToPublish.Any())
                {
                    if (multiCommitScope != null)
                    {
                        multiCommitScope.ExecuteTransaction(() => { PublishUpdate(); });
                    }
                    else
                    {
                        PublishUpdate();
                    }
                }
            }
            finally
            {
                Monitor.Exit(publishListLock);

                // The scope is disposed even when a chunk throws. It exists only when more than
                // 100 templates were listed.
                if (multiCommitScope != null)
                {
                    multiCommitScope.Dispose();
                }
            }
            
            // Complete the Template activity report
            if (updateFolderTemplateResult.isWarning)
            {
                updateFolderTemplateResult.IsSuccess = true;
                SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
            }
            else if (updateFolderTemplateResult.isError)
            {
                updateFolderTemplateResult.IsSuccess = false;
                SvcExecutionContext.Current.AuditProvider.Failed("Completed with errors");
            }
            else
            {
                updateFolderTemplateResult.IsSuccess = true;
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }

            return updateFolderTemplateResult;
        }

        /// <summary>
        /// Publishes one update event for all collected templates and then drops the list. A second
        /// call before UpdateFolderTemplates runs again would find the list null.
        /// </summary>
        private static void PublishUpdate()
        {
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(Root.Instance, new TemplateCreatedEvent(BaseTemplatesListToPublish, TemplateAction.Update) { Compile = true });
            BaseTemplatesListToPublish.Clear();
            BaseTemplatesListToPublish = null;
        }

        /// <summary>
        /// updating the folder templates
        /// </summary>
        /// <param name="templatesList">templates list</param>
        /// <param name="result">result of update</param>
        /// <param name="isAutoDeferred">is it auto deferred</param>
        /// <param name="isTemplateUpdate">is it a template update</param>
        private static void UpdateFolderTemplates(IEnumerable<XElement> templatesList, UpdateFolderTemplatesResult result, bool isAutoDeferred, bool isTemplateUpdate)
        {
            // Entries with no TemplateID attribute, or an empty one, are skipped without any
            // message.
            foreach (XElement templates in templatesList)
            {
                var idValue = templates.Attribute("TemplateID")?.Value;
                if (!string.IsNullOrEmpty(idValue))
                {
                    try
                    {
                        UpdateTemplate(templates, idValue, true, isAutoDeferred, isTemplateUpdate, true, result);
                    }
                    catch (ConcurrentUsageException)
                    {
                        // The lookup uses "//", so it searches the whole document that the entry
                        // belongs to, not only this entry.
                        var currentTemplate = templates.XPathSelectElement(string.Format(CultureInfo.InvariantCulture, "//Template[@ID = '{0}']", idValue));
                        var identifierNode = currentTemplate.XPathSelectElement("Identifier");
                        var versionNode = currentTemplate.XPathSelectElement("Version");
                        result.AddWarningMessage($"Template '{identifierNode.Value}', version '{versionNode.Value}' is locked, skipped update");
                        result.isWarning = true;
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// split templates list
        /// </summary>
        /// <typeparam name="T">Generic T type</typeparam>
        /// <param name="items">List</param>
        /// <returns>Returns list after after split each chunk of size of commitTemplateSize of 100</returns>
        private static IEnumerable<IEnumerable<T>> SplitList<T>(List<T> items)
        {
            // GetRange copies each slice, so every chunk has at most commitTemplatesSize items and
            // the last one holds the remainder. For example, 230 items give 100, 100 and 30. An
            // empty list yields no chunks.
            for (var i = 0; i < items.Count; i += commitTemplatesSize)
            {
                yield return items.GetRange(i, Math.Min(commitTemplatesSize, items.Count - i));
            }
        }

        /// <summary>
        /// Updates a templates when a dependency is updated
        /// </summary>
        /// <param name="template">the template</param>
        /// <param name="catalog">catalog of templates</param>
        /// <param name="isAutoDeferred">if auto deferred</param>
        /// <param name="isTemplateUpdate">if it is a template update</param>
        public static void UpdateTemplate(Entity template, XElement catalog, bool isAutoDeferred, bool isTemplateUpdate)
        {
            // The hierarchy is locked before any template is read or saved. The isTemplateUpdate
            // argument is not passed on: the inner call always receives true.
            HierarchyLockingExtension.LockHierarchy(Root.Instance, "Update Template");
            UpdateTemplate(catalog, Value.Format(template.Key), true, isAutoDeferred, true);
        }

        /// <summary>
        /// update template
        /// </summary>
        /// <param name="catalog">Catalog info</param>
        /// <param name="id">Template id</param>
        /// <param name="isRootElement">is root element or not</param>
        /// <param name="isAutoDeferred">is auto deferred or not</param>
        /// <param name="isTemplateUpdate">is template update or not</param>
        /// <param name="isFolderTemplatesUpdate">is folder templates update or not</param>
        /// <param name="result">operation result</param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseGeneralExceptionTypes", Justification = "Supression is OK here")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required")]
        public static void UpdateTemplate(XElement catalog, string id, bool isRootElement, bool isAutoDeferred, bool isTemplateUpdate, bool isFolderTemplatesUpdate = false, UpdateFolderTemplatesResult result = null)
        {
            var xmlTemplate = catalog.XPathSelectElement(string.Format(CultureInfo.InvariantCulture, "//Template[@ID = '{0}']", id));
            var identifier = xmlTemplate.XPathSelectElement("Identifier");
            var version = xmlTemplate.XPathSelectElement("Version");
            var xmlState = xmlTemplate.XPathSelectElement("State");
            var newVersion = xmlTemplate.XPathSelectElement("NewVersion");
            var xmlNewState = xmlTemplate.XPathSelectElement("NewState");
            var path = xmlTemplate.XPathSelectElement("Path");

            try
            {
                if (newVersion != null)
                {
                    var vers = Value.Parse<Version>(newVersion.Value);
                    // A new version is accepted only when Major is 1 to 99, Minor is at most 99
                    // and Build is at most 9999, and the version is not 0.0.0. For example,
                    // 100.0.0 and 1.0.10000 are rejected. A parse failure is caught by the same
                    // handler as this exception.
                    if (vers == new Version("0.0.0") || vers.Major > 99 || vers.Major < 1 || vers.Minor > 99 || vers.Build > 9999)
                    {
                        throw new InvalidOperationException("The current template has an invalid version. Please enter a new version");
                    }
                }
            }
            catch (Exception)
            {
                // In a folder update, an invalid version skips only this template and records a
                // warning. In a single-template update it aborts with an exception.
                if (isFolderTemplatesUpdate)
                {
                    NotificationHelper.SendNotification("Not successful", identifier.Value, identifier.Value + " has Invalid version", identifier.Value, false);
                    if (result != null)
                    {
                        result.AddWarningMessage($"Template '{identifier.Value}', with '{version.Value}' has an invalid version, skipped update");
                        result.isWarning = true;
                    }
                    return;
                }

                throw new InvalidOperationException("The current template has an invalid version. Please enter a new version");
            }

            var templates = SvcExecutionContext.Current.DataProvider.Where<BaseTemplate>("Identifier = ?", identifier.Value).ToList();
            // This branch is taken when there is no new version, or when a template with this
            // identifier already has the requested new version. Either way, nothing is saved for
            // this entry.
            if (newVersion == null || templates.FirstOrDefault(t => t.Version == Value.Parse<Version>(newVersion.Value)) != null)
            {
                if (isRootElement)
                {
                    // When NewVersion is missing, the messages show an empty new version.
                    NotificationHelper.SendNotification("Not successful", identifier.Value, string.Format(CultureInfo.InvariantCulture, "{0} with new version {1} already exists \n", identifier.Value, newVersion?.Value), identifier.Value, false);
                    NotificationHelper.SendNotification("Not successful", identifier.Value, string.Format(CultureInfo.InvariantCulture, "{0} in the path \\{1} is not updated. {2}", Helper.Format(identifier.Value, version.Value.ToString()), path.Value, string.Format(CultureInfo.InvariantCulture, "{0} with new version {1} already exists \n", identifier.Value, newVersion?.Value)));
                    if (isFolderTemplatesUpdate)
                    {
                        if (result != null)
                        {
                            result.AddWarningMessage($"{String.Format(CultureInfo.InvariantCulture, "{0} in the path \\{1} is not updated. {2}", Helper.Format(identifier.Value, version.Value.ToString()), path.Value, String.Format(CultureInfo.InvariantCulture, "{0} with new version {1} already exists \n", identifier.Value, newVersion?.Value))}");
                            result.isWarning = true;
                        }
                        return;
                    }

                    // Outside a folder update, a conflict on the root template cancels the whole
                    // operation. A conflict on a dependency instead falls through to
                    // ValidateVersion below.
                    throw new OperationCanceledException(string.Format(CultureInfo.InvariantCulture, "{0} with new version {1} already exists \n", identifier.Value, newVersion?.Value));
                }

                if (newVersion != null)
                {
                    ValidateVersion(version, newVersion, identifier, result, isFolderTemplatesUpdate);
                }
            }
            else
            {
                // Dependencies must move to a strictly higher version. The root template skips
                // this check here because the existence check above has already passed for it.
                if (!isRootElement)
                {
                    ValidateVersion(version, newVersion, identifier, result, isFolderTemplatesUpdate);
                    if (isFolderTemplatesUpdate && new Version(version.Value).CompareTo(new Version(newVersion.Value)) >= 0)
                    {
                        return;
                    }
                }

                // Dependencies are a comma-separated list of catalog IDs. A missing element is
                // treated as an empty list, and empty entries are dropped.
                var dependencies = (xmlTemplate.Element("Dependencies") ?? new XElement("Dependencies", new XText(string.Empty))).Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Dependencies are updated depth-first, before the template that uses them, so
                // that new references can point at the new versions.
                foreach (var dependency in dependencies)
                {
                    UpdateTemplate(catalog, dependency, false, isAutoDeferred, isTemplateUpdate, isFolderTemplatesUpdate, result);
                }

                // The template being replaced is found by its current catalog version. The state
                // it is given comes from the catalog before it is replicated.
                var baseTemplate = templates.First(t => t.Version == Value.Parse<Version>(version.Value));
                baseTemplate.State = Value.Parse<StateType>(xmlState.Value);

                var template = Helper.Replicate(baseTemplate);
                Root.SaveTemplate(template, template.Identifier, Value.Parse<Version>(newVersion.Value), xmlNewState != null ? Value.Parse<StateType>(xmlNewState.Value) : StateType.Standard, "Update", string.Format(CultureInfo.InvariantCulture, "Updated template from {0} to {1}", Helper.Format(baseTemplate), Helper.Format(template.Identifier, newVersion.Value)), Guid.NewGuid());

                SendBaseTemplateCreated(template, isFolderTemplatesUpdate);

                // Every folder that referenced the old version also gets a reference to the new
                // one.
                foreach (var group in Root.GetLocations(baseTemplate))
                {
                    if (isFolderTemplatesUpdate)
                    {
                        // In a folder update, existing references to this identifier are locked
                        // for deletion first. The comparison ignores case, so references to every
                        // version with the same identifier are locked.
                        foreach (var reference in group.Collect<Node>().OfType<Reference>().Where(r => r.Target != null && r.Target.Identifier.Equals(baseTemplate.Identifier, StringComparison.OrdinalIgnoreCase)))
                        {
                            reference.LockForDeletion(Helper.Format(reference.Target), "Update Template", true);
                        }

                        group.CreateReference(template, isFolderTemplatesUpdate);
                    }
                    else
                    {
                        group.CreateReference(template, isFolderTemplatesUpdate);
                    }
                }

                // The upgrade runs after the references are created. In a folder update its event
                // is postponed to the batched PublishUpdate call. Otherwise it is published right
                // away, one event per template.
                template.Upgrade(isAutoDeferred, isTemplateUpdate, isFolderTemplatesUpdate);
                if (isFolderTemplatesUpdate)
                {
                    if (template != null)
                    {
                        BaseTemplatesListToPublish.Add(template);
                    }
                }
                else
                {
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(Root.Instance, new TemplateCreatedEvent(new[] { template }, TemplateAction.Update) { Compile = true });
                }
            }
        }
        #endregion

        #region Duplicate
        /// <summary>
        /// Save Duplicated Template.
        /// </summary>
        /// <param name="template">Template to duplicate</param>
        /// <param name="catalog">catalog of current selection</param>
        /// <param name="locations">locations to set as parents of it</param>
        public static void SaveDuplicateTemplate(Entity template, XElement catalog, List<Entity> locations)
        {
            // Wait for the frame lock be released.
            new Core.Commands.MultitargetReleaseViewFrameLock
            {
                // Each location's view-frame lock is released before the hierarchy lock is taken.
                AllTargets = (from location in locations select (object)location).ToList<object>()
            }.Execute();
            HierarchyLockingExtension.LockHierarchy(Root.Instance, "Duplicate Template");
            Dictionary<string, List<Binding>> templateBindings = new Dictionary<string, List<Binding>>();
            List<BaseTemplate> duplicateTemplates = new List<BaseTemplate>();
            // The recursive duplicate fills duplicateTemplates and templateBindings. Templates
            // saved by it stay saved even if the user cancels below.
            SaveDuplicateTemplate(catalog, Value.Format(template.Key), null, null, duplicateTemplates, templateBindings);
            if (templateBindings.Any())
            {
                ObsoleteBindingInformation detailsForReplacedTemplates = new ObsoleteBindingInformation(template);
                foreach (KeyValuePair<string, List<Binding>> templateBinding in templateBindings)
                {
                    foreach (Binding binding in templateBinding.Value)
                    {
                        detailsForReplacedTemplates.ObsoleteBindings.Add(new ObsoleteBinding
                        {
                            BindingSource = GetBindingIdentifier(binding.Source),
                            BindingDestination = GetBindingIdentifier(binding.Destination),
                            TemplateIdentifier = templateBinding.Key
                        });
                    }
                }
                var cancellationReply = SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(detailsForReplacedTemplates) as Feedbacks.CommandFeedbackReply;
                // A missing reply counts as a cancel. Bindings that would become obsolete need an
                // explicit confirmation from the client.
                if (cancellationReply == null || cancellationReply.Cancel)
                {
                    // Get Template Identifer and notify the cancellation.
                    XElement xmlTemplate = catalog.XPathSelectElement(string.Format(CultureInfo.InvariantCulture, "//Template[@ID = '{0}']", Value.Format(template.Key)));
                    var identifier = xmlTemplate.XPathSelectElement("Identifier");
                    var version = xmlTemplate.XPathSelectElement("Version");
                    NotificationHelper.SendNotification("Duplicate", Helper.Format(identifier.Value, version.Value), Resources.Resources.DuplicateTemplateCancelMsg, "Template", false);
                    throw new DulicateTemplateCancelledException(Resources.Resources.DuplicateTemplateCancelMsg);
                }
            }
            // The created events are published only after the user has confirmed, one event per
            // duplicated template.
            foreach (var duplicateTemplate in duplicateTemplates)
            {
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(Root.Instance, new TemplateCreatedEvent(new[] { duplicateTemplate }, TemplateAction.Duplicate) { Compile = true });
            }
        }

        /// <summary>
        /// This method gets the Binding Identifier for a given entity.
        /// </summary>
        /// <param name="entity">Entity</param>
        /// <returns>Returns Binding Identifier</returns>
        private static string GetBindingIdentifier(object entity)
        {
            string bindingIdentifier;

            // InputValue is checked inside the Element branch, so it must be an Element as well.
            // Its binding identifier is its value rather than its identifier.
            var element = entity as Element;
            if (element != null)
            {
                var inputValue = entity as InputValue;
                bindingIdentifier = inputValue != null ? inputValue.Value : element.Identifier;
            }
            else
            {
                var member = entity as Member;
                if (member != null)
                {
                    bindingIdentifier = String.Format(CultureInfo.InvariantCulture, "{0}{1}", GetRelativePath(member, false, true), member.Identifier);
                }
                else
                {
                    var template = entity as BaseTemplate;
                    if (template != null)
                    {
                        bindingIdentifier = String.Format(CultureInfo.InvariantCulture, "{0} ({1})", template.Identifier, template.Version);
                    }
                    else
                    {
                        var group = entity as Group;
                        if (group != null)
                        {
                            bindingIdentifier = group.Identifier;
                        }
                        else
                        {
                            var reference = entity as Reference;
                            if (reference != null)
                            {
                                // A Reference is shown as the identifier and version of its
                                // target, for example "Pump (1.2.0)".
                                bindingIdentifier = String.Format(CultureInfo.InvariantCulture, "{0} ({1})", reference.Target.Identifier, reference.Target.Version);
                            }
                            else
                            {
                                // Any other entity type gives an empty identifier rather than an
                                // exception.
                                bindingIdentifier = string.Empty;
                            }
                        }
                    }
                }
            }

            return bindingIdentifier;
        }

        /// <summary>
        /// Gets the relative path of a member within its owner.
        /// </summary>
        /// <param name="member">The member</param>
        /// <param name="insertIdentifier">Whether the member identifier is inserted</param>
        /// <param name="withElementIdentifier">Whether the owner identifier is included</param>
        /// <returns>Returns the relative path</returns>
        private static string GetRelativePath(Member member, bool insertIdentifier, bool withElementIdentifier)
        {
            string relativePath;
            var compartment = member as Compartment;
            // A Compartment never adds its own identifier to the path, whatever insertIdentifier
            // is.
            var memberIdentifier = compartment != null ? string.Empty : insertIdentifier ? member.Identifier : string.Empty;
            // The path is built upward through the Complex chain until it reaches the owner. Inner
            // members are appended after a backslash, for example "Owner\Outer\Inner".
            if (member.Complex != null)
            {
                if (compartment != null)
                {
                    relativePath = GetRelativePath(member.Complex, true, withElementIdentifier);
                }
                else
                {
                    relativePath = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", GetRelativePath(member.Complex, true, withElementIdentifier), insertIdentifier ? member.Identifier : string.Empty);
                }
            }
            else if (withElementIdentifier)
            {
                if (memberIdentifier.Length == 0)
                {
                    // When there is no member identifier, the result still ends in a backslash
                    // unless insertIdentifier is set, for example "Owner\".
                    relativePath = insertIdentifier ? member.Owner.Identifier : String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", member.Owner.Identifier, string.Empty);
                }
                else
                {
                    relativePath = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}", member.Owner.Identifier, memberIdentifier);
                }
            }
            else
            {
                relativePath = memberIdentifier;
            }

            return relativePath;
        }

        private static void SaveDuplicateTemplate(XElement catalog, string id, string origParentId, BaseTemplate parent, List<BaseTemplate> duplicateTemplates, Dictionary<string, List<Binding>> templateBindings)
        {
            IEnumerable<XElement> xTemplates = catalog.XPathSelectElements(String.Format(CultureInfo.InvariantCulture, "//Template[@ID = '{0}']", id));

            // The same ID can appear several times when a template is a dependency of more than
            // one parent. The ParentID then picks the copy that belongs to the parent being
            // processed. With a single match, or no parent, the first match is used.
            var xmlTemplate = (!String.IsNullOrEmpty(origParentId) && xTemplates.Count() != 1) ? xTemplates.FirstOrDefault(e => e.XPathSelectElement("ParentID").Value == origParentId) : xTemplates.FirstOrDefault();

            var identifier = xmlTemplate.XPathSelectElement("Identifier");
            var xmlState = xmlTemplate.XPathSelectElement("State");
            var newVersion = xmlTemplate.XPathSelectElement("NewVersion");
            var xmlNewState = xmlTemplate.XPathSelectElement("NewState");
            var xmlIsReplace = xmlTemplate.XPathSelectElement("Replace");
            var newIdentifier = xmlTemplate.XPathSelectElement("NewIdentifier");
            var folder = xmlTemplate.XPathSelectElement("Location");
            var changeDescription = xmlTemplate.XPathSelectElement("ChangeDescription");

            var templates = SvcExecutionContext.Current.DataProvider.Where<BaseTemplate>("Identifier = ?", identifier.Value).ToList();

            // Entries with no NewVersion are ignored completely, and so are their dependencies.
            if (newVersion != null)
            {
                // A template already duplicated earlier in this run, with the same new identifier
                // and version, is reused rather than created twice.
                bool isTemplateDuplicated = duplicateTemplates.Any(a => a.Identifier == newIdentifier.Value && a.Version == Value.Parse<Version>(newVersion.Value));

                if (DoesTemplateAlreadyExist(newVersion, xmlIsReplace, newIdentifier, templates, isTemplateDuplicated))
                {
                    NotificationHelper.SendNotification("Not successful", identifier.Value, String.Format(CultureInfo.InvariantCulture, "{0} with new version {1} already exists \n", identifier.Value, newVersion.Value), identifier.Value, false);
                    throw new OperationCanceledException(String.Format(CultureInfo.InvariantCulture, "{0} with new version {1} already exists \n", identifier.Value, newVersion.Value));
                }

                // The id must be a numeric key, because long.Parse throws on anything else.
                var selectedTemplate = templates.First(t => t.Key == long.Parse(id));
                selectedTemplate.State = Value.Parse<StateType>(xmlState.Value);
                var template = CreateDuplicateBaseTemplate(ref duplicateTemplates, newVersion, xmlIsReplace, newIdentifier, isTemplateDuplicated, selectedTemplate);

                var dependencies = (xmlTemplate.Element("Dependencies") ?? new XElement("Dependencies", new XText(string.Empty))).Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (var dependency in dependencies)
                {
                    // Dependencies are duplicated depth-first. Each one receives this template's
                    // duplicate as its parent, or the original when the replace lookup found
                    // nothing, so that its includes can be rebound.
                    SaveDuplicateTemplate(catalog, dependency, id, template ?? selectedTemplate, duplicateTemplates, templateBindings);
                }

                // Only a new duplicate is saved and referenced. Replace entries and reused
                // duplicates are skipped here.
                if (newVersion != null && xmlIsReplace == null && !isTemplateDuplicated)
                {
                    Root.SaveTemplate(template, newIdentifier.Value, Value.Parse<Version>(newVersion.Value), xmlNewState != null ? Value.Parse<StateType>(xmlNewState.Value) : StateType.Standard, "Duplicate", changeDescription.Value, Guid.NewGuid());

                    SendBaseTemplateCreated(template);

                    // Location is a comma-separated list of group keys. Each key must parse as a
                    // long and match a group, otherwise the call throws.
                    foreach (var folderstring in folder.Value.Split(','))
                    {
                        SvcExecutionContext.Current.DataProvider.First<Group>("%ID = ?", long.Parse(folderstring)).CreateReference(template);
                    }
                }

                if (xmlIsReplace != null)
                {
                    var origTemplateInfo = Helper.Format(selectedTemplate);
                    var duplicatedTemplateInfo = Helper.Format(template);

                    var evictedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is replaced with {1}", origTemplateInfo, duplicatedTemplateInfo);
                    NotificationHelper.SendNotification("Replace", "Global Templates", evictedMessage, "Template", false);
                }

                if (parent != null)
                {
                    var bindings = new List<Binding>();
                    CreateBindingListForTemplate(parent, selectedTemplate, template, ref bindings);
                    CreateBindingListForInterface(parent, selectedTemplate, template, ref bindings);

                    if (bindings.Any())
                    {
                        // Add throws if the same identifier is added a second time for another
                        // parent during this run.
                        templateBindings.Add(selectedTemplate.Identifier, bindings);
                    }
                }
            }
        }

        private static bool DoesTemplateAlreadyExist(XElement newVersion, XElement isReplace, XElement newIdentifier, List<BaseTemplate> templates, bool isTemplateDuplicated)
        {
            // Only a non-replace entry that is not already duplicated in this run can conflict
            // with a stored template that has the same identifier and version.
            return isReplace == null && templates.Any(t => t.Identifier == newIdentifier.Value && t.Version == Value.Parse<Version>(newVersion.Value)) && !isTemplateDuplicated;
        }

        private static void CreateBindingListForInterface(BaseTemplate parent, BaseTemplate template, BaseTemplate replicant, ref List<Binding> bindings)
        {
            if (template is Interface)
            {
                foreach (var includedPort in parent.Elements.OfType<IncludedPort>().Where(a => a.Interface.Identifier == template.Identifier).ToList())
                {
                    // Each included port of the parent is rebound to the port with the same role
                    // on the replicant interface.
                    bindings.AddRange(parent.Replace((BasePort)includedPort, ((Interface)replicant)[includedPort.Target.Role], false, false, false));
                }
                if (parent is Interface)
                {
                    var aGroup = ((Interface)parent).A.Members.OfType<Nested>().FirstOrDefault(a => a.Interface.Identifier == template.Identifier);
                    var bGroup = ((Interface)parent).B.Members.OfType<Nested>().FirstOrDefault(a => a.Interface.Identifier == template.Identifier);
                    // Nested groups are replaced only when both the A side and the B side use the
                    // interface.
                    if (aGroup != null && bGroup != null)
                    {
                        Interface.Replace(aGroup, (Interface)replicant);
                        Interface.Replace(bGroup, (Interface)replicant);
                    }
                }
            }
        }

        private static void CreateBindingListForTemplate(BaseTemplate parent, BaseTemplate template, BaseTemplate replicant, ref List<Binding> bindings)
        {
            if (template is Template)
            {
                foreach (var include in parent.Elements.OfType<Include>().Where(a => a.Target.Identifier == template.Identifier).ToList())
                {
                    bindings.AddRange(parent.Replace(include, replicant, false, false, false));
                }
            }
        }

        private static BaseTemplate CreateDuplicateBaseTemplate(ref List<BaseTemplate> duplicateTemplates, XElement newVersion, XElement isReplace, XElement newIdentifier, bool isTemplateDuplicated, BaseTemplate template)
        {
            BaseTemplate baseTemplate;
            if (isReplace == null)
            {
                if (!isTemplateDuplicated)
                {
                    baseTemplate = Root.Replicate(template);
                    duplicateTemplates.Add(baseTemplate);
                }
                else
                {
                    // This reuses the instance already created in this run. It returns null if
                    // none matches.
                    baseTemplate = duplicateTemplates.FirstOrDefault(a => a.Identifier == newIdentifier.Value && a.Version == Value.Parse<Version>(newVersion.Value));
                }
            }
            else
            {
                // In replace mode no copy is made. The existing template with the new identifier
                // and version is used, and it can be null.
                baseTemplate = GetBaseTemplate(newIdentifier.Value, Value.Parse<Version>(newVersion.Value));
            }

            return baseTemplate;
        }

        #endregion

        #region common methods for update and dublicate
        private static void ValidateVersion(XElement version, XElement newVersion, XElement identifier, UpdateFolderTemplatesResult updateFolderTemplateResult, bool isFolderTemplatesUpdate)
        {
            Version versionObj = new Version(version.Value);
            Version newVersionobj = new Version(newVersion.Value);
            // The new version must be strictly greater than the current one. For example, 1.2.0 to
            // 1.2.0 or to 1.1.9 is rejected.
            if (versionObj.CompareTo(newVersionobj) >= 0)
            {
                NotificationHelper.SendNotification("Not successful", identifier.Value, string.Format(CultureInfo.InvariantCulture, "{0} with new version {1} already exists \n", identifier.Value, newVersion.Value), identifier.Value, false);
                if (isFolderTemplatesUpdate)
                {
                    // In a folder update the conflict is recorded as a warning, and the caller
                    // skips this template.
                    updateFolderTemplateResult?.AddWarningMessage(String.Format(CultureInfo.InvariantCulture, "{0} with new version {1} already exists \n", identifier.Value, newVersion.Value));
                    if (updateFolderTemplateResult != null)
                    {
                        updateFolderTemplateResult.isWarning = true;
                    }
                    return;
                }

                throw new OperationCanceledException(string.Format(CultureInfo.InvariantCulture, "{0} with new version {1} already exists \n", identifier.Value, newVersion.Value));
            }
        }
        #endregion common methods for update and dublicate

        #region Events
        /// <summary>
        /// Sends UpdateTemplate Notification
        /// </summary>
        /// <param name="identifier">The template identifier</param>
        /// <param name="oldVersion">The old version</param>
        /// <param name="newVersion">The new version</param>
        public static void SendUpdateTemplate(string identifier, string oldVersion, string newVersion)
        {
            string oldVersionInfo = Helper.Format(identifier, oldVersion);
            string newVersionInfo = Helper.Format(identifier, newVersion);
            SvcExecutionContext.Current.AuditProvider.Record("Update", oldVersionInfo, string.Empty, string.Format(CultureInfo.InvariantCulture, "Update {0} to {1}", oldVersionInfo, newVersionInfo));
        }
        #endregion

        #region Catalogs
        /// <summary>
        /// Gets a template catalog
        /// </summary>
        /// <param name="template">a preferred template</param>
        /// <returns>returns xml of template catalog</returns>
        public static XElement GetTemplateCatalog(BaseTemplate template)
        {
            var root = new XElement("Catalog", new XElement("Templates"));
            GetTemplateElement(root, template);
            
            return root;
        }

        /// <summary>
        /// get template element
        /// </summary>
        /// <param name="root">the root element</param>
        /// <param name="original">what is the template</param>
        /// <param name="parentTemplate">Is it parent or not</param>
        public static void GetTemplateElement(XElement root, BaseTemplate original, bool parentTemplate = true)
        {
            // Interfaces that the template only reaches through extended ports are removed from
            // the dependency list. If the list is the template's own collection, this changes it
            // too.
            var dependencies = original.Dependencies;
            foreach (var dependent in dependencies.ToList())
            {
                if (dependent is Interface && original.Elements.OfType<ExtendedPort>().Where(a => a.Interface.Identifier == dependent.Identifier).Any())
                {
                    dependencies.Remove(dependent);
                }
            }

            // Only the top-level template is locked for viewing. Dependencies reached through the
            // recursion are not.
            if (parentTemplate)
            {
                original.LockForViewing(original.Identifier, "Duplicate Template");
            }

            var key = string.Format(CultureInfo.InvariantCulture, "./Templates/Template[@ID = '{0}']", original.Key);
            // A template that is already in the catalog is not added again. This also stops the
            // recursion when the same dependency is reached twice.
            var elementExist = root.XPathSelectElement(key) != null;
            if (!elementExist)
            {
                var xTemplate = XCatalog.GetXTemplate(original, dependencies);

                root.XPathSelectElement("Templates").Add(xTemplate);
                dependencies.ForEach(x => GetTemplateElement(root, x, false));
            }
        }

        /// <summary>
        /// Gets a template catalog from a collection of selected items
        /// </summary>
        /// <param name="targets">Long running operation support
        /// targets</param>
        /// <param name="database">the database</param>
        /// <returns>Returns the catalog</returns>
        public static XElement GetCatalog(IList<object> targets, string database = "")
        {
            var root = new XElement("Catalog");
            var allTemplates = targets != null ? targets.OfType<BaseTemplate>().ToList() : new List<BaseTemplate>();
            var allReferences = targets != null ? targets.OfType<Reference>().ToList() : new List<Reference>();
            // With no targets, the whole hierarchy from the root is used. Otherwise only the
            // selected groups are used, after Root.CleanHierarchy.
            var allGroups = targets == null ? new List<Group> { Root.Instance } : Root.CleanHierarchy(targets.OfType<Group>());

            var allSelectedHierarchy = new Dictionary<Group, IList<Group>>();
            if (allTemplates.Any())
            {
                // Selecting a template adds every reference to it, so that its folders are
                // included in the export.
                foreach (var currentReferences in from template in allTemplates select SvcExecutionContext.Current.DataProvider.Where<Reference>("Target = ?", template).ToList() into currentReferences where currentReferences.Any() select currentReferences)
                {
                    allReferences.AddRange(currentReferences);
                }
            }

            // add the ones where templates dont have parents in the list of folders
            if (allReferences.Any())
            {
                foreach (Reference reference in allReferences.Where(reference => !allGroups.Contains(reference.Parent)))
                {
                    allGroups.Add(reference.Parent);
                    allSelectedHierarchy.Add(reference.Parent, new List<Group>());
                }
            }
            else
            {
                foreach (var group in allGroups)
                {
                    allReferences.AddRange(group.Collect<Node>().OfType<Reference>());
                }
            }

            var dependencies = new Dictionary<BaseTemplate, List<BaseTemplate>>();
            // The dependency tree includes every template reachable from the referenced ones, each
            // listed once.
            GetDependencyTree(allReferences.Select(r => r.Target), ref dependencies);

            var allSelectedReferences = new List<Reference>();
            var allReferencesFromDataProvider = SvcExecutionContext.Current.DataProvider.All<Reference>();
            // References to dependency templates are added too, so the exported hierarchy shows
            // where each dependency lives. References without a parent are ignored.
            foreach (var reference in from template in dependencies.Keys select allReferencesFromDataProvider.Where(r => r.Target == template) into r from reference in r where reference.Parent != null select reference)
            {
                allSelectedReferences.Add(reference);
                if (!allGroups.Contains(reference.Parent))
                {
                    allGroups.Add(reference.Parent);
                }
            }

            ProcessSelectedGroups(allGroups, ref allSelectedHierarchy);

            root.Add(GetCatalogTemplates(dependencies, database));
            root.Add(GetCatalogHierarchy(Root.Instance, allSelectedHierarchy, allSelectedReferences));

            return root;
        }

        /// <summary>
        /// This method resolves the parents of all selected groups.
        /// </summary>
        /// <param name="selectedGroups">List of all selected groups</param>
        /// <param name="selectedHierarchy">Ditionary containing groups and their children</param>
        private static void ProcessSelectedGroups(List<Group> selectedGroups, ref Dictionary<Group, IList<Group>> selectedHierarchy)
        {
            // For each selected group, the chain of ancestors up to the root is recorded as parent
            // to children lists. The walk continues to the root every time, and the Contains check
            // stops a child from being added twice.
            foreach (var group in selectedGroups)
            {
                var selectedGroup = group;
                while (selectedGroup.Parent != null)
                {
                    //if dictionary already contains parent, add it in parent children list and do not check
                    //for its parent, because that has been considered by previous entry
                    if (selectedHierarchy.ContainsKey(selectedGroup.Parent))
                    {
                        if (!selectedHierarchy[selectedGroup.Parent].Contains(selectedGroup))
                        {
                            selectedHierarchy[selectedGroup.Parent].Add(selectedGroup);
                        }
                    }
                    else //if it does not contain parent then create a new entry for parent
                    {
                        selectedHierarchy[selectedGroup.Parent] = new List<Group> { selectedGroup };
                    }

                    selectedGroup = selectedGroup.Parent;
                }
            }
        }

        /// <summary>
        /// Gets a collection of templates with dependencies, which should be included in the Catalog.xml file
        /// </summary>
        /// <param name="templates">List of templates</param>
        /// <param name="dependencies">Containing a template as key and its dependency list as value.</param>
        private static void GetDependencyTree(IEnumerable<BaseTemplate> templates, ref Dictionary<BaseTemplate, List<BaseTemplate>> dependencies)
        {
            foreach (var template in templates)
            {
                // The ContainsKey check keeps a template from being visited twice, so shared or
                // cyclic dependencies end the recursion.
                if (!dependencies.ContainsKey(template))
                {
                    var templateDependencies = template.Dependencies.ToList();
                    dependencies.Add(template, templateDependencies);
                    GetDependencyTree(templateDependencies, ref dependencies);
                }
            }
        }

        /// <summary>
        /// Gets a Catalog of templates exported
        /// </summary>
        /// <param name="dependencyTree">A parameter containing list of cataloged templates for exporting</param>
        /// <param name="database">database name</param>
        /// <returns>Returns the catalog of templates</returns>
        public static XElement GetCatalogTemplates(Dictionary<BaseTemplate, List<BaseTemplate>> dependencyTree, string database = "")
        {
            var templates = new XElement("Templates");
            var catalogHandlers = GetHandlers<CatalogHandlerAttributes>(Root.Instance).ToList();
            foreach (var dependency in dependencyTree)
            {
                var template = XCatalog.GetXTemplate(dependency.Key, dependency.Value, database);
                var xAttributeList = new List<XAttribute>();
                foreach (var catalogHandler in catalogHandlers)
                {
                    // Handlers are shared instances, so BaseTemplate is set again for each
                    // template before Handle is called.
                    catalogHandler.BaseTemplate = dependency.Key;
                    var handlerAttributes = catalogHandler.Handle();
                    if (handlerAttributes != null) xAttributeList.AddRange(handlerAttributes);
                }

                template.Add(xAttributeList.Select(a => a));
                templates.Add(template);
            }

            return templates;
        }

        /// <summary>
        /// Gets a Catalog of folders used
        /// </summary>
        /// <param name="sender">Which sender</param>
        /// <param name="allSelectedGroups">All selected groups</param>
        /// <param name="allSelectedReferences">All references of selected groups</param>
        /// <param name="cleanEmptyFolders">Value to check if empty folders should be cleaned or not</param>
        /// <returns>Returns the list of catalog of folders and references</returns>
        private static XElement GetCatalogHierarchy(Group sender, Dictionary<Group, IList<Group>> allSelectedGroups, List<Reference> allSelectedReferences, bool cleanEmptyFolders = false)
        {
            var hierarchy = XCatalog.GetXGroup(sender);

            // A group found in the selection map lists only its selected children. Any other group
            // lists all of its child groups.
            var selectedGroups = allSelectedGroups.ContainsKey(sender) ? allSelectedGroups[sender] : sender.Children.OfType<Group>().ToList();
            var selectedReferences = sender.Children.OfType<Reference>().Where(allSelectedReferences.Contains);
            var children = new XElement("Children");

            foreach (var group in selectedGroups)
            {
                var folder = GetCatalogHierarchy(group, allSelectedGroups, allSelectedReferences, cleanEmptyFolders);
                // When cleanEmptyFolders is set, a folder with no Children element is left out. In
                // this file it is never set to true.
                if (cleanEmptyFolders && folder.Elements().All(e => e.Name != "Children"))
                {
                    continue;
                }

                children.Add(folder);
            }

            foreach (var reference in selectedReferences)
            {
                children.Add(XCatalog.GetXReference(reference));
            }

            // The Children element is added only when it is non-empty.
            if (children.Elements().Any())
            {
                hierarchy.Add(children);
            }

            return hierarchy;
        }

        /// <summary>
        /// Synchronize a catalog with the content repository.
        /// </summary>
        /// <param name="catalog">Incoming catalog</param>
        /// <returns>Returns synchronized catalog</returns>
        public static XElement SynchronizeCatalog(XElement catalog)
        {
            var syn = new Dictionary<string, XElement>();
            var templates = SvcExecutionContext.Current.DataProvider.All<BaseTemplate>().ToList();
            var existTemplate = new Dictionary<BaseTemplate, string>();

            foreach (var xTemplate in catalog.XPathSelectElements("Templates/Template"))
            {
                var id = xTemplate.Attribute("ID").Value;
                // Add throws on duplicate template IDs in the incoming catalog.
                syn.Add(id, xTemplate);
                var identifier = XCatalog.TryGetValue(xTemplate, "Identifier");
                var version = XCatalog.TryGetValue(xTemplate, "Version");
                var signature = XCatalog.TryGetValue(xTemplate, "Signature");
                var matchIdAndVersions = templates.FindAll(t => t.Identifier == identifier && t.Version.ToString() == version);

                // A template with no stored identifier and version match is left without an Exist
                // or Conflict mark.
                if (matchIdAndVersions == null || matchIdAndVersions.Count <= 0)
                {
                    continue;
                }

                // An identifier and version that exist with a different signature count as a
                // conflict. The first stored match's signature is then written into the catalog.
                var matchSignature = matchIdAndVersions.Find(t => t.Signature.ToString() == signature);

                var exist = matchSignature != null;
                xTemplate.Add(new XAttribute(exist ? "Exist" : "Conflict", true));

                if (exist)
                {
                    xTemplate.SetElementValue("Signature", matchSignature.Signature.ToString());
                    existTemplate.Add(matchSignature, id);
                }
                else
                {
                    xTemplate.SetElementValue("Signature", matchIdAndVersions[0].Signature.ToString());
                }
            }

            if (!existTemplate.Any())
            {
                return catalog;
            }

            var allReferences = SvcExecutionContext.Current.DataProvider.All<Reference>().ToList();

            // Every stored reference to a template marked as existing has its catalog reference
            // entry flagged as Exist. Entries that the lookup returns as null are skipped.
            foreach (var xmlReference in existTemplate.Select(par => new
                                                                        {
                                                                            currentTemplate = par.Key,
                                                                            currentId = par.Value
                                                                        }).SelectMany(
                        _ => allReferences.Where(r => ReferenceEquals(r.Target, _.currentTemplate)), (_, reference) => XCatalog.GetXReference(catalog, reference, _.currentId)).Where(xmlReference => xmlReference != null))
            {
                xmlReference.Add(new XAttribute("Exist", true));
            }

            return catalog;
        }

        /// <summary>
        /// Verify the content of an incoming catalog.
        /// </summary>
        /// <param name="catalog">Incoming catalog</param>
        public static void VerifyCatalog(XElement catalog)
        {
            foreach (var handler in GetHandlers<CatalogHandlerVerification>(Root.Instance))
            {
                handler.Catalog = catalog;
                handler.Execute();
            }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// Gets the attributes and values of a template
        /// </summary>
        /// <param name="template">The Template</param>
        /// <returns>Returns a dictionary</returns>
        public static Dictionary<Attribute, List<string>> GetAttributesValues(Template template)
        {
            var values = new Dictionary<Attribute, List<string>>();
            var tvs = GetHandlers<AttributeHandlerValueProvider>(Root.Instance).ToList();

            foreach (var attribute in template.Attributes)
            {
                var list = new List<string>();
                foreach (var tvh in tvs)
                {
                    tvh.Template = template;
                    tvh.Attribute = attribute;
                    var handle = tvh.Handle();
                    if (handle != null) list.AddRange(handle);
                }

                // Values from all handlers are merged and sorted in ordinal order for each
                // attribute. Duplicates are kept.
                values.Add(attribute, list.OrderBy(v => v).ToList());
            }

            return values;
        }

        /// <summary>
        /// Gets all the values of an attribute.
        /// </summary>
        /// <param name="owner">A template</param>
        /// <param name="attribute">An attribute</param>
        /// <returns>Returns A list of values</returns>
        public static List<string> GetAttributeValues(Template owner, Attribute attribute)
        {
            var list = new List<string>();

            var composite = owner as Composite;
            if (composite != null)
            {
                list = GetCompositeAttributeValues(composite, attribute);
            }
            else
            {
                var facet = owner as Facet;
                if (facet != null)
                {
                    list = GetFacetAttributeValues(facet, attribute);
                }
                else
                {
                    list = new List<string>();
                }
            }

            return list;
        }

        /// <summary>
        /// Gets Facet attribute values.
        /// </summary>
        /// <param name="owner">Facet</param>
        /// <param name="attribute">Attribute</param>
        /// <returns>Returns list of attribute values</returns>
        private static List<string> GetFacetAttributeValues(Facet owner, Attribute attribute)
        {
            List<string> list;
            // The "Network Type" values are given only to Network facets. Composites get them
            // whatever their type.
            if (owner is Facets.Network && attribute.Identifier == "Network Type")
            {
                list = new List<string> { "Ethernet", "Modbus", "Local Bus" };
            }
            else if (attribute.Identifier == "Hardware Family")
            {
                if (owner is Facets.NetworkDevice)
                {
                    list = new List<string> { "Router", "Modbus/Modbus TCP Gateway" };
                }
                else if (owner is Facets.StationNode)
                {
                    list = new List<string> { "NIC", "Serial Port", "Platform Server", "Platform Backup Server", "Platform Client" };
                }
                else if (owner is Facets.DeviceIO)
                {
                    list = new List<string> { "Modbus Device", "Modbus TCP Device", "Ethernet IP Device", "Generic Device" };
                }
                else
                {
                    list = new List<string>();
                }
            }
            else
            {
                list = new List<string>();
            }

            return list;
        }

        /// <summary>
        /// Gets Composite attribute values.
        /// </summary>
        /// <param name="owner">Composite</param>
        /// <param name="attribute">Attribute</param>
        /// <returns>Returns list of attribute values</returns>
        private static List<string> GetCompositeAttributeValues(Composite owner, Attribute attribute)
        {
            List<string> list = new List<string>();

            if (attribute.Identifier == "Network Type")
            {
                list = new List<string> { "Ethernet", "Modbus", "Local Bus" };
            }
            else if (attribute.Identifier == "Hardware Family")
            {
                if (owner is Composites.NetworkDevice)
                {
                    list = new List<string> { "Router", "Modbus/Modbus TCP Gateway" };
                }
                else if (owner is Composites.StationNode)
                {
                    // For composite station nodes the list also contains "OFS", which the facet
                    // list does not include.
                    list = new List<string> { "NIC", "Serial Port", "OFS", "Platform Server", "Platform Backup Server", "Platform Client" };
                }
                else if (owner is Composites.DeviceIO)
                {
                    list = new List<string> { "Modbus Device", "Modbus TCP Device", "Ethernet IP Device", "Generic Device" };
                }
                else
                {
                    list = new List<string>();
                }
            }
            else
            {
                list = new List<string>();
            }

            return list;
        }
        #endregion

        /// <summary>
        /// Gets the list of command handlers a target might have.
        /// </summary>
        /// <typeparam name="T">The type of the command handler</typeparam>
        /// <param name="target">the handler's target</param>
        /// <returns>Returns the list of available handlers.</returns>
        public static IEnumerable<T> GetHandlers<T>(object target)
        {
            // The handlers are taken from the command registry under the "Templatization" context,
            // with menu triggers.
            var ctx = new CommandContext
            {
                CallingEnvironment = CommandInvokingEnvironments.None,
                Triggers = CommandTriggers.Menu,
                ExecContextName = "Templatization"
            };
            return SvcExecutionContext.Current.ServiceHub.CommandRegistry.GetCommands(target, ctx).OfType<T>();
        }

        /// <summary>
        /// Gets the target message which will be used to notifying client.
        /// </summary>
        /// <param name="action">The specific action</param>
        /// <param name="entityType">The entity type</param>
        /// <returns>The target message</returns>
        public static string ActionMessage(string action, string entityType)
        {
            string message = action;
            switch (entityType)
            {
                case "Reference":
                    // The action string is a format pattern, with {0} filled in by the entity
                    // label. For example, "{0} deleted" with "Folder" gives "Folder(s) deleted".
                    message = String.Format(CultureInfo.InvariantCulture, action, "Reference(s)");
                    break;
                case "Template":
                    message = String.Format(CultureInfo.InvariantCulture, action, "Template(s)");
                    break;
                case "Folder":
                    message = String.Format(CultureInfo.InvariantCulture, action, "Folder(s)");
                    break;
                default:
                    message = action;
                    break;
            }

            return message;
        }
        #region Folder

        /// <summary>
        /// Sends Folder Created Notification
        /// </summary>
        /// <param name="newFolder">The new folder</param>
        /// <param name="target">The target folder</param>
        public static void SendFolderCreated(Group newFolder, Group target)
        {
            var addedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is created", newFolder.Identifier);
            NotificationHelper.SendNotification("Create", Helper.Format(target) + "\\" + newFolder.Identifier, addedMessage, "Folder", false);
        }

        /// <summary>
        /// Sends Folder Deleted Notification
        /// </summary>
        /// <param name="oldFolder">The old folder</param>
        /// <param name="parent">The parent folder</param>
        public static void SendFolderDeleted(Folder oldFolder, Group parent)
        {
            var addedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is deleted", oldFolder.Identifier);
            NotificationHelper.SendNotification("Delete", Helper.Format(parent) + "\\" + oldFolder.Identifier, addedMessage, "Folder", false);
        }

        /// <summary>
        /// Sends Folder Moved Notification
        /// </summary>
        /// <param name="folder">The folder</param>
        /// <param name="origin">The origin Folder</param>
        /// <param name="destination">The destination Folder</param>
        public static void SendFolderMoved(Group folder, Group origin, Group destination)
        {
            // Only a Move command is reported as a move. Any other command is reported as a
            // creation at the destination.
            if (Command.Current is Move)
            {
                var movedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is moved from ({1}) to ({2})", folder.Identifier, Helper.Format(origin), Helper.Format(destination));
                NotificationHelper.SendNotification("Move", Helper.Format(folder.Identifier, destination), movedMessage, "Folder", false);
            }
            else
            {
                SendFolderCreated(folder, destination);
            }
        }

        /// <summary>
        /// Sends Folder already exist Notification.
        /// </summary>
        /// <param name="folder">The folder</param>
        /// <param name="destination">The destination Folder</param>
        public static void SendFolderAlreadyExist(Group folder, Group destination)
        {
            var message = String.Format(CultureInfo.InvariantCulture, "{0} is skipped - it already exists.", folder.Identifier);
            string operation;
            if (Command.Current is Move)
            {
                operation = "Move";
            }
            else if (Command.Current is Paste)
            {
                operation = "Paste";
            }
            else
            {
                operation = null;
            }

            // A skip is reported only when it comes from a Move or a Paste, otherwise nothing is
            // sent.
            if (operation != null)
            {
                NotificationHelper.SendNotification(operation, Helper.Format(folder.Identifier, destination), message, "Folder", false);
            }
        }
        #endregion Folder

        #region Template

        /// <summary>
        /// Sends BaseTemplate created Notification
        /// </summary>
        /// <param name="baseTemplate">The base template</param>
        /// <param name="isLongOperation">Is it a long operation or not</param>
        public static void SendBaseTemplateCreated(BaseTemplate baseTemplate, bool isLongOperation = false)
        {
            string identifierInfo = Helper.Format(baseTemplate);
            var addedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is created", identifierInfo);
            NotificationHelper.SendNotification("Create", "Global Templates", addedMessage, "Template", isLongOperation);
        }

        /// <summary>
        /// Sends BaseTemplate deleted Notification
        /// </summary>
        /// <param name="baseTemplate">The base template</param>
        public static void SendBaseTemplateDeleted(BaseTemplate baseTemplate)
        {
            var addedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is deleted", Helper.Format(baseTemplate));
            NotificationHelper.SendNotification("Delete", "Global Templates", addedMessage, "Template", false);
        }

        /// <summary>
        /// Sends when a base template is saved.
        /// </summary>
        /// <param name="identifier">Identifier name.</param>
        /// <param name="version">Version.</param>
        public static void SendBaseTemplateSaved(string identifier, Version version)
        {
            string identifierInfo = Helper.Format(identifier, version.ToString());
            var addedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is saved", identifierInfo);
            NotificationHelper.SendNotification("Save", identifierInfo, addedMessage, "Template", false);
        }

        /// <summary>
        /// Sends when a base template is saved as.
        /// </summary>
        /// <param name="original">Original template.</param>
        /// <param name="identifier">newly saved template Identifier name.</param>
        /// <param name="version">newly saved template version.</param>
        public static void SendBaseTemplateSavedAs(BaseTemplate original, string identifier, Version version)
        {
            string formerIdentifierInfo = Helper.Format(original);
            string currentIdentifierInfo = Helper.Format(identifier, version.ToString());
            var addedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is saved as {1}", formerIdentifierInfo, currentIdentifierInfo);
            NotificationHelper.SendNotification("Save as", currentIdentifierInfo, addedMessage, "Template", false);
        }

        /// <summary>
        /// Sends BaseTemplate exported Notification
        /// </summary>
        /// <param name="sender">The sender</param>
        public static void SendBaseTemplateExported(BaseTemplate sender)
        {
            var identifierInfo = Helper.Format(sender);
            var message = String.Format(CultureInfo.InvariantCulture, "{0} is exported", identifierInfo);
            NotificationHelper.SendNotification("Export", identifierInfo, message, "Template", false);
        }

        /// <summary>
        /// Sends BaseTemplate updated Notification
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="property">The property</param>
        /// <param name="oldValue">The old property value</param>
        /// <param name="newValue">The new property value</param>
        public static void SendBaseTemplateUpdated(BaseTemplate sender, string property, string oldValue, string newValue)
        {
            var identifierInfo = Helper.Format(sender);
            // When the identifier itself changes, the old identifier is shown together with the
            // current version.
            var updatedMessage = String.Format(CultureInfo.InvariantCulture, "{0} ({1}) is updated from {2} to {3}", (property == "Identifier" ? Helper.Format(oldValue, sender.Version.ToString()) : identifierInfo), property, oldValue, newValue);
            NotificationHelper.SendNotification("Update", identifierInfo, updatedMessage, "Template", false);
        }

        #endregion Template

        #region Reference

        /// <summary>
        /// Sends Reference created Notification
        /// </summary>
        /// <param name="reference">The reference</param>
        /// <param name="destination">The destination for Reference</param>
        /// <param name="isLongOperation">Is it a long operation or not</param>
        public static void SendReferenceCreated(Reference reference, Group destination, bool isLongOperation = false)
        {
            var addedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is created", Helper.Format(reference, false));
            NotificationHelper.SendNotification("Create", Helper.Format(destination) + "\\" + Helper.Format(reference.Target), addedMessage, "Reference", isLongOperation);
        }

        /// <summary>
        /// Sends Reference deleted Notification
        /// </summary>
        /// <param name="reference">The reference</param>
        /// <param name="group">The group</param>
        public static void SendReferenceDeleted(Reference reference, Group group)
        {
            var addedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is deleted", Helper.Format(reference, false));
            NotificationHelper.SendNotification("Delete", Helper.Format(group) + "\\" + Helper.Format(reference.Target), addedMessage, "Reference", false);
        }

        /// <summary>
        /// Sends Reference moved Notification
        /// </summary>
        /// <param name="reference">The reference</param>
        /// <param name="origin">The origin</param>
        /// <param name="destination">The destination</param>
        public static void SendReferenceMoved(Reference reference, Group origin, Group destination)
        {
            if (Command.Current is Move)
            {
                var movedMessage = String.Format(CultureInfo.InvariantCulture, "{0} is moved from ({1}) to ({2})", Helper.Format(reference, false), Helper.Format(origin), Helper.Format(destination));
                NotificationHelper.SendNotification("Move", Helper.Format(Helper.Format(reference.Target), destination), movedMessage, "Reference", false);
            }
            else
            {
                SendReferenceCreated(reference, destination);
            }
        }

        /// <summary>
        /// Sends Reference already exist Notification
        /// </summary>
        /// <param name="reference">The reference</param>
        /// <param name="destination">The destination</param>
        public static void SendReferenceAlreadyExist(Reference reference, Group destination)
        {
            var message = String.Format(CultureInfo.InvariantCulture, "{0} is skipped - it already exists.", Helper.Format(reference, false));
            string operation;
            if (Command.Current is Move)
            {
                operation = "Move";
            }
            else if (Command.Current is Paste)
            {
                operation = "Paste";
            }
            else if (Command.Current is Commands.Import)
            {
                operation = "Import";
            }
            else
            {
                operation = null;
            }

            if (operation != null)
            {
                NotificationHelper.SendNotification(operation, Helper.Format(Helper.Format(reference.Target), destination), message, "Reference", false);
            }
        }

        #endregion Reference

        /// <summary>
        /// Gets an interface out of the specified identifier and version pair
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <returns>Returns an interface</returns>
        public static Interface GetInterface(string identifier, Version version)
        {
            return Query(identifier, version).OfType<Interface>().FirstOrDefault();
        }
        
        /// <summary>
        /// Gets a template out of the specified identifier and version pair
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <returns>Returns a template</returns>
        public static BaseTemplate GetBaseTemplate(string identifier, Version version)
        {
            return Query(identifier, version).FirstOrDefault();
        }

        /// <summary>
        /// Gets caller's base templates out of the specified identifier and version pair
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <returns>Returns a template</returns>
        public static BaseTemplate GetBaseTemplateIncludingAllStates(string identifier, Version version)
        {
            return QueryIncludeAllStates(identifier, version).FirstOrDefault();
        }

        /// <summary>
        /// Gets a template out of the specified identifier and version pair
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <returns>Returns a template</returns>
        public static Template GetTemplate(string identifier, Version version)
        {
            return Query(identifier, version).OfType<Template>().FirstOrDefault();
        }
        /// <summary>
        /// soft get a template out of the specified identifier and version pair
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <returns>Returns a template</returns>
        public static Template GetTemplateWithState(string identifier, Version version)
        {
            return QuerywithState(identifier, version).OfType<Template>().FirstOrDefault();
        }

        /// <summary>
        /// Gets all templates queried out by the identifier and version pair. (This is will query all state templates)
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <returns>Returns a template</returns>
        public static IEnumerable<Template> GetAllTemplates(string identifier, Version version)
        {
            return SvcExecutionContext.Current.DataProvider.Where<BaseTemplate>("Identifier = ?", identifier).Where((BaseTemplate t) => t.Version == version).OfType<Template>();
        }

        /// <summary>
        /// Gets the latest template.
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <returns>Returns a template</returns>
        public static Template GetLatestTemplate(string identifier)
        {
            return QueryExcludeObsolete(identifier, null).OfType<Template>().FirstOrDefault();
        }

        /// <summary>
        /// Gets the latest template.
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <returns>Returns a Base template</returns>
        public static BaseTemplate GetLatestTemplateIncludingAllTemplateStates(string identifier)
        {
            return QueryIncludeAllStates(identifier, null).OfType<BaseTemplate>().FirstOrDefault();
        }

        /// <summary>
        /// Gets templates by identifier.
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <returns>Returns a template</returns>
        public static IEnumerable<Template> GetTemplates(string identifier)
        {
            return Query(identifier, null).OfType<Template>();
        }

        /// <summary>
        /// Gets all templates with a certain attribute-value pair.
        /// </summary>
        /// <param name="name">the attribute name</param>
        /// <param name="value">the attribute value</param>
        /// <returns>Returns a collection of templates</returns>
        public static IEnumerable<Template> GetTemplatesFromAttribute(string name, string value)
        {
            value = value.Trim();
            return Query(null, null).OfType<Template>().Where(t => Contains(t, name, value));
        }

        /// <summary>
        /// Gets the latest interface by identifier.
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <returns>Returns an interface</returns>
        public static Interface GetLatestInterface(string identifier)
        {
            return Query(identifier, null).OfType<Interface>().FirstOrDefault();
        }

        /// <summary>
        /// Gets a base template's latest version (if available)
        /// </summary>
        /// <param name="template">The targeted template</param>
        /// <returns>Returns the latest base template</returns>
        public static BaseTemplate GetLatest(BaseTemplate template)
        {
            BaseTemplate latest = template is Template ? GetLatestTemplate(template.Identifier) : (BaseTemplate)GetLatestInterface(template.Identifier);
            return latest ?? template;
        }

        /// <summary>
        /// Queries the list of templates with matching identifier and version.
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <returns>Returns a collection of templates</returns>
        private static IEnumerable<BaseTemplate> Query(string identifier, Version version)
        {
            // Normal lookups leave out NotApproved and invalid templates.
            var parameters = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("State <> ?", StateType.NotApproved),
                new KeyValuePair<string, object>("Valid = ?", true)
            };
            return Query(identifier, version, parameters);
        }

        /// <summary>
        /// soft get templates
        /// </summary>
        /// <param name="identifier">identifier</param>
        /// <param name="version">version</param>
        /// <returns>base templates</returns>
        private static IEnumerable<BaseTemplate> QuerywithState(string identifier, Version version)
        {
            var parameters = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("Valid = ?", true)
            };
            return Query(identifier, version, parameters);
        }

        /// <summary>
        /// Queries the list of templates with matching identifier and version excluding the obsolete templates.
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <returns>Returns a collection of templates</returns>
        private static IEnumerable<BaseTemplate> QueryExcludeObsolete(string identifier, Version version)
        {
            var parameters = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("State <> ?", StateType.NotApproved),
                new KeyValuePair<string, object>("State <> ?", StateType.Obsolete),
                new KeyValuePair<string, object>("Valid = ?", true)
            };
            return Query(identifier, version, parameters);
        }

        /// <summary>
        /// Queries the list of templates with matching identifier and version including all the templates irrespective of template state.
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <returns>Returns a collection of templates</returns>
        private static IEnumerable<BaseTemplate> QueryIncludeAllStates(string identifier, Version version)
        {
            var parameters = new List<KeyValuePair<string, object>>
            {
                new KeyValuePair<string, object>("Valid = ?", true)
            };
            return Query(identifier, version, parameters);
        }

        /// <summary>
        /// Queries the list of templates with matching identifier, version and state type.
        /// </summary>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">A version</param>
        /// <param name="parameters">The parameters with their expected type of state</param>
        /// <returns>Returns a collection of templates</returns>
        private static IEnumerable<BaseTemplate> Query(string identifier, Version version, IList<KeyValuePair<string, object>> parameters)
        {
            // A null or blank identifier leaves the identifier filter off, so every identifier
            // matches.
            if (!string.IsNullOrWhiteSpace(identifier))
            {
                // The caller's parameter list is changed here. Each Query wrapper builds a new
                // list, so this does not build up between calls.
                parameters.Add(new KeyValuePair<string, object>("Identifier = ?", identifier));
            }

            // The conditions are joined with AND, and their values keep the same order as their
            // placeholders.
            var query = SvcExecutionContext.Current.DataProvider.Where<BaseTemplate>(string.Join(" AND ", parameters.Select(kvp => kvp.Key)), parameters.Select(kvp => kvp.Value).ToArray());
            if (version != null)
            {
                query = query.Where(t => t.Version == version);
            }

            var refs = SvcExecutionContext.Current.DataProvider.All<Reference>();

            // Version 0.0.0 templates are returned only when some reference targets them. Results
            // are sorted newest first, which is what the "latest" lookups rely on.
            return query.Where(t => t.Version != new Version("0.0.0") || refs.Any(r => r.Target == t)).OrderByDescending(t => t.Version);
        }

        /// <summary>
        /// Determines whether the specified software template contains the attribute and value pair.
        /// </summary>
        /// <param name="template">a template</param>
        /// <param name="name">An attribute name</param>
        /// <param name="value">An attribute value</param>
        /// <returns>Returns true if a pair is present in the template.</returns>
        private static bool Contains(Template template, string name, string value)
        {
            return template.Attributes.Any(a => Helper.Comparer.Equals(name, a.Identifier) && Contains(a, value));
        }

        /// <summary>
        /// Determines whether the specified attribute contains the value.
        /// </summary>
        /// <param name="attribute">an attribute</param>
        /// <param name="value">The value</param>
        /// <returns>Returns true if the attribute contains the value</returns>
        private static bool Contains(Attribute attribute, string value)
        {
            return attribute.Values.Any(v => Helper.Comparer.Equals(value, v));
        }

        /// <summary>
        /// Creates a new template of the base template type specified
        /// </summary>
        /// <typeparam name="T">The specific template type</typeparam>
        /// <param name="identifier">An identifier</param>
        /// <param name="version">a version</param>
        /// <returns>Returns the specified type of template</returns>
        public static T Create<T>(string identifier, Version version) where T : BaseTemplate
        {
            // The true argument allows a non-public parameterless constructor.
            T template = (T)Activator.CreateInstance(typeof(T), true);
            template.Identifier = identifier;
            template.Version = version;
            return template;
        }

        /// <summary>
        /// Gets the internal data context
        /// </summary>
        private static IDataProvider Context
        {
            get { return SvcExecutionContext.Current.DataProvider; }
        }

        /// <summary>
        /// Gets templates externally referenced from this system.
        /// </summary>
        /// <returns>Templates from templates externallly reference x-ref collection</returns>
        public static IEnumerable<Template> GetExternallyReferenced()
        {
            return Context.Where<XReference>("System = ?", Context.Database).Select(x => x.Template);
        }

        /// <summary>
        /// Determines whether the specified template is externally referenced.
        /// </summary>
        /// <param name="template">the template</param>
        /// <returns>true when the template is externally referenced.</returns>
        public static bool IsExternallyReferenced(Template template)
        {
            return Context.Any<XReference>("Template = ?", template);
        }

        /// <summary>
        /// Gives a template and system based that a template has any reference
        /// </summary>
        /// <param name="template">the template</param>
        /// <param name="database">referenced system</param>
        /// <returns>true when the template is externally referenced.</returns>
        public static bool IsTemplateReferencedInSystem(Template template, string database)
        {
            return template != null && Context.Any<XReference>("Template = ? AND System = ?", template, database);
        }

        /// <summary>
        /// Indicates if a session's undo log has any undo information eligible for rollback (undo)
        /// </summary>
        /// <returns>true if there is undo information, false otherwise</returns>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public static bool IsUndoAllowed()
        {
            var allowed = false;
            var service = SvcExecutionContext.Current.ServiceHub.UndoRedoServiceProvider;
            if (service != null)
            {
                var data = service.Get(SvcExecutionContext.Current.Info.InvocationInfo.Database);
                if (data != null)
                {
                    if (data.FrameStackMapping.ContainsKey(SvcExecutionContext.Current.Info.InvocationInfo.CallerId))
                    {
                        // Undo is allowed when this caller's frame stack has a current pointer.
                        if (data.FrameStackMapping[SvcExecutionContext.Current.Info.InvocationInfo.CallerId]?.Pointer != null)
                        {
                            allowed = true;
                        }
                    }
                }
            }

            return allowed;
        }

        /// <summary>
        /// Indicates if a session's undo log has any redo information eligible for rollforwars (redo)
        /// </summary>
        /// <returns>true if there is a redo information, false otherwise</returns>
        public static bool IsRedoAllowed()
        {
            var allowed = false;
            var service = SvcExecutionContext.Current.ServiceHub.UndoRedoServiceProvider;
            if (service != null)
            {
                var data = service.Get(SvcExecutionContext.Current.Info.InvocationInfo.Database);
                if (data != null)
                {
                    if (data.FrameStackMapping.ContainsKey(SvcExecutionContext.Current.Info.InvocationInfo.CallerId))
                    {
                        var stack = data.FrameStackMapping[SvcExecutionContext.Current.Info.InvocationInfo.CallerId];
                        // Redo is allowed when there is a frame after the current pointer.
                        if (stack?.NextTo(stack?.Pointer) != null)
                        {
                            allowed = true;
                        }
                    }
                }
            }

            return allowed;
        }

        /// <summary>
        /// Adds an external reference from a template system to the simulation database
        /// </summary>
        /// <param name="external">The referencing entity</param>
        /// <param name="template">The referenced template</param>
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Scope = "member", Justification = "Ok")]
        public static void AddExternalReference(IEntity external, Template template)
        {
            // The XReference is not kept in a variable here. Clients are told the template is used
            // in this system.
            var reference = new XReference(external, template);

            SvcExecutionContext.Current.NotifyClient(new ExternalReferenceMessage
            {
                System = Context.Database,
                IsToAll = true,
                Used = true,
                TemplateKey = reference.Template.Key
            }, true);
        }

        /// <summary>
        /// Removes an external reference from a template system to the simulation database
        /// </summary>
        /// <param name="external">The referencing entity</param>
        /// <param name="template">The referenced template</param>
        public static void RemoveExternalReference(IEntity external, Template template)
        {
            var references = Context.Where<XReference>("System = ? AND Template = ?", Context.Database, template).ToList();
            // This runs only when the entity has an entry. Only one matching entry is evicted.
            if (!references.All(x => x.Entity != external.Key))
            {
                references.First(x => x.Entity == external.Key).Evict();
                // Count is taken before the eviction, so 1 means the last use is gone and clients
                // are told the template is unused.
                if (references.Count == 1)
                {
                    SvcExecutionContext.Current.NotifyClient(new ExternalReferenceMessage
                    {
                        System = Context.Database,
                        IsToAll = true,
                        Used = false,
                        TemplateKey = template.Key
                    }, true);
                }
                else if (references.Count > 1)
                {
                    SvcExecutionContext.Current.NotifyClient(new ExternalReferenceMessage
                    {
                        System = Context.Database,
                        IsToAll = true,
                        Used = true,
                        TemplateKey = template.Key
                    }, true);
                }
            }
        }

        /// <summary>
        /// Purges external references when a system is deleted from all its databases.
        /// </summary>
        /// <param name="system">The deleted system instance</param>
        /// <param name="notification">The notification issused by client</param>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(SystemDeletionNotification))]
        public static void RemoveReferencesOnSystemDeletion(PeSystem system, SystemDeletionNotification notification)
        {
            foreach (var reference in Context.Where<XReference>("System = ?", system.Namespace))
            {
                reference.Evict();
            }
        }

        /// <summary>
        /// Fixes orphan references after a system is restored.
        /// </summary>
        /// <param name="system">The restored system instance</param>
        /// <param name="notification">The notification issued by client</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Scope = "member", Justification = "Ok")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Scope = "member", Justification = "Ok")]
        [Subscribe(Source = typeof(PeSystem), Message = typeof(AfterSystemRestore))]
        private static void FixTemplateXref(PeSystem system, AfterSystemRestore notification)
        {
            var importDatabase = system.Namespace;

            // xrefs.xml in the restored system's directory lists template signatures, each with a
            // comma-separated list of entity keys that use it.
            var root = XDocument.Load(System.IO.Path.Combine(Context.Directory(importDatabase), "xrefs.xml")).Element("Catalog");
            foreach (var xTemplate in root.Elements())
            {
                var guid = new Guid(xTemplate.Element("Signature").Value);
                var usedBy = xTemplate.Element("UsedBy").Value.Split(',');
#pragma warning disable 168
                // This first lookup throws if no template has the signature, before any reference
                // is created.
                var templateId = Context.First<Template>("Signature = ?", guid).Key;
#pragma warning restore 168
                var template = Context.First<Template>("Signature = ?", guid);
                foreach (var id in usedBy
                    .Select(idString => Int64.Parse(idString.Trim(), CultureInfo.InvariantCulture.NumberFormat)))
                {
                    // Each parsed key gets a new cross-reference to the template for the restored
                    // system.
                    new XReference(importDatabase, id, template);
                }
            }
        }
        #region Export / Import

        /// <summary>
        /// This method is called when the template is to be exported.
        /// </summary>
        /// <param name="xmlCatalog">Catalog of templates</param>
        /// <returns>Returns exported template info</returns>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "Reviewed. Ok to suppress")]
        public static string Export(XElement xmlCatalog)
        {
            try
            {
                NotificationHelper.SendNotification("Export", "Global Templates", "Starting template export...", "Template", false);
                HierarchyLockingExtension.LockHierarchy(Root.Instance, "Export");
                // The flag is cleared in finally, even when the export throws.
                Root.Instance.ExportOrImportInProgress = true;

                // The package goes to the temporary folder under a random name, and only that name
                // is returned to the caller.
                var file = Path.GetRandomFileName();
                using (var formatter = new Formatter(Path.Combine(Folders.Temporary, file)))
                {
                    var list = new List<BaseTemplate>();
                    foreach (var xmlTemplate in xmlCatalog.XPathSelectElements("Templates/Template"))
                    {
                        var template = SvcExecutionContext.Current.DataProvider.First<BaseTemplate>("%ID = ?", long.Parse(xmlTemplate.Attribute("ID").Value, CultureInfo.InvariantCulture));
                        AttachExportInformation(template, xmlTemplate, xmlCatalog);
                        // Each template is stored in the package under its signature, which is the
                        // same key that Import uses to deserialize it.
                        formatter.Serialize(template.Signature.ToString(), template);
                        SendBaseTemplateExported(template);
                        list.Add(template);
                    }

                    var catalogStream = new MemoryStream();
                    xmlCatalog.Save(catalogStream);
                    // The streams are rewound so the formatter reads them from the start.
                    catalogStream.Seek(0, SeekOrigin.Begin);
                    NotificationHelper.SendNotification("Export", "Global Templates", "Saving the templates in file to be exported...", "Template", false);
                    formatter.AddStream("Catalog.xml", catalogStream);

                    var xmlDomain = XCatalog.GetXDomain();
                    var domainStream = new MemoryStream();
                    xmlDomain.Save(domainStream);
                    domainStream.Seek(0, SeekOrigin.Begin);
                    formatter.AddStream("Domain.xml", domainStream);

                    var version = new Version(FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion).ToString().Substring(0, 5);
                    formatter.ZipUpdateComment(string.Format(CultureInfo.CurrentCulture, "{0}:{1}", Resources.Resources.GlobalID, version));

                    XCatalog.SendCatalogExported(xmlCatalog, list);
                    NotificationHelper.SendNotification("Export", "Global Templates", Resources.Resources.ExportContentRepositoryWarning, "Template", false);

                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    return file;
                }
            }
            finally
            {
                Root.Instance.ExportOrImportInProgress = false;
            }
        }

        /// <summary>
        /// Attach the export information to BaseTemplate Xml
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="xmlTemplate">Template XML</param>
        /// <param name="xmlCatalog">Catalog XML</param>
        private static void AttachExportInformation(BaseTemplate sender, XElement xmlTemplate, XElement xmlCatalog)
        {
            var facet = sender as Facet;
            if (facet != null)
            {
                if (facet.PrivateContent != null || facet.SharedContents.Any())
                {
                    var xmlContents = XCatalog.GetXContents(xmlCatalog);
                    if (facet.PrivateContent != null)
                    {
                        xmlTemplate.Add(new XElement("PrivateContent", facet.PrivateContent.Key));
                        xmlContents.Add(XCatalog.GetXContent(facet.PrivateContent));
                    }

                    if (facet.SharedContents.Any())
                    {
                        xmlTemplate.Add(new XElement("SharedContents", string.Join(",", facet.SharedContents.Select(d => d.Content.Key))));
                        foreach (var shared in facet.SharedContents.Where(shared => xmlContents.Elements().All(e => e.Attribute("ID").Value != shared.Content.Key.ToString(CultureInfo.InvariantCulture))))
                        {
                            xmlContents.Add(XCatalog.GetXContent(shared.Content));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Import a file into the running simulation database
        /// </summary>
        /// <param name="file">the file to export</param>
        public static void Import(string file)
        {
            Import(file, true);
        }

        /// <summary>
        /// Imports the file into the running simulation database
        /// </summary>
        /// <param name="file">The file to import</param>
        /// <param name="deleteFile">if set to <c>true</c> [delete file].</param>
        /// <param name="serverDashboardImport">if set to <c>true</c> [server dashboard import].</param>
        public static void Import(string file, bool deleteFile, bool serverDashboardImport = false)
        {
            try
            {
                NotificationHelper.SendNotification("Import", "Global Templates", "Starting template import...", "Template", false);

                HierarchyLockingExtension.LockHierarchy(Root.Instance, "Import");
                // A dashboard import leaves the in-progress flag alone, but the finally block
                // still clears it.
                if (!serverDashboardImport)
                {
                    Root.Instance.ExportOrImportInProgress = true;
                }

                bool needPublish = false;
                List<Content> globalContents = new List<Content>();
                Version rootVersion = null;
                int retryCount = 0;
                bool isfirstTimeInLoop = false;
                do
                {
                    // try load zipfile, if IOException happens, retry each 5 seconds, retry 3 times and then report exception IOException
                    try
                    {
                        using (var formatter = new Formatter(file))
                        {
                            // A successful open resets the retry count, so the loop ends after
                            // this pass. It also marks that the file was opened once, after which
                            // IO errors are no longer retried.
                            retryCount = 0;
                            isfirstTimeInLoop = true;
                            var xmlCatalog = XDocument.Load(formatter.OpenStream("Catalog.xml")).Root;
                            var xmlDomain = XDocument.Load(formatter.OpenStream("Domain.xml")).Root;

                            if (xmlDomain != null)
                            {
                                rootVersion = Version.Parse(xmlDomain.XPathSelectElement("Version").Value);
                            }
                        
                            NotificationHelper.SendNotification("Import", "Global Templates", "Validating template signatures...", "Template", false);
                            // The import stops before anything is written if any signature is
                            // already used by a different identifier or version.
                            Templatization.Domain.CheckSignatures(xmlCatalog);
                            needPublish = GetConflictInfoForImport(needPublish, ref globalContents, formatter, xmlCatalog);
                            List<BaseTemplate> importedTemplates = new List<BaseTemplate>();

                            // Capture all templates imported
                            formatter.Deserialized += delegate(object sender, IExternalizable e)
                            {
                                var template = e as BaseTemplate;
                                if (template != null)
                                {
                                    importedTemplates.Add(template);
                                }
                            };

                            // Import Templates
                            ProcessCatalog(rootVersion, formatter, xmlCatalog, importedTemplates);
                        }
                    }
                    catch (IOException e)
                    {
                        // Sharing Violation occurs, report IOException
                        SvcExecutionContext.Current.ServiceHub.Logger.Trace(e.Message);
                        // Retries happen only when the file could not be opened at all. Three
                        // failed tries, with 5 s between them, lead to asking the client whether
                        // to go on.
                        if (isfirstTimeInLoop == false)
                        {
                            if (retryCount++ >= maxNumOfRetryLoadingFile)
                            {
                                var request = new Feedbacks.ImportSbkAccessFail(Root.Instance) { ServerFilePath = file };
                                var reply = SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(request) as Templatization.Feedbacks.CommandFeedbackReply;
                                if (reply != null && reply.Cancel == false)
                                {
                                    // If the user chooses to go on, the count stays above zero, so
                                    // each later failure asks again with no wait.
                                    retryCount = maxNumOfRetryLoadingFile;
                                }
                                else
                                {
                                    retryCount = 0;
                                    SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                                    // A cancel ends the import without an exception and marks the
                                    // audit as failed.
                                    return;
                                }
                            }
                            else
                            {
                                Thread.Sleep(5 * 1000);
                            }
                        }
                        else
                        {
                            // Still occurs IOException directly after first time load file, throws exception directly without retry
                            throw e;
                        }
                    }
                } while (retryCount > 0);

                // Content replacement events are published only after the package has been fully
                // processed.
                PublishEvent(needPublish, globalContents);

                if (deleteFile && File.Exists(file))
                {
                    File.Delete(file);
                }

                // This runs after the package file has been deleted.
                Root.FixUnreferencedTemplates();
            }
            finally
            {
                Root.Instance.ExportOrImportInProgress = false;
            }
        }

        /// <summary>
        /// Gets the Conflict info About the Import
        /// </summary>
        /// <param name="needPublish">Flag to Need to publish any thing</param>
        /// <param name="globalContents">Global Contents list to publish</param>
        /// <param name="formatter">Formatter</param>
        /// <param name="catalog">Catalog which has user Choice</param>
        /// <returns>Returns the User choice information</returns>
        private static bool GetConflictInfoForImport(bool needPublish, ref List<Content> globalContents, Formatter formatter, XElement catalog)
        {
            if (catalog != null)
            {
                var overrideMap = new Dictionary<string, string>();

                // load will check
                foreach (var conflictOverriding in GetUpdateAndReplaceContent(catalog))
                {
                    if (conflictOverriding != null)
                    {
                        // Each choice element must have OldValue and NewValue content signatures,
                        // otherwise this line throws.
                        var sigToBeOverrided = conflictOverriding.XPathSelectElement("./OldValue/Content/Signature").Value;
                        var sigToOverride = conflictOverriding.XPathSelectElement("./NewValue/Content/Signature").Value;

                        // update
                        if (conflictOverriding.Name == ("Override"))
                        {
                            // Each Override adds its mapping, and the formatter value holds all
                            // override mappings collected so far.
                            overrideMap[sigToBeOverrided] = sigToOverride;
                            formatter.SetValue<Dictionary<string, string>>("Override", new Dictionary<string, string>(overrideMap));
                        }

                        // replace, globalcontents record the contents will be synchronized with content repository
                        else
                        {
                            // Replace overwrites the stored global content with the packaged one
                            // at once, and the events for it are published later.
                            var tobeoverwrite = SvcExecutionContext.Current.DataProvider.First<GlobalContent>("Signature = ?", Value.Parse<Guid>(sigToBeOverrided));
                            var source = (Content)formatter.Deserialize(sigToOverride);
                            tobeoverwrite.Overwrite(source);
                            source.Invalidate();
                            needPublish = true;
                            globalContents.Add(source);
                        }
                    }
                }
            }

            return needPublish;
        }

        /// <summary>
        /// Process catalog contents
        /// </summary>
        /// <param name="rootVersion">It is a root version</param>
        /// <param name="formatter">Formatter</param>
        /// <param name="catalog">Catalog with the user choice</param>
        /// <param name="importedTemplates">Templates which are imported</param>
        private static void ProcessCatalog(Version rootVersion, Formatter formatter, XElement catalog, List<BaseTemplate> importedTemplates)
        {
            if (catalog != null)
            {
                foreach (var item in catalog.XPathSelectElements("Templates/Template"))
                {
                    // TemplateInfo from conflict catalog without user choice   
                    string signature = item.XPathSelectElement("Signature").Value;
                    string identifier = item.XPathSelectElement("Identifier").Value;
                      
                    string progressMsg = string.Format(CultureInfo.InvariantCulture, "Reading {0} from sbk file and preparing for import...", identifier);
                    NotificationHelper.SendNotification("Import", "Global Templates", progressMsg, "Template", false);

                    // Templates whose signature already exists are not deserialized again, so they
                    // are not imported twice.
                    if (!SvcExecutionContext.Current.DataProvider.Any<BaseTemplate>("Signature = ?", Value.Parse<Guid>(signature)))
                    {
                        formatter.Deserialize(signature);
                    }
                }

                // Fire the event on the root for all imported templates
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(Root.Instance, new TemplateCreatedEvent(importedTemplates, TemplateAction.Import) { Compile = true });
                // One more event, sent with the package version as its source, goes out for
                // packages whose version parts are all at or below 4, 4 and 1.
                if (rootVersion != null && rootVersion.Major <= 4 && rootVersion.Minor <= 4 && rootVersion.Build <= 1)
                {
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(rootVersion, new TemplateCreatedEvent(importedTemplates, TemplateAction.Import) { Compile = true });
                }
                
                // Do import templates
                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                Root.Instance.Import(XCatalog.Format(catalog.Element("Folder")));
                NotificationHelper.SendNotification("Import", "Global Templates", Resources.Resources.VerifyContentRepository, "Template", false);
            }
        }

        /// <summary>
        /// Publish the event
        /// </summary>
        /// <param name="needPublish">If client need to publish</param>
        /// <param name="globalContents">global Contents</param>
        private static void PublishEvent(bool needPublish, List<Content> globalContents)
        {
            if (needPublish && globalContents.Any())
            {
                foreach (var content in globalContents)
                {
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(content, new AfterGlobalContentUpdate(content));
                }
            }
        }

        /// <summary>
        /// Get the update and replace content
        /// </summary>
        /// <param name="catalog">conflict catalog with user choice</param>
        /// <returns>Returns the update and replace content</returns>
        private static IEnumerable<XElement> GetUpdateAndReplaceContent(XElement catalog)
        {
            var xmlUpdateOrReplace = new List<XElement>();
            // Override and Replace elements are taken from any depth in the catalog. Overrides
            // come first.
            var overrides = catalog.XPathSelectElements("//Override");
            var replaces = catalog.XPathSelectElements("//Replace");
            if (overrides != null && overrides.Any())
            {
                xmlUpdateOrReplace.AddRange(overrides);
            }

            if (replaces != null && replaces.Any())
            {
                xmlUpdateOrReplace.AddRange(replaces);
            }

            return xmlUpdateOrReplace;
        }

        /// <summary>
        /// Checks that the signatures of the importing templates are not used by other templates.
        /// </summary>
        /// <param name="catalog">The catalog of the importing templates</param>
        public static void CheckSignatures(XElement catalog)
        {
            var linq = SvcExecutionContext.Current.DataProvider.All<BaseTemplate>();
            List<string> ids = new List<string>();
            foreach (var xmlTemplate in catalog.XPathSelectElements("Templates/Template").ToList())
            {
                Guid signature = Value.Parse<Guid>(xmlTemplate.Element("Signature").Value);
                BaseTemplate idtemplate = linq.FirstOrDefault(t => t.Signature == signature);
                if (idtemplate != null && (idtemplate.Identifier != xmlTemplate.Element("Identifier").Value || Value.Format(idtemplate.Version) != xmlTemplate.Element("Version").Value))
                {
                    ids.Add(string.Format(CultureInfo.InvariantCulture, "The signature {0} \n of the importing template {1}({2}) \n is already used by the template {3}(v{4})", idtemplate.Signature, xmlTemplate.Element("Identifier").Value, xmlTemplate.Element("Version").Value, idtemplate.Identifier, Value.Format(idtemplate.Version)));
                }
            }

            if (ids.Count >= 1)
            {
                throw new InvalidDataException(string.Join("\n\n", ids));
            }
        }

        /// <summary>
        /// Gets possible suspicious external cross-references.
        /// </summary>
        /// <returns>The suspicious cross-references</returns>
        public static IEnumerable<XReference> GetSuspiciousXReferences()
        {
            var imports = new List<XReference>();
            var xreferences = Context.All<XReference>();
            // An entity and system pair that appears more than once is suspicious, and every entry
            // of such a pair is returned.
            foreach (var xref in xreferences.GroupBy(x => new { x.Entity, x.System }).Where(a => a.Count() > 1))
            {
                imports.AddRange(xreferences.Where(x => x.Entity == xref.Key.Entity && x.System == xref.Key.System));
            }

            return imports;
        }

        /// <summary>
        /// Get the specified target's external references
        /// </summary>
        /// <param name="system">The system</param>
        /// <param name="target">The target</param>
        /// <returns>Returns the entities</returns>
        public static IEnumerable<Entity> GetExternalReferences(string system, BaseTemplate target)
        {
            var ids = Context.Where<XReference>("Template = ? AND System = ?", target, system).Select(x => x.Entity);
            var references = new List<Entity>();
            // The entities are opened inside a scope for the other system, because their keys
            // belong to that database.
            new SvcExecutionContextScope(system, SvcExecutionContext.Current.Info, PlatformServiceHub.Instance, new DataProviderInitializer()).ExecuteRequest(() =>
                references.AddRange(ids.Select(reference => SvcExecutionContext.Current.DataProvider.Open<Entity>(reference)).Where(r => r != null)));

            return references;
        }

        /// <summary>
        /// Get the target's external references Systems
        /// </summary>
        /// <param name="target">The target</param>
        /// <returns>Returns the system names</returns>
        public static IList<string> GetExternalReferencesSystems(BaseTemplate target)
        {
            var references = Context.Where<XReference>("Template = ?", target);
            var systems = new List<string>();
            foreach (var reference in references.Where(reference => !systems.Contains(reference.System)))
            {
                systems.Add(reference.System);
            }

            return systems;
        }
        #endregion

        /// <summary>
        /// Remove unused templates and references.
        /// </summary>
        /// <param name="xmlCatalog">The catalog containing purgeable objects</param>
        /// <returns>Any errors that may arise</returns>
        public static string Purge(XNode xmlCatalog)
        {
            NotificationHelper.SendNotification("Purge", "Global Templates", "Starting template purge...", "Template", false);
            HierarchyLockingExtension.LockHierarchy(Root.Instance, "Purge");
            List<Reference> allReferences = SvcExecutionContext.Current.DataProvider.All<Reference>().ToList();
            PurgeTemplatesIteratively(xmlCatalog.XPathSelectElements("Templates/Template").Select(x => long.Parse(x.Attribute("ID").Value, CultureInfo.InvariantCulture)).ToList(), allReferences);

            // It always returns null. Errors are only raised as exceptions.
            return null;
        }

        /// <summary>
        /// Deletes purgeable templates in their iterative calling order.
        /// </summary>
        /// <param name="templateKeys">list of template keys to delete</param>
        /// <param name="allReferences">All references in the database</param>
        private static void PurgeTemplatesIteratively(IList<long> templateKeys, List<Reference> allReferences)
        {
            // The loop repeats until a pass makes no change. A template that is still included can
            // become deletable once the template including it has been purged in a later pass.
            List<long> purged = new List<long>();
            List<long> external = new List<long>();
            List<long> keep = new List<long>();

            bool incrementalChange = false;
            IEnumerable<long> templatesToBePurged;
            do
            {
                incrementalChange = false;
                foreach (long templateKey in templateKeys.Except(purged.Union(external)))
                {
                    var template = SvcExecutionContext.Current.DataProvider.First<BaseTemplate>("%ID = ?", templateKey);
                    // Externally referenced templates are never deleted and are not looked at
                    // again.
                    if (Root.HasExternalReference(template))
                    {
                        if (!external.Contains(templateKey))
                        {
                            external.Add(templateKey);
                        }
                    }
                    else if (Root.IsBaseTemplateIncluded(template))
                    {
                        if (!keep.Contains(templateKey))
                        {
                            keep.Add(templateKey);
                            incrementalChange = true;
                        }
                    }
                    else
                    {
                        // References to the template are removed, with a notification, before the
                        // template itself is deleted.
                        foreach (var reference in allReferences.Where(r => r.Target == template))
                        {
                            var parent = reference.Parent;
                            Templatization.Domain.SendReferenceDeleted(reference, parent);
                            parent.DeleteNode(reference);
                        }

                        Root.DeleteBaseTemplate(template);
                        Templatization.Domain.SendBaseTemplateDeleted(template);
                        if (keep.Contains(templateKey))
                        {
                            keep.Remove(templateKey);
                            incrementalChange = true;
                        }

                        purged.Add(templateKey);
                    }
                }

                templatesToBePurged = templateKeys.Except(purged.Union(external));
                // The loop stops when only kept templates are left and nothing changed in this
                // pass, which guarantees that it ends.
                if (!templatesToBePurged.Except(keep).Any() && !incrementalChange)
                {
                    break;
                }
            }
            while (templatesToBePurged.Any());

            SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
        }

        /// <summary>
        /// Gets the Purge Catalog
        /// </summary>
        /// <param name="targets">The targets</param>
        /// <returns>Returns a catalog of purgeable elements</returns>
        public static XElement GetPurgeCatalog(IList<object> targets)
        {
            PurgeHelper purger = new PurgeHelper();

            var allPurgeableReferences = purger.GetAllPurgeableReferences(targets != null ? targets.OfType<Group>() : new List<Group>() { Root.Instance });
            var templates = allPurgeableReferences.Select(r => r.Target).Distinct().ToList();

            var root = new XElement("Catalog");
            root.Add(GetCatalogTemplates(templates.ToDictionary(t => t, t => purger[t].UsedBy)));
            // The hierarchy is limited to references whose targets are in the purge list.
            root.Add(GetPurgeHierarchy(Root.Instance, allPurgeableReferences.Where(r => templates.Contains(r.Target)).ToList()));

            return root;
        }

        /// <summary>
        /// Gets the purge hierarchy
        /// </summary>
        /// <param name="parent">The parent</param>
        /// <param name="references">The cross-references</param>
        /// <returns>Returns the xml hierarchy</returns>
        private static XElement GetPurgeHierarchy(Group parent, List<Reference> references)
        {
            XElement hierarchy = XCatalog.GetXGroup(parent);
            XElement children = new XElement("Children");

            foreach (var group in parent.Children.OfType<Group>())
            {
                var node = GetPurgeHierarchy(group, references);
                if (node != null)
                {
                    children.Add(node);
                }
            }

            foreach (var reference in parent.Children.OfType<Reference>().Where(references.Contains))
            {
                var node = XCatalog.GetXReference(reference);
                if (node != null)
                {
                    children.Add(node);
                }
            }

            hierarchy.Add(children);

            // Folders with no purgeable content are left out by returning null.
            if (!children.HasElements)
            {
                return null;
            }

            return hierarchy;
        }

        /// <summary>
        /// Checks if a template can be upgraded
        /// </summary>
        /// <param name="template">The template to check</param>
        /// <returns>True if the template has dependencies with a newer version, false otherwise.</returns>
        public static bool CanUpdateTemplate(BaseTemplate template)
        {
            // A template can be updated when any of its direct or inherited dependencies is not
            // the latest non-obsolete template with the same identifier.
            return Dependencies(template).Any(t => GetLatestTemplate(t.Identifier) != t);
        }

        /// <summary>
        /// Gets all dependecies and dependencies due to inheritance
        /// </summary>
        /// <param name="template">The targeted template</param>
        /// <returns>Returns all the dependencies list</returns>
        public static IEnumerable<BaseTemplate> Dependencies(BaseTemplate template)
        {
            var directDependencies = template.Dependencies;
            return directDependencies.Union(directDependencies.SelectMany(Dependencies)).Distinct();
        }

        #region Update a catalog
        /// <summary>
        /// Gets the catalog template that will possibly be updated
        /// </summary>
        /// <param name="folder">current folder</param>
        /// <param name="isIncludeSubFolders">should include all sub folders</param>
        /// <returns>returns a catalog template</returns>
        public static XElement GetFolderUpdateTemplatesCatalog(Group folder, bool isIncludeSubFolders)
        {
            XElement root = new XElement("Catalog");
            XElement topLevelTemplates = new XElement("TopLevelTemplates");
            root.Add(topLevelTemplates);
            AddToCatalog(folder, topLevelTemplates, isIncludeSubFolders);

            return root;
        }

        /// <summary>
        /// Add Template to Catalog.
        /// </summary>
        /// <param name="folder">current folder</param>
        /// <param name="topLevelTemplates">Top level templates</param>
        /// <param name="isIncludeSubFolders">should include all sub folders</param>
        private static void AddToCatalog(Group folder, XElement topLevelTemplates, bool isIncludeSubFolders)
        {
            foreach (Reference rf in folder.Children.OfType<Reference>())
            {
                XElement templatesElement = new XElement("Templates");

                templatesElement.Add(new XAttribute("ReferenceID", rf.Key));
                templatesElement.Add(new XAttribute("TemplateID", rf.Target.Key));
                templatesElement.Add(new XElement("ReferencePath", Helper.Format(folder)));

                GetUpdateTemplate(templatesElement, rf.Target, rf.Target, true);
                topLevelTemplates.Add(templatesElement);
            }

            if (isIncludeSubFolders)
            {
                foreach (Group childFolder in folder.Children.OfType<Group>())
                {
                    AddToCatalog(childFolder, topLevelTemplates, isIncludeSubFolders);
                }
            }
        }

        /// <summary>
        /// Gets the catalog template that will possibly be updated when the current template is being updated.
        /// </summary>
        /// <param name="template">The template to update</param>
        /// <returns>Returns the catalog template</returns>
        public static XElement GetUpdateTemplateCatalog(BaseTemplate template)
        {
            var root = new XElement("Catalog",
                new XElement("Update", Value.Format(template.Key)),
                new XElement("Templates")
            );

            GetUpdateTemplate(root, template, template);
            return root;
        }

        /// <summary>
        /// Gets the update template.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="original">what is the template.</param>
        /// <param name="replacement">what will replace the template.</param>
        /// <param name="isFolderUpdateTemplates">Update templates at folder level</param>
        /// <returns>Returns bool.</returns>
        public static bool GetUpdateTemplate(XElement root, BaseTemplate original, BaseTemplate replacement, bool isFolderUpdateTemplates = false)
        {
            var dependencies = replacement.Dependencies.ToDictionary(d => d, GetLatest);
            // This is true when any dependency, at any depth, has a newer version. Aggregate is
            // used instead of Any so that every dependency is added to the catalog.
            var created = dependencies.Aggregate(false, (v, d) => v | GetUpdateTemplate(root, d.Key, d.Value, isFolderUpdateTemplates)) | dependencies.Any(d => !ReferenceEquals(d.Key, d.Value));

            GetUpdateX(root, original, replacement, dependencies.Values.ToList(), created, isFolderUpdateTemplates);

            return created;
        }

        /// <summary>
        /// Gets the update X.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="original">what is the template.</param>
        /// <param name="replacement">what will replace the template.</param>
        /// <param name="dependencies">The dependencies.</param>
        /// <param name="created">if set to <c>true</c> [created templates].</param>
        /// <param name="isFolderUpdateTemplates">Update templates at folder level</param>
        /// <returns>Returns update X node</returns>
        public static XElement GetUpdateX(XNode root, BaseTemplate original, BaseTemplate replacement, IList<BaseTemplate> dependencies, bool created, bool isFolderUpdateTemplates = false)
        {
            string key;
            if (isFolderUpdateTemplates)
            {
                // In a folder update the search covers only this Templates entry, so the same
                // template can appear under several top-level entries.
                key = string.Format(CultureInfo.InvariantCulture, "./Template/Identifier[.='{0}']", replacement.Identifier);
            }
            else
            {
                key = string.Format(CultureInfo.InvariantCulture, "./Templates/Template/Identifier[.='{0}']", replacement.Identifier);
            }

            var xmlTemplate = root.XPathSelectElement(key);
            XElement returnVal;
            if (xmlTemplate != null)
            {
                returnVal = xmlTemplate;
            }
            else
            {
                var template = XCatalog.GetXTemplate(replacement, dependencies);
                if (created)
                {
                    // The options list is taken in the order build, minor, major. The build bump
                    // is the default NewVersion.
                    var versions = Root.GetVersionOptions(replacement);
                    template.SetAttributeValue("NewBuildVersion", Value.Format(versions[0]));
                    template.SetAttributeValue("NewMinorVersion", Value.Format(versions[1]));
                    template.SetAttributeValue("NewMajorVersion", Value.Format(versions[2]));
                    template.Add(new XElement("NewVersion", Value.Format(versions[0])));
                }
                else
                {
                    template.SetAttributeValue("Exist", "True");
                    // When a newer version already exists, the entry records the old version
                    // together with the existing newer one.
                    if (!ReferenceEquals(replacement, original))
                    {
                        template.XPathSelectElement("Version").Value = Value.Format(original.Version);
                        template.Add(new XElement("NewVersion", Value.Format(replacement.Version)));
                    }
                }

                if (isFolderUpdateTemplates)
                {
                    ((XElement)root).Add(template);
                }
                else
                {
                    root.XPathSelectElement("Templates").Add(template);
                }

                returnVal = template;
            }

            return returnVal;
        }
        #endregion

        /// <summary>
        /// Determines whether [is valid identifier and vesion] [the specified identifier].
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="version">The version.</param>
        /// <returns><c>true</c> if [is valid identifier and vesion] [the specified identifier]; otherwise, <c>false</c>.</returns>
        public static bool IsValidIdentifierAndVesion(string identifier, Version version)
        {
            // Only names reserved by other sessions count. The identifier is compared ignoring
            // case.
            return !activeTemplatesForSave.Where(item => item.Value != SvcExecutionContext.Current.Info.Session.SessionId)
                .Any(item => item.Key.Key.Equals(identifier, StringComparison.OrdinalIgnoreCase) && item.Key.Value.Equals(version));
        }

        /// <summary>
        /// Determines whether [is template identifier unique] [the specified identifier].
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="version">The version.</param>
        /// <returns><c>true</c> if [is template identifier unique] [the specified identifier]; otherwise, <c>false</c>.</returns>
        public static bool IsTemplateIdentifierUnique(string identifier, Version version)
        {
            return !SvcExecutionContext.Current.DataProvider.All<BaseTemplate>().Any(t => t.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase) && t.Version.Equals(version)) && IsValidIdentifierAndVesion(identifier, version);
        }

        /// <summary>
        /// Gets the wizard identifiers which are being used by other session.
        /// </summary>
        /// <returns>A list of template identifiers </returns>
        public static List<string> GetWizardIdentifiersForOtherSessions()
        {
            return activeTemplatesForSave.Where(item => item.Value != SvcExecutionContext.Current.Info.Session.SessionId).Select(x => x.Key).Select(x => x.Key).ToList();
        }

        /// <summary>
        /// Adds the active template for save on begin save.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="version">The version.</param>
        /// <param name="newIdentifier">The new identifier.</param>
        /// <param name="newVersion">New version.</param>
        public static void AddOrUpdateActiveTemplateForSave(string identifier, Version version, string newIdentifier, Version newVersion)
        {
            // All access to the shared dictionary is made under a lock on the dictionary itself.
            lock (activeTemplatesForSave)
            {
                // When this session renames its own reservation, the old entry is removed and any
                // saved content is moved to the new identifier and version.
                if (activeTemplatesForSave.Where(item => item.Value == SvcExecutionContext.Current.Info.Session.SessionId).Any(item => item.Key.Key.Equals(identifier, StringComparison.OrdinalIgnoreCase) && item.Key.Value.Equals(version)))
                {
                    var key = activeTemplatesForSave.Where(item => item.Value == SvcExecutionContext.Current.Info.Session.SessionId).FirstOrDefault(item => item.Key.Key.Equals(identifier, StringComparison.OrdinalIgnoreCase) && item.Key.Value.Equals(version)).Key;
                    activeTemplatesForSave.Remove(key);
                    var content = DomainRoot.Search<GlobalSaveContent>(identifier, version.ToString()).FirstOrDefault();
                    if (content != null)
                    {
                        content.Identifier = newIdentifier;
                        content.Version = newVersion.ToString();
                        SvcExecutionContext.Current.DataProvider.Commit();
                    }
                }

                // Add throws if another session already holds this exact key.
                if (!activeTemplatesForSave.Where(item => item.Value == SvcExecutionContext.Current.Info.Session.SessionId).Any(item => item.Key.Key.Equals(newIdentifier, StringComparison.OrdinalIgnoreCase) && item.Key.Value.Equals(newVersion)))
                {
                    var newEntry = new KeyValuePair<string, Version>(newIdentifier, newVersion);
                    activeTemplatesForSave.Add(newEntry, SvcExecutionContext.Current.Info.Session.SessionId);
                }
            }
        }

        /// <summary>
        /// Remove active template when the save has been completed.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="onSave">Action perform when active template being checked out or not.</param>
        public static void RemoveActiveTemplateOnCancelOrSave(Guid sessionId, bool onSave = false)
        {
            lock (activeTemplatesForSave)
            {
                // Only the first entry of the session is removed in each call.
                if (activeTemplatesForSave.ContainsValue(sessionId))
                {
                    var key = activeTemplatesForSave.FirstOrDefault(item => item.Value == sessionId).Key;
                    activeTemplatesForSave.Remove(key);
                    if (!onSave)
                    {
                        var content =
                            DomainRoot.Search<GlobalSaveContent>(
                                key.Key,
                                key.Value.ToString()).FirstOrDefault();
                        if (content != null)
                        {
                            content.Parent.RemoveContent(content);
                            content.Evict();
                            SvcExecutionContext.Current.DataProvider.Commit();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the active template for save when session is being terminated.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="notification">The notification.</param>
        [Subscribe(Source = typeof(object), Message = typeof(SessionTerminationNotification))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "source", Justification = "source not required but added becaue of structure of event subscriber")]
        [SuppressMessage("StyleCop.CSharp.CsParser", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        public static void OnFrameSessionTermination(object source, SessionTerminationNotification notification)
        {
            // Only frame sessions hold reservations to release here.
            if (notification.SessionType == FoundationEssentials.SessionType.Frame)
            {
                RemoveActiveTemplateOnCancelOrSave(notification.SessionId, false);
            }
        }

        /// <summary>
        /// AOD Security Action: acquires exclusive lock on the hierarchy.
        /// </summary>
        /// <param name="instance">The running instance</param>
        /// <param name="clientGuid">The client's unique session identifier</param>
        internal static void AcquireExclusiveRootAccessForOfflineSecurityChange(Root instance, Guid clientGuid)
        {
            Systems.Domain.CheckActiveClients(false);
            HierarchyLockingExtension.LockHierarchy(instance, "Security Update");
        }
    }
}
