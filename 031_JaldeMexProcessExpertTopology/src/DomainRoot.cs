namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml.Linq;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Feedbacks;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.Data.Locking;
    using JaldeMex.ProcessExpert.Data.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationServices;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.FoundationUtils.Source;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Instantiation.Transient;
    using JaldeMex.ProcessExpert.Systems;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Topology.Events;
    using JaldeMex.ProcessExpert.Topology.Queries;
    using JaldeMex.ProcessExpert.Topology.Source;
    using JaldeMex.ProcessExpert.Topology.Source.Commands.Feedbacks;
    using JaldeMex.ProcessExpert.Topology.Transient;
    using RealExecutionContext = JaldeMex.ProcessExpert.FoundationEssentials.Services.SvcExecutionContext;

    using Formatter = JaldeMex.ProcessExpert.Data.Externalization.Formatter;
    using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;
    using Configuration = JaldeMex.ProcessExpert.FoundationUtils.Configuration;

    /// <summary>
    /// Persisted root of the topology folder tree. Besides the folder behaviour inherited from
    /// TopologyFolder, it answers template update and replace requests and trims multitarget delete
    /// input. It is found through Instance rather than held in a field, and with its constructor
    /// private, CreateRootOnSystemCreation is the only place that builds one.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [Persistible]
    public sealed class DomainRoot : TopologyFolder, IUpdateReplaceTemplateHandler, IProcessMultitargetDeleteInputHandler
    {
        /// <summary>
        /// Starts with an empty name; the creator assigns the identifier "Root" right afterwards.
        /// </summary>
        private DomainRoot()
            : base(string.Empty)
        {
        }

        /// <summary>
        /// Looked up on every access by asking the current data provider for the first DomainRoot.
        /// Nothing is cached, so code that touches Instance inside a loop queries the provider each
        /// time. CreateRootOnSystemCreation treats a null result as meaning that no root exists
        /// yet.
        /// </summary>
        public static DomainRoot Instance
        {
            get
            {
                return SvcExecutionContext.Current.DataProvider.First<DomainRoot>();
            }
        }

        /// <summary>
        /// Handles the NewSystemCreated message published by PeSystem; both parameters exist only
        /// because the subscriber signature needs them. The Instance null check guards creation, so
        /// a repeated notification does not add a second root.
        /// </summary>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(NewSystemCreated))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "notification not required but added because of structure of event subscriber", MessageId = "notification")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "system not required but added because of structure of event subscriber", MessageId = "system")]
        public static void CreateRootOnSystemCreation(PeSystem system, NewSystemCreated notification)
        {
            if (Instance == null)
            {
                // The new root gets the fixed identifier "Root", the same literal that
                // ConvertEquipmentToUpdateTemplateFeedbackItem puts in front of entity paths.
                var notDefault = new DomainRoot();
                notDefault.Identifier = "Root";
            }
        }

        /// <summary>
        /// Overridden with an empty body and no base call, so an identifier change on the root runs
        /// none of the logic the TopologyFolder version would run.
        /// </summary>
        protected override void OnIdentifierChanging(string propName, string value)
        {
        }

        /// <summary>
        /// Each target must implement IUpdateTemplateTarget; any other object makes the cast throw
        /// InvalidCastException and aborts GetUpdatableInstance. The target's updateable entities
        /// are then turned into feedback rows one by one.
        /// </summary>
        private static IEnumerable<UpdateReplaceTemplateItem> FetchUpdateableEntities(object obj)
        {
            return ((IUpdateTemplateTarget)obj).FetchUpdateableEntities().Select(ConvertEquipmentToUpdateTemplateFeedbackItem);
        }

        /// <summary>
        /// Builds the row that DoUpdate later consumes. EntityType holds the CLR full type name
        /// that DoUpdate resolves back through TypeCache, and EntityKey reopens the entity.
        /// FullPath gets a literal "Root\" prefix, so an entity at "Plant\Line1\Pump1" is shown as
        /// "Root\Plant\Line1\Pump1". TemplateVersion is the version in use, and
        /// LatestTemplateVersion is looked up by template identifier, which lets a caller compare
        /// the two.
        /// </summary>
        private static UpdateReplaceTemplateItem ConvertEquipmentToUpdateTemplateFeedbackItem(ITemplatizedTopologyEntity topologyEntity)
        {
            return new UpdateReplaceTemplateItem()
            {
                EntityKey = topologyEntity.Key,
                EntityType = topologyEntity.GetType().FullName,
                EntityName = topologyEntity.EntityType,
                FullPath = "Root" + @"\" + topologyEntity.FullPath,
                Identifier = topologyEntity.Identifier,
                TemplateIdentifier = topologyEntity.ReferenceInstance.Template.Identifier,
                TemplateVersion = topologyEntity.ReferenceInstance.Template.Version.ToString(),
                LatestTemplateVersion = Templatization.Domain.GetLatestTemplate(topologyEntity.ReferenceInstance.TemplateIdentifier).Version.ToString()
            };
        }

        /// <summary>
        /// Delegates to DoUpdate in its "Update Template" mode. Every element of targetList must be
        /// an UpdateReplaceTemplateItem, because DoUpdate casts each one.
        /// </summary>
        public void UpdateInstance(IEnumerable<object> targetList, Result result = null)
        {
            DoUpdate(targetList.ToList(), "Update Template");
        }

        /// <summary>
        /// Flattens the rows of all targets into one list, in target order; an empty targetList
        /// gives an empty list.
        /// </summary>
        public List<UpdateReplaceTemplateItem> GetUpdatableInstance(IEnumerable<object> targetList)
        {
            return targetList.SelectMany(FetchUpdateableEntities).ToList();
        }

        /// <summary>
        /// Moves a node to another folder. The old parent, the entity's whole hierarchy and the new
        /// parent are all locked before anything changes, so a ConcurrentUsageException from any
        /// lock leaves the tree structure as it was. oldPath is read before RemoveChild because
        /// FullPath follows the current parent. newPath is the destination folder's path, not the
        /// entity's new full path.
        /// </summary>
        public static void MoveEntity(NodeEntity entity, TopologyFolder newParent, XContainer rootElement)
        {
            var parent = entity.ParentFolder;
            var oldPath = entity.FullPath;
            var newPath = newParent.FullPath;
            parent.LockForModification(parent.Identifier);
            entity.LockHierarchyForModification();
            newParent.LockForModification(newParent.Identifier);
            parent.RemoveChild(entity);
            newParent.AddChild(entity);
            // Only folders are checked for a name clash; other node types keep their identifier
            // after the move.
            if (entity is TopologyFolder)
            {
                // When the validator returns the current identifier, nothing is recorded. When it
                // returns a different one, a summary element with both names is appended to
                // rootElement before the identifier is changed.
                string uniqueTargetName = IdentifierValidator.GetFolderUniqueIdentifierForMove(newParent, entity.Identifier, entity.Key);
                if (entity.Identifier != uniqueTargetName)
                {
                    AddMoveSummary(entity.Identifier, uniqueTargetName, newParent.FullPath, rootElement);
                    entity.Identifier = uniqueTargetName;
                }
            }

            // Sent last, after the parent change and any rename, carrying the old full path and
            // the destination folder's path.
            entity.SendMoveNotification(oldPath, newPath);
        }

        /// <summary>
        /// Appends one element per rename. For example, AddMoveSummary("Area1", "Area2", "Plant",
        /// root) adds &lt;Entity Path="Plant" Description="Area1 is renamed to Area2." /&gt; to
        /// root.
        /// </summary>
        private static void AddMoveSummary(string oldName, string newName, string targetPath, XContainer rootXElement)
        {
            XElement entity = new XElement("Entity");
            XAttribute pathAttribute = new XAttribute("Path", targetPath);
            string description = string.Format(CultureInfo.InvariantCulture, "{0} is renamed to {1}.", oldName, newName);
            XAttribute descriptionAttribute = new XAttribute("Description", description);

            entity.Add(pathAttribute);
            entity.Add(descriptionAttribute);
            rootXElement.Add(entity);
        }

        /// <summary>
        /// Shared by UpdateInstance and ReplaceInstanceTemplate over UpdateReplaceTemplateItem
        /// rows. The first loop opens, checks and locks each entity; locked and missing entities
        /// are reported and skipped, while any other exception unlocks what was already locked and
        /// propagates. The second loop updates the surviving entities, then interface links are
        /// recreated and the overall audit status is set. The finally block unlocks the survivors
        /// even if an update throws.
        /// </summary>
        public static void DoUpdate(IEnumerable<object> updatableDevices, string operation)
        {
            List<InterfaceLink> linkList = new List<InterfaceLink>();
            List<object> devices = updatableDevices.ToList();
            // Both flags span both loops and feed NotifyCompletionStatus. templateNotUpdated turns
            // true on any skipped or unresolved item, and success turns true once any item is
            // locked or updated.
            bool templateNotUpdated = false;
            bool success = false;
            // deletedDevice holds the rows dropped in the first loop. lockedDevices holds only the
            // rows locked so far, for the unlock on an unexpected exception.
            List<object> deletedDevice = new List<object>();
            List<object> lockedDevices = new List<object>();

            // Any operation other than "Update Template" is worded as a replace. "Update Template"
            // gives the target text "Update Device Template", and "Replace Template" gives
            // "Replace Device Template".
            string assignment = "Update Template" == operation ? "Update" : "Replace";
            string target = string.Format(CultureInfo.InvariantCulture, "{0} {1}", assignment, "Device Template");
            // The opening notification names the single item's path and entity name, or "Multiple
            // Entities" when there are two or more. An empty list reaches devices[0] and throws
            // ArgumentOutOfRangeException before anything is locked, so at least one row is
            // required.
            NotificationHelper.SendNotification(operation, devices.Count() > 1 ? "Multiple Entities" : ((UpdateReplaceTemplateItem)devices[0]).FullPath, target, devices.Count() > 1 ? "Multiple Entities" : ((UpdateReplaceTemplateItem)devices[0]).EntityName);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            foreach (var item in devices)
            {
                UpdateReplaceTemplateItem updatableItem = (UpdateReplaceTemplateItem)item;

                string deviceType = updatableItem.EntityType;
                try
                {
                    // Resolves the entity's CLR type from the full name stored in the row and
                    // reopens the entity by key; a deleted entity surfaces as the
                    // EntityNotFoundException handled below.
                    Type type = TypeCache.Current.GetType(deviceType);
                    var rootEntity = (BaseEntity)SvcExecutionContext.Current.DataProvider.Open(type, updatableItem.EntityKey);
                    // Runs the mapping check before locking. If this check throws anything other
                    // than the two caught exceptions, the whole update aborts and the locks taken
                    // so far are released.
                    new IsEntityInvolvedInMapping { Target = rootEntity, Identifier = rootEntity.Identifier }.Execute();
                    // The item joins lockedDevices directly after its lock succeeds, so the
                    // catch-all handler releases exactly the locks that were taken.
                    rootEntity.LockForModification(rootEntity.Identifier);
                    lockedDevices.Add(item);
                    success = true;
                }
                catch (ConcurrentUsageException)
                {
                    // Someone else holds the entity, so the row is queued for removal and a
                    // "locked for modification" notice is sent. With a single row, the whole
                    // operation is marked failed and the exception is rethrown. With several rows,
                    // the loop moves on to the next one.
                    templateNotUpdated = ProcessLockException(deletedDevice, item, updatableItem);

                    if (devices.Count == 1)
                    {
                        SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                        throw;
                    }
                }
                catch (EntityNotFoundException)
                {
                    // The entity no longer exists; the row is dropped, reported by its identifier,
                    // and the run continues.
                    deletedDevice.Add(item);
                    string notificationMsg = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0} is not updated - Device {1} does not exist.",
                        updatableItem.Identifier,
                        updatableItem.Identifier);
                    NotificationHelper.SendNotification(
                        "Update",
                        updatableItem.FullPath,
                        notificationMsg,
                        "Instance");

                    templateNotUpdated = true;
                }
                catch (Exception)
                {
                    // Any other failure releases the locks taken for earlier rows and rethrows.
                    // The current row is not in lockedDevices, since it is added only after a
                    // successful lock.
                    ProcessUnlockUpdateTemplate(lockedDevices);
                    throw;
                }
            }

            // Removes the skipped rows from devices, leaving exactly the rows that were locked.
            // The second loop and the final unlock therefore cover the same set.
            devices.RemoveRange(deletedDevice);
            try
            {
                foreach (UpdateReplaceTemplateItem updatableItem in devices)
                {
                    Type type = TypeCache.Current.GetType(updatableItem.EntityType);
                    // The entity is reopened by key here rather than reusing the object opened in
                    // the first loop.
                    var entityImplementation = (ITemplateUpdateable)SvcExecutionContext.Current.DataProvider.Open(type, updatableItem.EntityKey);

                    // Template data comes from the entity itself when it is an
                    // ITemplatizedTopologyEntity. Otherwise it comes from the first equipment of a
                    // DeviceIoRootEntity, and any other type fails the cast.
                    var device = entityImplementation as ITemplatizedTopologyEntity
                        ?? ((DeviceIoRootEntity)entityImplementation).Equipments.First();
                    // The old template identifier and version are read before UpdateTemplate
                    // changes the reference instance, because the replace notification prints both
                    // the old and the new values.
                    string identifier = device.ReferenceInstance.Template.Identifier;
                    Version oldTemplateVersion = device.ReferenceInstance.Template.Version;
                    try
                    {
                        IList<InterfaceLink> linksToBeRestored;

                        // The row's TemplateIdentifier and TemplateVersion choose the template to
                        // apply. Links handed back in linksToBeRestored are gathered across all
                        // devices and recreated only after the loop, once every device in the
                        // batch carries its new template.
                        entityImplementation.UpdateTemplate(
                                             updatableItem.TemplateIdentifier,
                                             updatableItem.TemplateVersion,
                                             out linksToBeRestored);

                        linkList.AddRange(linksToBeRestored);
                        success = true;
                        SendUpdateTemplateNotification(operation, device, oldTemplateVersion, identifier);
                    }
                    catch (TemplateNotFoundException exception)
                    {
                        // A missing template only skips this device, with a notice. Other
                        // exceptions leave the loop and skip link restoring and status reporting,
                        // but the finally block still unlocks.
                        NotificationHelper.SendNotification("Update", updatableItem.FullPath, exception.Message, "Instance");
                        templateNotUpdated = true;
                    }
                }

                // Each gathered link is rebuilt by RestoreLink under its old identifier.
                linkList.ForEach(RestoreLink);
                NotifyCompletionStatus(templateNotUpdated, success);
            }
            finally
            {
                // Runs on both success and failure, releasing the session locks on every row that
                // reached the second loop.
                ProcessUnlockUpdateTemplate(devices);
            }
        }

        /// <summary>
        /// Records the row as dropped and sends the locked notice, for example "Pump1 (TplA [1.2])
        /// template is not updated - locked for modification.". It returns true so the caller can
        /// set templateNotUpdated.
        /// </summary>
        private static bool ProcessLockException(List<object> deletedDevice, object updatableItem, UpdateReplaceTemplateItem item)
        {
            deletedDevice.Add(updatableItem);
            string notificationMessage = string.Format(
                CultureInfo.InvariantCulture,
                "{0} ({1} [{2}]) template is not updated - locked for modification.",
                item.Identifier,
                item.TemplateIdentifier,
                item.TemplateVersion);
            NotificationHelper.SendNotification("Update", item.FullPath, notificationMessage, "Instance");
            return true;
        }
        /// <summary>
        /// Reopens each row's entity by key and releases its shared session lock. The rows must be
        /// UpdateReplaceTemplateItem objects, because the foreach casts them.
        /// </summary>
        private static void ProcessUnlockUpdateTemplate(IEnumerable<object> deviceList)
        {
            foreach (UpdateReplaceTemplateItem updatableItem in deviceList)
            {
                Type type = Registry.GetType(updatableItem.EntityType);
                var rootEntity = (BaseEntity)SvcExecutionContext.Current.DataProvider.Open(type, updatableItem.EntityKey);
                SvcExecutionContext.Current.LockProvider.Unlock(rootEntity, LockScope.Shared, LockMode.Session);
            }
        }

        /// <summary>
        /// Maps the two flags to one audit outcome. If some rows were skipped and some succeeded,
        /// the result is "Completed with warnings". If rows were skipped and none succeeded, it is
        /// "Not successful". If no row was skipped, it is "Completed", whatever success holds.
        /// </summary>
        private static void NotifyCompletionStatus(bool templateNotUpdated, bool success)
        {
            if (templateNotUpdated && success)
            {
                SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
            }
            else if (templateNotUpdated)
            {
                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
            }
            else
            {
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }
        }

        /// <summary>
        /// For an update the message reads, for example, "Pump1 (TplA) is updated from v[1.0] to
        /// v[1.1]"; for a replace it reads "Pump1 is replaced from TplA [1.0] to TplB [2.0]". New
        /// values are read from the device after UpdateTemplate, and old values come from the
        /// caller. Any other operation value still sends the notification, with an empty message.
        /// </summary>
        private static void SendUpdateTemplateNotification(string operation, ITemplatizedTopologyEntity device, Version oldTemplateVersion, string oldTemplateIdentifier)
        {
            string notificationMessage = string.Empty;
            switch (operation)
            {
                case "Update Template":
                    notificationMessage = string.Format(
                                                    CultureInfo.InvariantCulture,
                                                    "{0} ({1}) is updated from v[{2}] to v[{3}]",
                                                    device.Identifier,
                                                    device.ReferenceInstance.TemplateIdentifier,
                                                    oldTemplateVersion,
                                                    device.ReferenceInstance.Template.Version);
                    break;
                case "Replace Template":
                    notificationMessage = string.Format(
                                                    CultureInfo.InvariantCulture,
                                                    "{0} is replaced from {1} [{2}] to {3} [{4}]",
                                                    device.Identifier,
                                                    oldTemplateIdentifier,
                                                    oldTemplateVersion,
                                                    device.ReferenceInstance.TemplateIdentifier,
                                                    device.ReferenceInstance.Template.Version);
                    break;
            }

            NotificationHelper.SendNotification(
                                "Update",
                                device.FullPath,
                                notificationMessage,
                                device.EntityType);
        }

        /// <summary>
        /// Builds a new link between the same source and destination instances and interfaces
        /// through Instantiation.Domain, and gives it the old link's identifier; the passed-in link
        /// object itself is not reused.
        /// </summary>
        private static void RestoreLink(InterfaceLink link)
        {
            Instance source = link.SourceInstance;
            Instance destination = link.DestinationInstance;
            InstanceInterface sourceInterface = link.SourceInterface;
            InstanceInterface destinationInterface = link.DestinationInterface;
            var newLink = (Instantiation.BaseEntity)Instantiation.Domain.CreateInterfaceLink(source, sourceInterface, destination, destinationInterface);
            newLink.Identifier = link.Identifier;
        }

        /// <summary>
        /// Runs DoUpdate in replace mode. The outcome reaches the user only through notifications
        /// and the audit status, and the returned list is null.
        /// </summary>
        public List<ReplaceTemplateSummary> ReplaceInstanceTemplate(List<UpdateReplaceTemplateItem> targetList, Result result = null)
        {
            DoUpdate(targetList, "Replace Template");
            return null;
        }

        /// <summary>
        /// Lists the templates whose "Hardware family" attribute is "Modbus TCP Device" and whose
        /// state is approved for production or for engineering, sorted with
        /// TemplateIdentifierComparer.
        /// </summary>
        public List<Template> FetchAllTemplates()
        {
            var templates = Templatization.Domain.GetTemplatesFromAttribute("Hardware family", "Modbus TCP Device")
                                .Where(template => template.State == StateType.ApprovedForProduction || template.State == StateType.ApprovedForEngineering)
                                .ToList();
            templates.Sort(new TemplateIdentifierComparer());
            return templates;
        }

        /// <summary>
        /// Finds a root entity by identifier and by exact CLR full type name. With zero or one
        /// match, or with no template identifier, it returns the first match or null. With several
        /// matches and a template identifier, only the Modbus type is narrowed, by the template
        /// identifier of its first equipment; any other type gives null. For example, two Modbus
        /// roots named "Dev1" using TplA and TplB, queried with TplB, return the second one.
        /// </summary>
        public static TopologyRootEntity GetTopologyRootEntityBy(string identifier, string type, string templateIdentifier)
        {
            List<TopologyRootEntity> rootEntities = SvcExecutionContext.Current.DataProvider.Where<TopologyRootEntity>("Identifier = ?", identifier).Where(e => e.GetType().FullName == type).ToList();
            if (rootEntities.Count > 1 && !string.IsNullOrEmpty(templateIdentifier))
            {
                if (type == typeof(ModbusRootEntity).FullName)
                {
                    return rootEntities.Cast<ModbusRootEntity>().FirstOrDefault(rootEntity => (rootEntity.Equipments[0]).ReferenceInstance.TemplateIdentifier == templateIdentifier);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return rootEntities.FirstOrDefault();
            }
        }

        /// <summary>
        /// Same lookup without the template filter, so among duplicate identifiers the first match
        /// is returned.
        /// </summary>
        public static TopologyRootEntity GetTopologyRootEntityBy(string identifier, string type)
        {
            return GetTopologyRootEntityBy(identifier, type, null);
        }

        /// <summary>
        /// A null target catalogs the whole tree starting from the root; otherwise only the given
        /// nodes are catalogued.
        /// </summary>
        public static XElement GetCatalog(List<NodeEntity> target)
        {
            if (target == null)
            {
                return Cataloger.Generate(new List<NodeEntity> { Instance });
            }
            else
            {
                return Cataloger.Generate(target);
            }
        }

        /// <summary>
        /// Writes an export archive for the catalog and returns only its random file name. The file
        /// lives in Configuration.Folders.Temporary, so callers must combine the two. Equipment
        /// nodes are listed and checked first, then locked together with their ancestor folders,
        /// and a lock conflict throws from LockForExport before any file is created.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "Reviewed. Ok to suppress")]
        public static string Export(XElement catalog)
        {
            var target = Cataloger.ListEquipment(catalog);
            Cataloger.CheckNodes(catalog, false);
            LockForExport(target);

            // The record is marked complete only after the formatter has been disposed, so a
            // failure while writing or saving leaves it incomplete.
            using (var transactionRecord = new TransactionRecord("Export", "Multiple Entities", "Starting topology export...", string.Empty, true))
            {
                string filename = Path.GetRandomFileName();

                using (var formatter = new Formatter(Path.Combine(Configuration.Folders.Temporary, filename)))
                {
                    // Each entity is written under the serial id stored in its catalog node;
                    // import later reads the same id back through Cataloger.GetSerialId and
                    // formatter.Deserialize.
                    foreach (XElement node in target)
                    {
                        var entity = Cataloger.Open(node);
                        entity.ExportEntity(formatter, Cataloger.GetSerialId(node));
                        string feedback = String.Format(CultureInfo.InvariantCulture, "{0} is exported", entity.Identifier);
                        NotificationHelper.SendNotification("Export", entity.FullPath, feedback, entity.EntityType);
                    }

                    // The catalog stream is rewound after Save so the formatter receives it from
                    // the first byte rather than from the position Save left.
                    var stream1 = new MemoryStream();
                    catalog.Save(stream1);
                    stream1.Seek(0, SeekOrigin.Begin);
                    formatter.AddStream("Catalog.xml", stream1);
                    string topologyVersion = new Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion).ToString().Substring(0, 5);
                    formatter.ZipUpdateComment(string.Format(CultureInfo.CurrentCulture, "{0}:{1}", "TopologyExplorer", topologyVersion));
                    NotificationHelper.SendNotification("Export", "Multiple Entities", "Updating the export file with catalog information...", string.Empty);

                    var streamDomain = new MemoryStream();
                    // Domain.xml holds the domain name "Topology" and Cataloger.CatalogVersion. It
                    // is built as text and parsed into an XDocument before being saved into its
                    // own stream.
                    string domain = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", "<Domain><Identifier>Topology</Identifier><Version>", Cataloger.CatalogVersion, "</Version></Domain>");

                    NotificationHelper.SendNotification("Export", "Multiple Entities", "Updating the export file with catalog information...", string.Empty);
                    var doc = XDocument.Parse(domain);
                    doc.Save(streamDomain);

                    streamDomain.Seek(0, SeekOrigin.Begin);
                    formatter.AddStream("Domain.xml", streamDomain);

                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                    NotificationHelper.SendNotification("Export", "Multiple Entities", "Saving the export file...", string.Empty);
                }

                transactionRecord.Complete = true;
                return filename;
            }
        }

        /// <summary>
        /// Exports every Modbus and Ethernet IP device root as a CSV file in the temporary folder
        /// and returns its full path in a ResultObject&lt;string&gt;. The device list is gathered
        /// inside a first transaction record. A second record covers writing the file, asking the
        /// client whether the target path is available, and reporting progress. A lock conflict
        /// sends a notice, marks the audit failed and rethrows.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "Reviewed. Ok to suppress")]
        public static Result ExportDevices()
        {
            IEnumerable<TopologyRootEntity> topologyRootEntities;
            string feedbackMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Export", "devices");
            using (new TransactionRecord("Export", Instance.Identifier, feedbackMessage, "Topology"))
            {
                IEnumerable<ModbusRootEntity> modbusDevices = SvcExecutionContext.Current.DataProvider.All<ModbusRootEntity>();
                IEnumerable<TopologyRootEntity> ethernetIPDevices = SvcExecutionContext.Current.DataProvider.All<EthernetIpDeviceRootEntity>();

                // Concat is deferred, so the combined sequence is first enumerated at the
                // OrderBy(...).ToList() call below, after this first transaction record has been
                // disposed.
                topologyRootEntities = modbusDevices.Concat(ethernetIPDevices);
            }

            TransactionRecord transactionRecord = null;
            try
            {
                using (transactionRecord = new TransactionRecord("Export", Instance.FullPath, "Starting devices export...", string.Empty))
                {
                    string file = $"{Path.GetRandomFileName()}.csv";
                    string deviceFileName = Path.Combine(Configuration.Folders.Temporary, file);
                    var csvDevices = new List<string>();

                    // Header row with fourteen columns. ReadDevice appends values in exactly this
                    // order, so a column added here needs a matching append there.
                    string[] parameters = new string[] { "Action", "DeviceName", "Description", "Template", "IPAddress", "SubnetMask", "ID", "EthernetNetwork", "Privilege", "IOSType", "EnableDHCP", "IdentifyByDeviceName", "MACAddress", "DTMDeviceName" };
                    var headingdevice = string.Join(",", parameters);
                    csvDevices.Add(headingdevice);
                    // Rows are sorted by device identifier with the default string comparer before
                    // any line is built.
                    topologyRootEntities = topologyRootEntities.OrderBy(device => device.Identifier).ToList();
                    ReadDevice(topologyRootEntities, csvDevices);

                    File.WriteAllLines(deviceFileName, csvDevices.ToArray());
                    var request = new ExportTopologyCsvFeedback(new ExportTopologyCsvTask());
                    // The client is asked through a feedback request. If it reports no available
                    // path, the audit is marked "Aborted" and a failed Result is returned without
                    // a file path.
                    if (!((ExportTopologyCsvFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(request)).IsPathAvailable)
                    {
                        SvcExecutionContext.Current.AuditProvider.Failed("Aborted");
                        return new Result { IsSuccess = false };
                    }

                    // Starts at 1 to skip the header. The device name is read back from column 1
                    // by splitting on commas; the description comes after the name, so commas
                    // inside it cannot shift that column.
                    for (int i = 1; i < csvDevices.Count; i++)
                    {
                        string[] strArray = csvDevices[i].Split(',');
                        string device = strArray[1];
                        string feedback = String.Format(CultureInfo.InvariantCulture, "{0} is exported", device);
                        NotificationHelper.SendNotification("Export", Instance.FullPath, feedback, null);
                    }

                    SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                    NotificationHelper.SendNotification("Export", Instance.FullPath, "Saving the export file...", string.Empty);
                    // csvDevices includes the header, so three lines produce "Exported (2)
                    // devices.", and a file with only the header sends no summary.
                    if (csvDevices.Count > 1)
                    {
                        string exportSummary = String.Format(CultureInfo.InvariantCulture, "Export summary: Exported ({0}) devices.", csvDevices.Count - 1);
                        NotificationHelper.SendNotification("Export", Instance.FullPath, exportSummary, string.Empty);
                    }

                    transactionRecord.Complete = true;
                    return new ResultObject<string> { Result = deviceFileName, IsSuccess = true };
                }
            }
            catch (ConcurrentUsageException)
            {
                NotificationHelper.SendNotification("Export", Instance.Identifier, "locked for modification", "Topology");
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();

                throw;
            }
            finally
            {
                // Disposes the second transaction record on every exit path, including the early
                // return and the rethrow.
                transactionRecord?.Dispose();
            }
        }

        private static void ReadDevice(IEnumerable<TopologyRootEntity> allDevicesInSystem, List<string> csvDevices)
        {
            StringBuilder deviceDetails = new StringBuilder();

            foreach (TopologyRootEntity device in allDevicesInSystem)
            {
                BaseDeviceIo modbusDevice = device.Equipments[0] as BaseDeviceIo;
                if (modbusDevice == null)
                {
                    continue;
                }

                string identifier = device.Identifier;
                NotificationHelper.SendNotification("Export", Instance.Identifier, string.Format(CultureInfo.InvariantCulture, "Fetching export data for {0}", identifier), "Topology");
                // A new builder per device keeps each row separate; the builder created at the top
                // is replaced before it is ever used.
                deviceDetails = new StringBuilder();
                deviceDetails.Append("Create,");
                deviceDetails.Append(device.Identifier + ",");
                deviceDetails.Append(Cataloger.CsvField(device.Description) + ",");
                // The Template column holds only the template identifier, not its version.
                deviceDetails.Append(modbusDevice.ReferenceInstance.TemplateIdentifier + ",");

                ReadProperty(deviceDetails, modbusDevice, "IPAddress");
                ReadProperty(deviceDetails, modbusDevice, "SubnetMask");
                ReadProperty(deviceDetails, modbusDevice, "ID");

                // The network column comes from the first built-in communication socket, which
                // must be an EthernetSocket; an unconnected socket leaves the column empty.
                var builtInSocket = (EthernetSocket)modbusDevice.BuiltInCommunicationSockets[0];
                var network = builtInSocket.ConnectedNetwork;
                if (network == null)
                {
                    deviceDetails.Append(',');
                }
                else
                {
                    deviceDetails.Append(network.Identifier + ",");
                }

                ReadProperty(deviceDetails, modbusDevice, "Privilege");
                ReadIOSTypeParameterProperty(deviceDetails, modbusDevice);
                ReadProperty(deviceDetails, modbusDevice, "EnableDHCP");
                ReadProperty(deviceDetails, modbusDevice, "IdentifyByDeviceName");
                ReadProperty(deviceDetails, modbusDevice, "MACAddress");
                ReadProperty(deviceDetails, modbusDevice, "DTMDeviceName");
                csvDevices.Add(deviceDetails.ToString());
                NotificationHelper.SendNotification("Export", Instance.Identifier, string.Format(CultureInfo.InvariantCulture, "Fetching export data completed for {0}", identifier), "Topology");
            }
        }

        /// <summary>
        /// Writes the parameter value only when the device exposes that parameter, then the column
        /// separator. DTMDeviceName is the last column, so it gets no separator, and appending the
        /// empty string adds nothing.
        /// </summary>
        private static void ReadProperty(StringBuilder deviceDetails, BaseDeviceIo device, string propName)
        {
            if (IsPropertyAvailable(device, propName))
            {
                deviceDetails.Append(device.ReferenceInstance.GetParameterValue(propName));
            }

            if (propName != "DTMDeviceName")
            {
                deviceDetails.Append(',');
            }
            else
            {
                deviceDetails.Append(string.Empty);
            }
        }

        /// <summary>
        /// Translates the stored numeric value into a name. A parameter value of "1" is written as
        /// the name without the Fast suffix, and any other value as the name ending in "Fast".
        /// TryUpdateIOSType maps these names back to 1 and 0.
        /// </summary>
        private static void ReadIOSTypeParameterProperty(StringBuilder deviceDetails, BaseDeviceIo device)
        {
            if (IsPropertyAvailable(device, "IOSType"))
            {
                string iostype = "TesysTEFast";
                if (device.ReferenceInstance.GetParameterValue("IOSType").ToString() == "1")
                {
                    iostype = "TesysTE";
                }

                deviceDetails.Append(iostype);
            }

            deviceDetails.Append(',');
        }

        /// <summary>
        /// Locks each entity in the catalog nodes for export, plus each of its ancestor folders
        /// that is not already locked, recording the entity's path as lock context. Nodes whose
        /// entity cannot be opened are passed over. A ConcurrentUsageException sends a notice
        /// naming the last entity reached, marks the audit failed and rethrows; locks already taken
        /// are not released here.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        private static void LockForExport(IEnumerable<XElement> nodes)
        {
            // Holds the identifier of the entity being locked so the failure notice can name it;
            // it stays empty if the conflict arises before any entity is reached.
            string identifier = string.Empty;
            TransactionRecord transactionRecord = null;

            try
            {
                string feedback = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Export", SvcExecutionContext.Current.Info.Domain);

                transactionRecord = new TransactionRecord("Export", Instance.Identifier, feedback, "Topology");
                foreach (XElement node in nodes)
                {
                    TopologyRootEntity entity = Cataloger.Open(node);
                    if (entity != null)
                    {
                        identifier = entity.Identifier;
                        entity.LockForModification(entity.FullPath, "Export");
                        NotificationHelper.SendNotification("Export", Instance.Identifier, string.Format(CultureInfo.InvariantCulture, "Fetching export data for {0}", entity.Identifier), "Topology");
                        NotificationHelper.SendNotification("Export", Instance.Identifier, string.Format(CultureInfo.InvariantCulture, "Fetching export data completed for {0}", entity.Identifier), "Topology");
                        // Walks upward to the top of the tree. Folders already locked, for example
                        // by a sibling entity earlier in the loop, are not locked again.
                        for (TopologyFolder folder = entity.ParentFolder; folder != null; folder = folder.ParentFolder)
                        {
                            if (!folder.IsLockedForModification())
                            {
                                folder.LockForModification(entity.FullPath, "Export");
                            }
                        }
                    }
                }

                transactionRecord.Complete = true;
            }
            catch (ConcurrentUsageException)
            {
                string exception = string.Format(CultureInfo.InvariantCulture, "{0} is not exported - locked for modification", identifier);
                NotificationHelper.SendNotification("Export", Instance.Identifier, exception, "Topology");
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                SvcExecutionContext.Current.AuditProvider.Failed();
                throw;
            }
            finally
            {
                transactionRecord?.Dispose();
            }
        }

        /// <summary>
        /// First checks the identifier's format and allowed length, then its uniqueness among root
        /// entities of the same EntityType; the same name used by a different type is accepted. For
        /// example, "Pump1" existing only under another type returns true with an empty reason,
        /// while an existing "Pump1" of this type returns false with "Identifier is not unique.".
        /// </summary>
        public static bool ValidateEquipmentIdentifier(string type, string identifier, out string reason)
        {
            if (!identifier.IsValid(true, Constants.IdentifierAllowedLength, out reason))
            {
                return false;
            }

            if (SvcExecutionContext.Current.DataProvider.Where<TopologyRootEntity>("Identifier = ?", identifier).All(entity => entity.EntityType != type))
            {
                reason = string.Empty;
                return true;
            }
            else
            {
                reason = "Identifier is not unique.";
                return false;
            }
        }

        /// <summary>
        /// Pairs types and identifiers by position, so identifiers needs at least as many entries
        /// as types, otherwise arrayIdentifiers[i] throws IndexOutOfRangeException. Each pair is
        /// resolved on its own against the stored entities, so two pairs with the same type and
        /// base name are checked against the same set of existing names.
        /// </summary>
        public static List<string> GenerateEquipmentsIdentifiers(List<string> types, List<string> identifiers)
        {
            string[] arrTypes = types.ToArray();
            string[] arrayIdentifiers = identifiers.ToArray();
            return arrTypes.Select((t, i) =>
                           GenerateEquipmentIdentifier(t, arrayIdentifiers[i])).ToList();
        }

        /// <summary>
        /// Collects the identifiers of all root entities with the given EntityType and passes them,
        /// with the base identifier plus an underscore, to UniqueString, which produces the result.
        /// </summary>
        public static string GenerateEquipmentIdentifier(string type, string identifier)
        {
            IEnumerable<string> idsInTheSystem =
                SvcExecutionContext.Current.DataProvider.All<TopologyRootEntity>()
                .Where(entity => entity.EntityType == type)
                .Select(entity => entity.Identifier).ToList();

            return idsInTheSystem.UniqueString(identifier + "_");
        }

        public static XElement Conflicts(XElement catalog)
        {
            return Cataloger.GetConflicts(catalog);
        }

        /// <summary>
        /// Reads the first catalog in the file and derives its device conflicts; IOException and
        /// IndexOutOfRangeException reach the caller unchanged.
        /// </summary>
        public static XElement GetDeviceConflicts(string file)
        {
            try
            {
                var deviceConflicts = Cataloger.GetDeviceConflicts(Cataloger.GetCatalog(file).FirstOrDefault());
                return deviceConflicts;
            }
            catch (IOException)
            {
                throw;
            }
            catch (IndexOutOfRangeException)
            {
                throw;
            }
        }

        /// <summary>
        /// Imports a formatter archive written by Export into target, or into the root when target
        /// is null. The archive is opened twice: first to read Catalog.xml and lock the affected
        /// folders and entities, then again to deserialize and build. Deserialization must finish
        /// before pre-validation, and both must finish before anything is created, because all
        /// three steps share the records and oldEquipments dictionaries.
        /// </summary>
        public static void Import(string file, TopologyFolder target)
        {
            XDocument catalog;

            using (var formatter = new Formatter(file))
            {
                // The catalog's root element wraps the tree; its first child is the topmost node,
                // used both for locking and for the import itself.
                catalog = XDocument.Load(formatter.OpenStream("Catalog.xml"));

                // Lock
                if (catalog.Root != null)
                {
                    string feedback = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Import", SvcExecutionContext.Current.Info.Domain);

                    using (var transactionRecord = new TransactionRecord("Import", Instance.Identifier, feedback, "Topology"))
                    {
                        LockForImport(target ?? Instance, catalog.Root.Elements().First());
                        transactionRecord.Complete = true;
                    }
                }
            }

            // Keyed by catalog element identifier; AddRecord fills it, and PreImportValidation and
            // the create and update helpers read it.
            var summary = new Summary();
            var records = new Dictionary<string, object>();
            using (var transactionRecord = new TransactionRecord("Import", "Multiple Entities", "Starting topology import...", string.Empty))
            {
                Cataloger.CheckNodes(catalog.Root, true);
                Summary.Block folderSummary, instanceSummary, connectionSummary;

                // Process the file
                using (var formatter = new Formatter(file))
                {
                    if (catalog.Root != null)
                    {
                        var root = catalog.Root.Elements().First();
                        // Marks the topmost node so ImportFolder recognises it and imports its
                        // children straight into the target instead of creating a folder for it.
                        root.SetAttributeValue("Root", true);

                        var oldEquipments = new Dictionary<string, TopologyRootEntity>();
                        DeSerializeEntities(target ?? DomainRoot.Instance, root, formatter, records, oldEquipments);
                        PreImportValidation(target ?? Instance, records);
                        // Overload resolution picks the private recursive Import, not this public
                        // method.
                        Import(target ?? Instance, root, formatter, summary, records, oldEquipments);
                    }
                }

                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();

                // Post special processing
                SvcExecutionContext.Current.DataProvider.All<TopologyRootEntity>().Where(e => e.EntityState == EntityState.Added).ForEach(e => e.ReadComplete());
                // ReadComplete runs only on root entities and service handlers added during this
                // session, which are the ones the import created.
                SvcExecutionContext.Current.DataProvider.All<ServiceHandler>().Where(e => e.EntityState == EntityState.Added).ForEach(e => e.ReadComplete());

                // Log summaries
                folderSummary = summary.Folders;
                // The folder line prints fixed zeros for its skipped, warnings and failed counts.
                NotificationHelper.SendNotification("Import", "Multiple Entities", string.Format(CultureInfo.InvariantCulture, "Import Summary for Folder: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})", folderSummary.Created.Count, folderSummary.Updated.Count, folderSummary.Deleted.Count, 0, 0, 0), string.Empty);

                instanceSummary = summary.Entities;
                NotificationHelper.SendNotification("Import", "Multiple Entities", string.Format(CultureInfo.InvariantCulture, "Import Summary for Instance: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})", instanceSummary.Created.Count, instanceSummary.Updated.Count, instanceSummary.Deleted.Count, instanceSummary.Skipped.Count, 0, 0), string.Empty);

                connectionSummary = summary.Connections;
                NotificationHelper.SendNotification("Import", "Multiple Entities", string.Format(CultureInfo.InvariantCulture, "Import Summary for Physical Connections: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})", connectionSummary.Created.Count, connectionSummary.Updated.Count, connectionSummary.Deleted.Count, 0, 0, 0), string.Empty);

                transactionRecord.Complete = true;
            }
        }

        /// <summary>
        /// Imports devices from a plain XML catalog file rather than an archive. The target, or the
        /// root, is locked first, then existing entities named by Exist or Override conflicts.
        /// PrepareImportDevices records existing devices and writes conflict renames into the XML.
        /// The Modbus and Ethernet IP template lists are fetched once before each device is created
        /// or updated, and the final audit status comes from the summary counts.
        /// </summary>
        public static void ImportDevices(string file, TopologyFolder target)
        {
            var catalog = XDocument.Load(file);

            if (catalog.Root != null)
            {
                string feedback = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Import", "devices");
                using (var transactionRecord = new TransactionRecord("Import", Instance.Identifier, feedback, "devices"))
                {
                    // LockRootForImport locks the target without first checking whether it is
                    // already locked.
                    LockRootForImport(target ?? Instance, catalog.Root.Elements().First());
                    transactionRecord.Complete = true;
                }
            }

            var summary = new Summary();

            using (var transactionRecord = new TransactionRecord("Import", "Multiple Entities", "Starting device import...", string.Empty))
            {
                Cataloger.CheckNodes(catalog.Root, true);
                if (catalog.Root != null)
                {
                    var root = catalog.Root.Elements().First();
                    root.SetAttributeValue("Root", true);

                    var oldEquipments = new Dictionary<string, TopologyRootEntity>();
                    PrepareImportDevices(target ?? Instance, root, oldEquipments);
                    var modbustemplates = Templatization.Domain.GetTemplatesFromAttribute("Hardware Family", "Modbus TCP Device");
                    var ethernetTemplates = Templatization.Domain.GetTemplatesFromAttribute("Hardware Family", "Ethernet IP Device");
                    ImportDevices(target ?? Instance, root, summary, oldEquipments, modbustemplates, ethernetTemplates);
                }

                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();

                // Post special processing
                SvcExecutionContext.Current.DataProvider.All<TopologyRootEntity>().Where(e => e.EntityState == EntityState.Added).ForEach(e => e.ReadComplete());
                SvcExecutionContext.Current.DataProvider.All<ServiceHandler>().Where(e => e.EntityState == EntityState.Added).ForEach(e => e.ReadComplete());

                // Log summaries
                var instanceSummary = summary.Entities;
                // Device import reports the warnings and failed counts from the summary, unlike
                // the archive import lines.
                NotificationHelper.SendNotification("Import", "Multiple Entities", string.Format(CultureInfo.InvariantCulture, "Import Summary for Instance: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})", instanceSummary.Created.Count, instanceSummary.Updated.Count, instanceSummary.Deleted.Count, instanceSummary.Skipped.Count, instanceSummary.Warnings.Count, instanceSummary.Failed.Count), string.Empty);

                var connectionSummary = summary.Connections;
                NotificationHelper.SendNotification("Import", "Multiple Entities", string.Format(CultureInfo.InvariantCulture, "Import Summary for Physical Connections: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})", connectionSummary.Created.Count, connectionSummary.Updated.Count, connectionSummary.Deleted.Count, connectionSummary.Skipped.Count, connectionSummary.Warnings.Count, connectionSummary.Failed.Count), string.Empty);

                // If two devices failed and none were created or warned, "Failed" is sent. The
                // next check also fires for those failures, so "Completed with warnings" follows.
                // With only warnings, just the warning is sent; with no failures or warnings, no
                // final status is set here.
                if (summary.Entities.Failed.Count > 0 && summary.Entities.Warnings.Count == 0 && summary.Entities.Created.Count == 0)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed("Failed");
                }

                if (summary.Entities.Warnings.Count > 0 || summary.Entities.Failed.Count > 0 || summary.Connections.Warnings.Count > 0 || summary.Connections.Failed.Count > 0)
                {
                    SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                }

                transactionRecord.Complete = true;
            }
        }

        /// <summary>
        /// Gathers the records that are TopologyRootEntityRecord and report CanPreValidate. If
        /// there are any, project topology domains are locked, and a safety-password feedback
        /// request is prepared with one entry per record identifier.
        /// ImportHelper.RetryPreImportValidation is then run with that request. With no such
        /// records, nothing is locked or asked.
        /// </summary>
        private static void PreImportValidation(TopologyFolder root, Dictionary<string, object> entityRecords)
        {
            List<object> devices = new List<object>();

            foreach (var key in entityRecords)
            {
                TopologyRootEntityRecord deviceRecord = key.Value as TopologyRootEntityRecord;
                if (deviceRecord != null && deviceRecord.CanPreValidate())
                {
                    devices.Add(deviceRecord);
                }
            }

            if (devices.Any())
            {
                ExportImportFactory.Instance.LockProjectTopologyDomains("Locked for Topology Import", root);

                int maximumRetryCount = 3; // maximum attempts to retry PreImportValidation i.e in case of safety project password validation failure
                GetSafetyPasswordsFeedback safetyPasswordFeedback = new GetSafetyPasswordsFeedback(root);
                safetyPasswordFeedback.SafetyProjectPasswordInfos = new List<SafetyPasswordInfo>();

                foreach (var device in devices)
                {
                    var record = device as TopologyRootEntityRecord;
                    safetyPasswordFeedback.SafetyProjectPasswordInfos.Add(new SafetyPasswordInfo() { EntityIdentifier = record.Identifier });
                }

                ImportHelper.RetryPreImportValidation(safetyPasswordFeedback, root, devices, maximumRetryCount, false);
            }
        }

        /// <summary>
        /// Dispatches on the element name: "Folder" elements recurse into their children, and every
        /// other element is treated as an entity.
        /// </summary>
        private static void DeSerializeEntities(TopologyFolder parent, XElement element, IFormatter formatter, Dictionary<string, object> topologyEntityRecords, Dictionary<string, TopologyRootEntity> oldEquipments)
        {
            if (element.Name.LocalName == "Folder")
            {
                DeSerializeFolderEntity(parent, element, formatter, topologyEntityRecords, oldEquipments);
            }
            else
            {
                DeSerializeEntity(parent, element, formatter, topologyEntityRecords, oldEquipments);
            }
        }

        private static void PrepareImportDevices(TopologyFolder parent, XElement element, Dictionary<string, TopologyRootEntity> oldEquipments)
        {
            if (element.Name.LocalName == "Folder")
            {
                PrepareFolderImportDevices(parent, element, oldEquipments);
            }
            else
            {
                PrepareEntityImport(parent, element, oldEquipments);
            }
        }

        /// <summary>
        /// Folders yield no record. Children keep the same parent because nothing is created during
        /// deserialization.
        /// </summary>
        private static void DeSerializeFolderEntity(TopologyFolder parent, XElement element, IFormatter formatter, Dictionary<string, object> topologyEntityRecords, Dictionary<string, TopologyRootEntity> oldEquipments)
        {
            Cataloger.GetChildren(element).ForEach(e => DeSerializeEntities(parent, e, formatter, topologyEntityRecords, oldEquipments));
        }

        /// <summary>
        /// Same recursion as DeSerializeFolderEntity, used to prepare the device import.
        /// </summary>
        private static void PrepareFolderImportDevices(TopologyFolder parent, XElement element, Dictionary<string, TopologyRootEntity> oldEquipments)
        {
            Cataloger.GetChildren(element).ForEach(e => PrepareImportDevices(parent, e, oldEquipments));
        }

        /// <summary>
        /// Reads the conflict value of one entity element. "Exist" and "Skip" only remember the
        /// existing entity under its identifier. "Override" remembers it, renames it with an
        /// "_overwrite" suffix so the imported copy can take the name, switches the formatter's
        /// Create action to Update and deserializes the record. Any other value is the new name, or
        /// empty when there is no clash, and the record is deserialized for creation.
        /// oldEquipments.Add throws ArgumentException if the same identifier appears twice.
        /// </summary>
        private static void DeSerializeEntity(TopologyFolder parent, XElement element, IFormatter formatter, Dictionary<string, object> topologyEntityRecords, Dictionary<string, TopologyRootEntity> oldEquipments)
        {
            switch (Cataloger.GetConflict(element))
            {
                case "Exist":
                case "Skip":
                    var oldEquipment = Cataloger.Open(element);
                    oldEquipments.Add(oldEquipment.Identifier, oldEquipment);
                    break;
                case "Override":
                    var entity = Cataloger.Open(element);
                    oldEquipments.Add(entity.Identifier, entity);
                    string name = entity.Identifier;
                    // Renamed after being stored, so oldEquipments still finds it under the
                    // original identifier that ImportEntity looks up; "Pump1" becomes
                    // "Pump1_overwrite".
                    Rename(entity, name + "_overwrite");
                    formatter.SetValue(ImportAction.Create.ToString(), ImportAction.Update.ToString());

                    AddRecord(element, formatter, topologyEntityRecords);
                    break;
                default:
                    string identifier = Cataloger.GetConflict(element);
                    string elementIdentifier = Cataloger.GetIdentifier(element);
                    // Maps the element's identifier to the resolved name. ImportEntity reads this
                    // entry back to decide whether socket connection points must be cleared, then
                    // resets it to null.
                    formatter.SetValue(elementIdentifier, identifier);
                    // An empty resolution means a plain Create, and a non-empty one means
                    // CreateWithNewName; for example, the conflict "Pump1_1" on element "Pump1"
                    // stores CreateWithNewName.
                    formatter.SetValue(
                        ImportAction.Create.ToString(),
                        string.IsNullOrEmpty(identifier) ? ImportAction.Create.ToString() : ImportAction.CreateWithNewName.ToString());

                    AddRecord(element, formatter, topologyEntityRecords);
                    break;
            }
        }

        /// <summary>
        /// Device-import counterpart of DeSerializeEntity that uses no formatter. "Override" adds
        /// the existing entity only if its identifier is not yet present, so a repeated identifier
        /// does not throw here. For other values, a non-empty conflict that differs from the
        /// element identifier is written into the element's Identifier child, so later
        /// GetIdentifier calls return the new name. For example, element "Pump1" with conflict
        /// "Pump1_1" is imported as "Pump1_1".
        /// </summary>
        private static void PrepareEntityImport(TopologyFolder parent, XElement element, Dictionary<string, TopologyRootEntity> oldEquipments)
        {
            switch (Cataloger.GetConflict(element))
            {
                case "Exist":
                case "Skip":
                    var oldEquipment = Cataloger.Open(element);
                    oldEquipments.Add(oldEquipment.Identifier, oldEquipment);
                    break;
                case "Override":
                    var entity = Cataloger.Open(element);
                    if (!oldEquipments.Any(x => x.Key == entity.Identifier))
                    {
                        oldEquipments.Add(entity.Identifier, entity);
                    }

                    break;
                default:
                    string elementIdentifier = Cataloger.GetConflict(element);

                    string itemIdentifier = Cataloger.GetIdentifier(element);
                    if (!string.IsNullOrEmpty(elementIdentifier))
                    {
                        if (elementIdentifier != itemIdentifier)
                        {
                            element.SetElementValue("Identifier", elementIdentifier);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Deserializes the entry stored under the element's serial id and files it under the
        /// element's identifier; a second element with the same identifier makes Add throw.
        /// </summary>
        private static void AddRecord(XElement element, IFormatter formatter, Dictionary<string, object> topologyEntityRecords)
        {
            var serializer = formatter.Deserialize(Cataloger.GetSerialId(element));
            topologyEntityRecords.Add(Cataloger.GetIdentifier(element), serializer);
        }

        /// <summary>
        /// Dispatches on the element name: folders go to ImportFolder and everything else to
        /// ImportEntity.
        /// </summary>
        private static void Import(TopologyFolder parent, XElement element, IFormatter formatter, Summary summary, Dictionary<string, object> entityRecords, Dictionary<string, TopologyRootEntity> oldEquipments)
        {
            if (element.Name.LocalName == "Folder")
            {
                ImportFolder(parent, element, formatter, summary, entityRecords, oldEquipments);
            }
            else
            {
                ImportEntity(parent, element, formatter, summary, entityRecords, oldEquipments);
            }
        }

        /// <summary>
        /// Same dispatch for the device import path.
        /// </summary>
        private static void ImportDevices(TopologyFolder parent, XElement element, Summary summary, Dictionary<string, TopologyRootEntity> oldEquipments, IEnumerable<Template> modbustemplates, IEnumerable<Template> ethernetTemplates)
        {
            if (element.Name.LocalName == "Folder")
            {
                ImportDeviceFolder(parent, element, summary, oldEquipments, modbustemplates, ethernetTemplates);
            }
            else
            {
                ImportDeviceEntity(parent, element, summary, oldEquipments, modbustemplates, ethernetTemplates);
            }
        }

        /// <summary>
        /// The topmost node, marked with the Root attribute, creates no folder, and its children go
        /// straight into parent. Any other folder element is matched among parent's child folders,
        /// ignoring case. It is updated when found and created otherwise, and then becomes the
        /// parent for its own children. After the children are imported, a folder added in this
        /// session that ended up empty is deleted again.
        /// </summary>
        private static void ImportFolder(TopologyFolder parent, XElement element, IFormatter formatter, Summary summary, Dictionary<string, object> entityRecords, Dictionary<string, TopologyRootEntity> oldEquipments)
        {
            var isRoot = element.Attribute("Root") != null;
            string identifier = Cataloger.GetIdentifier(element);
            string description = Cataloger.GetDescription(element);
            string area = Cataloger.GetArea(element);
            if (!isRoot)
            {
                // Only direct child folders are searched, ignoring case, so "area1" in the catalog
                // updates an existing "Area1".
                TopologyFolder folder = parent.Children.OfType<TopologyFolder>().FirstOrDefault(f => string.Equals(f.Identifier, identifier, StringComparison.OrdinalIgnoreCase));

                if (folder == null)
                {
                    folder = new TopologyFolder(identifier) { Description = description, Area = area };
                    parent.AddChild(folder);
                    summary.Folders.Created.Add(folder);

                    string feedback = string.Format(CultureInfo.InvariantCulture, "{0} is created", folder.Identifier);
                    NotificationHelper.SendNotification("Create", folder.FullPath, feedback, folder.EntityType);
                }
                else
                {
                    folder.Description = description;
                    folder.Area = area;
                    summary.Folders.Updated.Add(folder);

                    string feedback = string.Format(CultureInfo.InvariantCulture, "{0} is updated", folder.Identifier);
                    NotificationHelper.SendNotification("Update", folder.FullPath, feedback, folder.EntityType);
                }

                parent = folder;
            }

            Cataloger.GetChildren(element).ForEach(e =>
            {
                Import(parent, e, formatter, summary, entityRecords, oldEquipments);
            });

            // This check applies to the folder handled above. For the topmost node, it applies to
            // the target or root itself, when that folder was also added in this session.
            if (parent.EntityState == EntityState.Added)
            {
                // Means all children are skipped and parent has no reason to exist
                if (parent.Children.Count == 0)
                {
                    parent.ParentFolder.Delete(parent);
                    NotificationHelper.SendNotification("Delete", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", parent.Identifier), parent.EntityType);
                }
            }
        }

        /// <summary>
        /// Catalog folders are not recreated. Each child, however deeply nested, is imported into
        /// the same parent, so device import flattens the catalog's folder structure into the
        /// target.
        /// </summary>
        private static void ImportDeviceFolder(TopologyFolder parent, XElement element, Summary summary, Dictionary<string, TopologyRootEntity> oldEquipments, IEnumerable<Template> modbustemplates, IEnumerable<Template> ethernetTemplates)
        {
            element.Attribute("Root");
            Cataloger.GetChildren(element).ForEach(e =>
            {
                ImportDevices(parent, e, summary, oldEquipments, modbustemplates, ethernetTemplates);
            });

            if (parent.EntityState == EntityState.Added)
            {
                // Means all children are skipped and parent has no reason to exist
                if (parent.Children.Count == 0)
                {
                    parent.ParentFolder.Delete(parent);
                    NotificationHelper.SendNotification("Delete", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", parent.Identifier), parent.EntityType);
                }
            }
        }

        /// <summary>
        /// Resolves one entity element by its conflict value. oldEquipment is looked up by the
        /// element identifier and stays null when no existing entity was recorded. "Skip" counts it
        /// as skipped, "Exist" keeps it and moves it under parent if needed, and "Override"
        /// replaces it with the imported copy. Any other value creates a new entity from its
        /// record.
        /// </summary>
        private static void ImportEntity(TopologyFolder parent, XElement element, IFormatter formatter, Summary summary, Dictionary<string, object> entityRecords, Dictionary<string, TopologyRootEntity> oldEquipments)
        {
            XAttribute ipConflict = element.Attribute("IpConflict");
            TopologyRootEntity oldEquipment = null;
            string elementIdentifier = Cataloger.GetIdentifier(element);
            if (oldEquipments.ContainsKey(elementIdentifier))
            {
                oldEquipment = oldEquipments[elementIdentifier];
            }

            switch (Cataloger.GetConflict(element))
            {
                case "Skip":
                    summary.Entities.Skipped.Add(oldEquipment);
                    string feedback = string.Format(CultureInfo.InvariantCulture, "{0} is skipped", Cataloger.GetIdentifier(element));
                    NotificationHelper.SendNotification("Skip", parent.FullPath, feedback, null);
                    break;
                case "Exist":
                    summary.Entities.Updated.Add(oldEquipment);
                    // An existing entity found under another folder is moved into the folder that
                    // this catalog element belongs to.
                    if (parent != oldEquipment.ParentFolder)
                    {
                        oldEquipment.ParentFolder.RemoveChild(oldEquipment);
                        parent.AddChild(oldEquipment);
                    }

                    feedback = string.Format(CultureInfo.InvariantCulture, "{0} is updated", Cataloger.GetIdentifier(element));
                    NotificationHelper.SendNotification("Update", parent.FullPath, feedback, null);
                    break;
                case "Override":
                    var executionCtx = SvcExecutionContext.Current;
                    IAuditProvider currentAuditProvider = null;

                    // The audit provider is swapped for a NullAuditProvider while the old entity
                    // is replaced, then the saved provider is put back. Without a current context,
                    // the update runs without the swap.
                    if (executionCtx != null)
                    {
                        currentAuditProvider = executionCtx.AuditProvider;
                        executionCtx.SetAuditProvider(new NullAuditProvider());
                    }

                    TopologyRootEntity newEquipment = UpdateTopologyEntity(parent, element, formatter, oldEquipment, entityRecords);
                    if (executionCtx != null)
                    {
                        executionCtx.SetAuditProvider(currentAuditProvider);
                    }

                    summary.Entities.Updated.Add(newEquipment);
                    feedback = string.Format(CultureInfo.InvariantCulture, "{0} is updated", Cataloger.GetIdentifier(element));
                    NotificationHelper.SendNotification("Update", parent.FullPath, feedback, null);
                    break;
                default:
                    string identifier = Cataloger.GetIdentifier(element);

                    // Holds the resolved name that DeSerializeEntity stored for this identifier; a
                    // non-empty value means the entity was imported under a new name.
                    string importValidationConflictResolution = formatter.GetValue<string>(identifier);
                    TopologyRootEntity newEntityOfDevice = CreateTopologyEntity(parent, element, formatter, entityRecords);
                    // A renamed copy loses the connection-point identifiers of its Ethernet
                    // sockets; the same happens below when the catalog marks an IP conflict.
                    if (!string.IsNullOrWhiteSpace(importValidationConflictResolution))
                    {
                        foreach (var packedSocket in Cataloger.CollectSockets(newEntityOfDevice).OfType<EthernetSocket>())
                        {
                            packedSocket.ConnectionPointIdentifier = null;
                        }
                    }

                    if (ipConflict != null && Value.Parse<bool>(ipConflict.Value))
                    {
                        foreach (var packedSocket in Cataloger.CollectSockets(newEntityOfDevice).OfType<EthernetSocket>())
                        {
                            packedSocket.ConnectionPointIdentifier = null;
                        }
                    }

                    summary.Entities.Created.Add(newEntityOfDevice);
                    // Only Ethernet sockets that ended up attached to a network are counted as
                    // created connections.
                    summary.Connections.Created.AddRange(Cataloger.CollectSockets(newEntityOfDevice).OfType<EthernetSocket>().Where(s => s.ConnectedNetwork != null));
                    feedback = string.Format(CultureInfo.InvariantCulture, "{0} is created", newEntityOfDevice.Identifier);
                    NotificationHelper.SendNotification("Create", parent.FullPath, feedback, null);

                    // Resets the stored resolution for this identifier once it has been used.
                    formatter.SetValue<string>(identifier, null);

                    // Entities implementing IPredictive get their post-import step after they are
                    // placed in the tree and counted.
                    var predictive = newEntityOfDevice as IPredictive;
                    if (predictive != null)
                    {
                        predictive.PostImportPredictiveEngine();
                    }

                    break;
            }
        }

        /// <summary>
        /// Device-import counterpart of ImportEntity. "Skip" and "Exist" behave as they do there.
        /// "Override" updates the existing device in place through UpdateDevice and counts a
        /// failure when no device is found. Any other value creates a new device from the latest
        /// version of the template named in the element, after checking the identifier and checking
        /// that the template belongs to the Modbus or Ethernet IP family.
        /// </summary>
        private static void ImportDeviceEntity(TopologyFolder parent, XElement element, Summary summary, Dictionary<string, TopologyRootEntity> oldEquipments, IEnumerable<Template> modbustemplates, IEnumerable<Template> ethernetTemplates)
        {
            XAttribute ipConflict = element.Attribute("IpConflict");
            TopologyRootEntity oldEquipment = null;
            string elementIdentifier = Cataloger.GetIdentifier(element);
            if (oldEquipments.ContainsKey(elementIdentifier))
            {
                oldEquipment = oldEquipments[elementIdentifier];
            }

            // UpdateConflict runs before the conflict is read, so the switch uses whatever value
            // it leaves on the element.
            Cataloger.UpdateConflict(element);
            switch (Cataloger.GetConflict(element))
            {
                case "Skip":
                    summary.Entities.Skipped.Add(oldEquipment);
                    string feedback = string.Format(CultureInfo.InvariantCulture, "{0} is skipped", Cataloger.GetIdentifier(element));
                    NotificationHelper.SendNotification("Skip", parent.FullPath, feedback, null);
                    break;
                case "Exist":
                    summary.Entities.Updated.Add(oldEquipment);
                    if (parent != oldEquipment.ParentFolder)
                    {
                        oldEquipment.ParentFolder.RemoveChild(oldEquipment);
                        parent.AddChild(oldEquipment);
                    }

                    feedback = string.Format(CultureInfo.InvariantCulture, "{0} is updated", Cataloger.GetIdentifier(element));
                    NotificationHelper.SendNotification("Update", parent.FullPath, feedback, null);
                    break;
                case "Override":
                    RealExecutionContext executionCtx = SvcExecutionContext.Current;
                    IAuditProvider currentAuditProvider = null;

                    if (executionCtx != null)
                    {
                        currentAuditProvider = executionCtx.AuditProvider;
                        executionCtx.SetAuditProvider(currentAuditProvider);
                    }

                    // UpdateDevice records its own "updated" outcome, so only the missing-device
                    // case is reported here.
                    TopologyRootEntity newEquipment = UpdateDevice(parent, element, oldEquipment, summary);

                    if (newEquipment == null)
                    {
                        summary.Entities.Failed.Add(Cataloger.GetIdentifier(element));
                        feedback = string.Format(CultureInfo.InvariantCulture, "{0} is not updated - the device does not exist", Cataloger.GetIdentifier(element));
                        NotificationHelper.SendNotification("Update", parent.FullPath, feedback, null);
                    }

                    break;
                default:
                    string identifier = Cataloger.GetIdentifier(element);
                    // The latest version of the named template is used, whatever version the file
                    // may list.
                    Template template = Templatization.Domain.GetLatestTemplate(element.Element("Template").Value);
                    if (template == null)
                    {
                        summary.Entities.Failed.Add(identifier);

                        NotificationHelper.SendNotification("Create", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "'{0}' - device is not created as template '{1}' is not found", identifier, element.Element("Template").Value), "Device");
                    }
                    else
                    {
                        string reason;
                        if (!DeviceIoRootEntity.ValidateIdentifier(identifier, out reason))
                        {
                            summary.Entities.Failed.Add(identifier);
                            NotificationHelper.SendNotification("Create", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "'{0}' - {1}", identifier, reason), "Device");
                        }
                        else
                        {
                            // A template counts as a device template only when both its identifier
                            // and its version match an entry in the family lists fetched once by
                            // the caller.
                            var isModbusTemplate = modbustemplates.Any(temp => temp.Identifier == template.Identifier && temp.Version == template.Version);
                            var isEthernetIpTemplate = ethernetTemplates.Any(temp => temp.Identifier == template.Identifier && temp.Version == template.Version);

                            if (!isModbusTemplate && !isEthernetIpTemplate)
                            {
                                summary.Entities.Failed.Add(identifier);
                                NotificationHelper.SendNotification("Create", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "'{0}' - device is not created as template '{1}' is not device type", identifier, template.Identifier), "Device");
                            }

                            CreateDevice(parent, element, template, isModbusTemplate, isEthernetIpTemplate, summary);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Creates a device from template when the template is not locked, then configures it from
        /// the element with IsUpdate false, which suppresses the per-property update notices.
        /// Description, unit ID, privilege, IOS type, DHCP settings and subnet mask are set first.
        /// The Ethernet network is looked up or created next, and the IP address is set last
        /// because it decides the physical connection. A ConcurrentUsageException sends a "template
        /// is locked" notice and returns whatever rootEntity holds at that point.
        /// </summary>
        private static DeviceIoRootEntity CreateDevice(TopologyFolder parent, XElement element, Template template, bool isModbusTemplate, bool isEthernetIpTemplate, Summary summary)
        {
            string identifier = Cataloger.GetIdentifier(element);
            DeviceIoRootEntity rootEntity = null;
            BaseDeviceIo device = null;
            try
            {
                if (!template.IsLockedForModification())
                {
                    rootEntity = CreateDeviceInstance(template, isModbusTemplate, isEthernetIpTemplate, identifier, rootEntity);

                    if (rootEntity != null)
                    {
                        summary.Entities.Created.Add(rootEntity);
                        string feedback = string.Format(CultureInfo.InvariantCulture, "{0} is created", rootEntity.Identifier);
                        NotificationHelper.SendNotification("Create", parent.FullPath, feedback, null);

                        device = rootEntity.Equipments[0] as BaseDeviceIo;
                        TryUpdateDescription(parent, element, device, false);
                        TryUpdateUnitID(parent, element, device, summary, false);
                        TryUpdatePrivilege(parent, element, device, false);
                        TryUpdateIOSType(parent, element, device, summary, false);
                        TryUpdateDHCP(parent, element, device, summary, false);
                        TryUpdateSubnetAddress(parent, element, device, summary, false);

                        LogicalEthernetNetwork network = null;
                        // An empty EthernetNetwork value leaves network null, so
                        // TryUpdateIpAddress only sets the address without connecting the device.
                        if (!string.IsNullOrEmpty(element.Element("EthernetNetwork").Value))
                        {
                            network = SvcExecutionContext.Current.DataProvider.First<LogicalEthernetNetwork>("Identifier = ?", element.Element("EthernetNetwork").Value);

                            // A named network that does not exist yet is created from the Ethernet
                            // network template and counted among the created entities.
                            if (network == null)
                            {
                                network = CreateNetwork(parent, element, summary);
                                if (network != null)
                                {
                                    summary.Entities.Created.Add(network);
                                    feedback = string.Format(CultureInfo.InvariantCulture, "{0} - Ethernet network is created", network.Identifier);
                                    NotificationHelper.SendNotification("Create", parent.FullPath, feedback, null);
                                }
                            }
                        }

                        TryUpdateIpAddress(parent, element, network, device, summary, false);
                    }
                    else
                    {
                        summary.Entities.Failed.Add(identifier);
                        string notificationMsg = string.Format(CultureInfo.InvariantCulture, "'{0}' - device is not created", identifier);
                        NotificationHelper.SendNotification("Create", parent.FullPath, notificationMsg, "Device");
                    }
                }
                else
                {
                    summary.Entities.Failed.Add(identifier);
                    string notificationMsg = string.Format(CultureInfo.InvariantCulture, "'{0}' - device is not created as template '{1}' is locked", identifier, template.Identifier);
                    NotificationHelper.SendNotification("Create", parent.FullPath, notificationMsg, "Device");
                }
            }
            catch (ConcurrentUsageException)
            {
                string notificationMsg = string.Format(CultureInfo.InvariantCulture, "'{0}' - device is not created as template '{1}' is locked", identifier, template.Identifier);
                NotificationHelper.SendNotification("Create", parent.FullPath, notificationMsg, "Device");
            }

            return rootEntity;
        }

        /// <summary>
        /// Runs the factory through the root's Create method. The closure assigns
        /// currentRootEntity, which is why the value is read back after the call. When neither flag
        /// is set, the passed-in value, null when called from CreateDevice, is returned.
        /// </summary>
        private static DeviceIoRootEntity CreateDeviceInstance(Template template, bool isModbusTemplate, bool isEthernetIpTemplate, string identifier, DeviceIoRootEntity currentRootEntity)
        {
            Instance.Create(o =>
            {
                if (isModbusTemplate)
                {
                    currentRootEntity = ModbusRootEntity.Create(identifier, template.Identifier, Value.Format(template.Version));
                }
                else if (isEthernetIpTemplate)
                {
                    currentRootEntity = EthernetIpDeviceRootEntity.Create(identifier, template.Identifier, Value.Format(template.Version));
                }

                return currentRootEntity;
            });
            return currentRootEntity;
        }

        /// <summary>
        /// Applies the element's values to an existing device opened from the catalog element and
        /// returns it, or returns null when the device cannot be opened. Every TryUpdate helper
        /// runs because |= does not short-circuit, and one changed value is enough to count the
        /// device as updated. A ConcurrentUsageException sends a "device is locked" notice;
        /// rootEntity is already set by then, so the caller still receives the device.
        /// </summary>
        private static TopologyRootEntity UpdateDevice(TopologyFolder parent, XElement element, TopologyRootEntity oldEquipment, Summary summary)
        {
            TopologyRootEntity rootEntity = null;
            TopologyRootEntity entity = Cataloger.Open(element);
            string identifier = Cataloger.GetIdentifier(element);

            if (entity != null)
            {
                try
                {
                    rootEntity = entity;
                    var modbusDevice = rootEntity.Equipments[0] as BaseDeviceIo;
                    bool isValuesAreUpdated = false;
                    isValuesAreUpdated = TryUpdateDescription(parent, element, modbusDevice, true);
                    isValuesAreUpdated |= TryUpdateSubnetAddress(parent, element, modbusDevice, summary, true);
                    isValuesAreUpdated |= TryUpdateUnitID(parent, element, modbusDevice, summary, true);
                    isValuesAreUpdated |= TryUpdatePrivilege(parent, element, modbusDevice, true);
                    isValuesAreUpdated |= TryUpdateIOSType(parent, element, modbusDevice, summary, true);
                    isValuesAreUpdated |= TryUpdateDHCP(parent, element, modbusDevice, summary, true);
                    string ethernetNetwork = element.Element("EthernetNetwork").Value;
                    var builtInSocket = (EthernetSocket)modbusDevice.BuiltInCommunicationSockets[0];
                    var connectedNetwork = builtInSocket.ConnectedNetwork;
                    LogicalEthernetNetwork network = null;
                    // An empty EthernetNetwork column removes the device's existing physical
                    // connection, if it has one.
                    if (string.IsNullOrEmpty(ethernetNetwork))
                    {
                        IsPhysicalConnectionRemoved(parent, modbusDevice, summary, builtInSocket, connectedNetwork);
                    }
                    else
                    {
                        network = SvcExecutionContext.Current.DataProvider.First<LogicalEthernetNetwork>("Identifier = ?", ethernetNetwork);
                        if (network == null)
                        {
                            network = CreateNetwork(parent, element, summary);
                            if (network != null)
                            {
                                summary.Entities.Created.Add(network);
                                string feedback = string.Format(CultureInfo.InvariantCulture, "{0} is created", network.Identifier);
                                NotificationHelper.SendNotification("Create", parent.FullPath, feedback, null);
                            }
                        }

                        // When the named network neither exists nor could be created, the
                        // currently connected network is kept so TryUpdateIpAddress does not
                        // detach the device.
                        if (network == null && connectedNetwork != null)
                        {
                            network = connectedNetwork;
                        }
                    }

                    isValuesAreUpdated |= TryUpdateIpAddress(parent, element, network, modbusDevice, summary, true);

                    if (isValuesAreUpdated)
                    {
                        summary.Entities.Updated.Add(rootEntity);
                        string feedback = string.Format(CultureInfo.InvariantCulture, "{0} is updated", Cataloger.GetIdentifier(element));
                        NotificationHelper.SendNotification("Update", parent.FullPath, feedback, null);
                    }
                }
                catch (ConcurrentUsageException)
                {
                    string notificationMessage = string.Format(
                        CultureInfo.InvariantCulture,
                        "'{0}' - device is not updated as device is locked",
                        identifier);
                    NotificationHelper.SendNotification(
                        "Update",
                        entity.FullPath,
                        notificationMessage,
                        "Device");
                }
            }

            return rootEntity;
        }

        /// <summary>
        /// Deletes the physical connection of the device's socket from connectedNetwork when the
        /// device has an Ethernet communication socket and that socket has a connection point, then
        /// counts the connection as deleted. Returns true only in that case; a lock on the network
        /// becomes a connection warning and a false result.
        /// </summary>
        private static bool IsPhysicalConnectionRemoved(TopologyFolder parent, BaseDeviceIo device, Summary summary, EthernetSocket channel, LogicalEthernetNetwork connectedNetwork)
        {
            try
            {
                if (device.HasEthernetCommunicationSocket && channel.ConnectionPoint != null)
                {
                    connectedNetwork.DeletePhysicalConnection(channel.ConnectionPoint);
                    summary.Connections.Deleted.Add(connectedNetwork);
                    return true;
                }
            }
            catch (ConcurrentUsageException)
            {
                string notificationMessage = string.Format(CultureInfo.InvariantCulture, "'Physical connection is not deleted between device '{0}' and Ethernet network '{1}' - Ethernet network '{1}' is locked", device.Identifier, connectedNetwork.Identifier);
                NotificationHelper.SendNotification("Update", parent.FullPath, notificationMessage, "Device");
                summary.Connections.Warnings.Add(connectedNetwork);
            }

            return false;
        }

        /// <summary>
        /// Creates a logical Ethernet network named by the element's EthernetNetwork value. An
        /// invalid name adds parent to the entity warnings and returns null. The template comes
        /// from the attribute "Network Type" = "Ethernet", and a locked template or a failed
        /// template lookup also returns null.
        /// </summary>
        private static LogicalEthernetNetwork CreateNetwork(TopologyFolder parent, XElement element, Summary summary)
        {
            LogicalEthernetNetwork network = null;
            string ethernetName = element.Element("EthernetNetwork").Value;

            string reason;
            if (!ethernetName.IsValid(true, Constants.IdentifierAllowedLength, out reason))
            {
                summary.Entities.Warnings.Add(parent);
                string notificationMessage = string.Format(CultureInfo.InvariantCulture, "Ethernet network with identifier '{0}' is not created - '{1}'", ethernetName, reason);
                NotificationHelper.SendNotification("Create", parent.FullPath, notificationMessage, "Ethernet Network");
                return network;
            }

            Template template = null;
            try
            {
                if (CreateEntityHelper.GetTemplates(Instance, "Network Type", "Ethernet", out template))
                {
                    if (!template.IsLockedForModification())
                    {
                        // Creation runs through the root's Create factory, and the closure
                        // captures the new network for the return value.
                        Instance.Create(o =>
                        {
                            network = LogicalEthernetNetwork.Create(ethernetName, template);
                            return network;
                        });
                    }
                    else
                    {
                        string notificationMsg = string.Format(CultureInfo.InvariantCulture, "'{0}' - ethernet network is not created as template '{1}' is locked", ethernetName, template.Identifier);
                        NotificationHelper.SendNotification("Create", parent.FullPath, notificationMsg, "Device");
                    }
                }

                return network;
            }
            catch (ConcurrentUsageException)
            {
                string notificationMsg = string.Format(CultureInfo.InvariantCulture, "'{0}' - ethernet network is not created as template '{1}' is locked", ethernetName, template.Identifier);
                NotificationHelper.SendNotification("Create", parent.FullPath, notificationMsg, "Device");
            }

            return network;
        }

        /// <summary>
        /// Runs only when the device exposes EnableDHCP. The element value must parse as a boolean,
        /// ignoring case; anything else is a warning and stops here. The stored form is
        /// bool.ToString, "True" or "False", compared as text with the current value.
        /// IdentifyByDeviceName handling follows whether or not DHCP itself changed.
        /// </summary>
        private static bool TryUpdateDHCP(TopologyFolder parent, XElement element, BaseDeviceIo device, Summary summary, bool IsUpdate = true)
        {
            bool isValuesAreUpdated = false;
            if (IsPropertyAvailable(device, "EnableDHCP"))
            {
                string enableDhcpPrevValue = device.ReferenceInstance.GetParameterValue("EnableDHCP");
                string enableDhcpNewValue = element.Element("EnableDHCP").Value;
                bool outenabledDhcp;

                if (!bool.TryParse(enableDhcpNewValue, out outenabledDhcp))
                {
                    summary.Entities.Warnings.Add(device);
                    NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'EnabledDHCP' is not valid, please enter the value True or False", enableDhcpNewValue), "Device");
                    return isValuesAreUpdated;
                }

                if (enableDhcpPrevValue != outenabledDhcp.ToString())
                {
                    device.ConfigureInstanceParameter("EnableDHCP", outenabledDhcp.ToString());

                    SendNotificationForPropertyUpdate(parent, device, "EnableDHCP", enableDhcpNewValue, IsUpdate);

                    isValuesAreUpdated = true;
                }

                isValuesAreUpdated |= TryUpdateIdentifyByDeviceName(parent, element, device, outenabledDhcp, summary, IsUpdate);
            }

            return isValuesAreUpdated;
        }

        /// <summary>
        /// Relevant only when DHCP is enabled. The element value must parse as a boolean; False
        /// then leads to the MAC address and True to the DTM device name, so only one of the two is
        /// applied. For example, EnableDHCP True with IdentifyByDeviceName False updates MACAddress
        /// and leaves DTMDeviceName untouched.
        /// </summary>
        private static bool TryUpdateIdentifyByDeviceName(TopologyFolder parent, XElement element, BaseDeviceIo device, bool outenabledDhcp, Summary summary, bool IsUpdate = true)
        {
            bool isValuesAreUpdated = false;

            if (outenabledDhcp)
            {
                string identifyByDeviceNameNewValue = element.Element("IdentifyByDeviceName").Value;
                string identifyByDeviceNamePrevValue = device.ReferenceInstance.GetParameterValue("IdentifyByDeviceName");
                bool outidentityByDevicename;
                if (bool.TryParse(identifyByDeviceNameNewValue, out outidentityByDevicename))
                {
                    if (identifyByDeviceNamePrevValue != outidentityByDevicename.ToString())
                    {
                        device.ConfigureInstanceParameter("IdentifyByDeviceName", outidentityByDevicename.ToString());

                        SendNotificationForPropertyUpdate(parent, device, "IdentifyByDeviceName", identifyByDeviceNameNewValue, IsUpdate);

                        isValuesAreUpdated = true;
                    }

                    if (!outidentityByDevicename)
                    {
                        isValuesAreUpdated |= TryUpdateMACAddress(parent, element, device, summary, IsUpdate);
                    }
                    else
                    {
                        isValuesAreUpdated |= TryUpdateDTMDeviceName(parent, element, device, summary, IsUpdate);
                    }
                }
                else
                {
                    summary.Entities.Warnings.Add(device);
                    NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'IdentifyByDeviceName' is not valid, please enter the value True or False", identifyByDeviceNameNewValue), "Device");
                }
            }

            return isValuesAreUpdated;
        }

        /// <summary>
        /// Compares the raw text with the stored value and validates only when they differ.
        /// ConfigureDeviceHelper decides validity, and an invalid value becomes a warning with no
        /// change.
        /// </summary>
        private static bool TryUpdateMACAddress(TopologyFolder parent, XElement element, BaseDeviceIo device, Summary summary, bool IsUpdate = true)
        {
            string macAddressPrevValue = device.ReferenceInstance.GetParameterValue("MACAddress");
            string macAddressNewValue = element.Element("MACAddress").Value;

            if (macAddressPrevValue != macAddressNewValue)
            {
                string outerrmsg;
                if (ConfigureDeviceHelper.IsValidMacAddress(macAddressNewValue, out outerrmsg))
                {
                    device.ConfigureInstanceParameter("MACAddress", macAddressNewValue);

                    SendNotificationForPropertyUpdate(parent, device, "MACAddress", macAddressNewValue, IsUpdate);

                    return true;
                }
                else
                {
                    summary.Entities.Warnings.Add(device);
                    NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'MACAddress' is not valid, please enter the value in format xx-xx-xx-xx-xx-xx", macAddressNewValue), "Device");
                }
            }

            return false;
        }

        private static void SendNotificationForPropertyUpdate(TopologyFolder parent, BaseDeviceIo device, string propName, string value, bool IsUpdate = true)
        {
            if (IsUpdate)
            {
                NotificationHelper.SendNotification(
                "Update",
                device.RootEntity.FullPath,
                string.Format(CultureInfo.InvariantCulture, "'{0}\\{1}' is updated with value '{2}'", device.Identifier, propName, value),
                "Device");
            }
        }

        private static bool TryUpdateDTMDeviceName(TopologyFolder parent, XElement element, BaseDeviceIo device, Summary summary, bool IsUpdate = true)
        {
            string prevValue = device.ReferenceInstance.GetParameterValue("DTMDeviceName");
            string newValue = element.Element("DTMDeviceName").Value;
            // An empty element value counts as no value when the device has none, so empty versus
            // null is not a change. A stored null with element "" leaves the device untouched,
            // while a stored "DEV_A" with element "" passes the empty string on to
            // IsvalidIdentifier.
            string valueToBeUpdate = (newValue == string.Empty && prevValue == null) ? null : newValue;

            if (prevValue != valueToBeUpdate)
            {
                if (ConfigureDeviceHelper.IsvalidIdentifier(valueToBeUpdate))
                {
                    device.ConfigureInstanceParameter("DTMDeviceName", valueToBeUpdate);

                    SendNotificationForPropertyUpdate(parent, device, "DTMDeviceName", valueToBeUpdate, IsUpdate);

                    return true;
                }
                else
                {
                    summary.Entities.Warnings.Add(device);
                    NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'{0}'\n- Cannot contain space or any special character other than underscore (_).\n- Length cannot exceed 16 characters.", "DTMDeviceName"), "Device");
                }
            }

            return false;
        }

        /// <summary>
        /// Runs only when the device exposes IOSType. The two accepted names map to 0 for the one
        /// ending in Fast and 1 for the other, and the stored text is compared with that number.
        /// Any other name, including an empty cell, becomes a warning.
        /// </summary>
        private static bool TryUpdateIOSType(TopologyFolder parent, XElement element, BaseDeviceIo device, Summary summary, bool IsUpdate = true)
        {
            if (IsPropertyAvailable(device, "IOSType"))
            {
                string iosTypePrevValue = device.ReferenceInstance.GetParameterValue("IOSType");
                var iosTypeDetails = new string[2] { "TesysTEFast", "TesysTE" };
                var iosTypes = new int[2] { 0, 1 };

                string iosTypeNewValue = element.Element("IOSType").Value;

                if (iosTypeDetails.Contains(iosTypeNewValue))
                {
                    int enumVal = (iosTypeNewValue == "TesysTEFast") ? iosTypes[0] : iosTypes[1];
                    if (iosTypePrevValue != enumVal.ToString())
                    {
                        device.ConfigureInstanceParameter("IOSType", enumVal.ToString());

                        SendNotificationForPropertyUpdate(parent, device, "IOSType", iosTypeNewValue, IsUpdate);

                        return true;
                    }
                }
                else
                {
                    summary.Entities.Warnings.Add(device);
                    NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'IOSType' is not valid, please enter the value TesysTEFast or TesysTE", iosTypeNewValue), "Device");
                }
            }

            return false;
        }

        private static bool TryUpdatePrivilege(TopologyFolder parent, XElement element, BaseDeviceIo device, bool IsUpdate = true)
        {
            if (IsPropertyAvailable(device, "Privilege"))
            {
                string prevValue = device.ReferenceInstance.GetParameterValue("Privilege");
                string newValue = element.Element("Privilege").Value;
                // Uses the same empty-versus-null rule as the description; the element text is
                // stored as it stands.
                string valueToBeUpdate = (newValue == string.Empty && prevValue == null) ? null : newValue;

                if (prevValue != valueToBeUpdate)
                {
                    device.ConfigureInstanceParameter("Privilege", element.Element("Privilege").Value);

                    SendNotificationForPropertyUpdate(parent, device, "Privilege", valueToBeUpdate, IsUpdate);

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Runs only when the device exposes ID. A changed value must parse as an unsigned integer
        /// in the current culture's number format, which allows thousand separators, so "-1" or
        /// "abc" give a warning. The warning message fills its placeholders with 0 and
        /// uint.MaxValue. The element text, not the parsed number, is what gets stored.
        /// </summary>
        private static bool TryUpdateUnitID(TopologyFolder parent, XElement element, BaseDeviceIo device, Summary summary, bool IsUpdate = true)
        {
            if (IsPropertyAvailable(device, "ID"))
            {
                string prevValue = device.ReferenceInstance.GetParameterValue("ID");
                string newValue = element.Element("ID").Value;

                if (prevValue != newValue)
                {
                    System.Globalization.CultureInfo currentCulture = System.Globalization.CultureInfo.CurrentCulture;
                    uint intVal;
                    bool parsed = uint.TryParse(newValue, System.Globalization.NumberStyles.Number, currentCulture.NumberFormat, out intVal);
                    if (parsed && CheckForValidRange(intVal))
                    {
                        device.ConfigureInstanceParameter("ID", newValue);

                        SendNotificationForPropertyUpdate(parent, device, "ID", newValue, IsUpdate);

                        return true;
                    }
                    else
                    {
                        summary.Entities.Warnings.Add(device);
                        NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'ID' is not valid, please enter the value between '{1}' - '{2}'", newValue, uint.MinValue, uint.MaxValue), "Device");
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Applies the same empty-versus-null normalisation. The description is written through the
        /// "$Description" instance parameter rather than through the Description property.
        /// </summary>
        private static bool TryUpdateDescription(TopologyFolder parent, XElement element, BaseDeviceIo device, bool IsUpdate = true)
        {
            string prevValue = device.Description;
            string newValue = element.Element("Description").Value;
            string valueToBeUpdate = (newValue == string.Empty && prevValue == null) ? null : newValue;

            if (prevValue != valueToBeUpdate)
            {
                device.ConfigureInstanceParameter("$Description", valueToBeUpdate);

                SendNotificationForPropertyUpdate(parent, device, "Description", valueToBeUpdate, IsUpdate);

                return true;
            }

            return false;
        }

        /// <summary>
        /// True when an exposed parameter's FullPath equals propName exactly, including case.
        /// </summary>
        private static bool IsPropertyAvailable(BaseDeviceIo device, string propName)
        {
            if (Enumerable.FirstOrDefault(device.ReferenceInstance.ExposedParameters, prop => prop.FullPath == propName) != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both bounds are the limits of uint itself, so the result is true for every value this
        /// method can receive, and the range rule for ID rests on uint.TryParse.
        /// </summary>
        public static bool CheckForValidRange(uint value)
        {
            return value >= uint.MinValue && value <= uint.MaxValue;
        }

        /// <summary>
        /// Sets the IP address and reconciles the physical connection with the target network.
        /// Nothing happens when the trimmed address and the network both match the current ones,
        /// and an invalid address is a warning. Without a current network, the address is set, and
        /// the device is connected when there is a target network and the address is unique on it.
        /// With a current network but no target, only the address changes. On the same network, the
        /// address must be unique. On a different network, the old connection is removed and a new
        /// one is created only if that removal succeeded.
        /// </summary>
        private static bool TryUpdateIpAddress(TopologyFolder parent, XElement element, LogicalEthernetNetwork network, BaseDeviceIo device, Summary summary, bool IsUpdate = true)
        {
            bool isValuesAreUpdated = false;

            var ipCurrentValue = device.ReferenceInstance.GetParameterValue("IPAddress");
            string newIpValue = element.Element("IPAddress").Value;
            var channel = (EthernetSocket)device.BuiltInCommunicationSockets[0];
            var networkCurrent = channel.ConnectedNetwork;
            // The comparison and the validity checks below use the trimmed text.
            newIpValue = AddressHelper.TrimZero(newIpValue);

            if (ipCurrentValue == newIpValue && networkCurrent == network)
            {
                return isValuesAreUpdated;
            }

            if (!ConfigureDeviceHelper.IsValidIpAddress(newIpValue))
            {
                summary.Entities.Warnings.Add(device);
                NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid IP Address", newIpValue));
                return isValuesAreUpdated;
            }

            if (networkCurrent == null)
            {
                if (network == null)
                {
                    device.ConfigureInstanceParameter("IPAddress", newIpValue);

                    SendNotificationForPropertyUpdate(parent, device, "IPAddress", newIpValue, IsUpdate);

                    isValuesAreUpdated = true;

                    return isValuesAreUpdated;
                }

                if (IsIpUniqueCheck(network, device, summary, newIpValue, channel))
                {
                    if (ipCurrentValue != newIpValue)
                    {
                        device.ConfigureInstanceParameter("IPAddress", newIpValue);

                        SendNotificationForPropertyUpdate(parent, device, "IPAddress", newIpValue, IsUpdate);

                        isValuesAreUpdated = true;
                    }

                    CreatePhysicalConnection(parent, network, device, summary);
                    return isValuesAreUpdated;
                }

                // When the address is already used on the target network, the device is not
                // connected, but the address is still written.
                NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'{0}' is not connected to Ethernet network '{1}' - IP Address is not unique", device.Identifier, network.Identifier), "Device");
                device.ConfigureInstanceParameter("IPAddress", newIpValue);

                SendNotificationForPropertyUpdate(parent, device, "IPAddress", newIpValue, IsUpdate);

                isValuesAreUpdated = true;
            }
            else if (network == null)
            {
                device.ConfigureInstanceParameter("IPAddress", element.Element("IPAddress").Value);

                SendNotificationForPropertyUpdate(parent, device, "IPAddress", newIpValue, IsUpdate);

                isValuesAreUpdated = true;
            }
            else if (networkCurrent == network)
            {
                // An address starting with "0." is refused only while the socket is connected to
                // this network.
                if (device.HasEthernetCommunicationSocket && channel.ConnectionPoint != null)
                {
                    if (newIpValue.StartsWith("0.", StringComparison.OrdinalIgnoreCase))
                    {
                        summary.Entities.Warnings.Add(device);
                        NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid IP Address", newIpValue), "Device");
                        return isValuesAreUpdated;
                    }
                }

                if (IsIpUniqueCheck(network, device, summary, newIpValue, channel))
                {
                    device.ConfigureInstanceParameter("IPAddress", newIpValue);

                    SendNotificationForPropertyUpdate(parent, device, "IPAddress", newIpValue, IsUpdate);

                    isValuesAreUpdated = true;
                }
            }
            else if (networkCurrent != network)
            {
                if (!IsIpUniqueCheck(network, device, summary, newIpValue, channel))
                {
                    return isValuesAreUpdated;
                }

                // The old connection is removed before the address changes. If the old network is
                // locked, the address still changes, but no new connection is created.
                bool isPhysicalConnectionRemoved = IsPhysicalConnectionRemoved(parent, device, summary, channel, networkCurrent);

                if (ipCurrentValue != newIpValue)
                {
                    device.ConfigureInstanceParameter("IPAddress", newIpValue);

                    SendNotificationForPropertyUpdate(parent, device, "IPAddress", newIpValue, IsUpdate);
                }

                if (isPhysicalConnectionRemoved)
                {
                    CreatePhysicalConnection(parent, network, device, summary);
                }

                isValuesAreUpdated = true;
            }

            return isValuesAreUpdated;
        }

        /// <summary>
        /// Connects the first built-in socket to network; a locked network becomes a connection
        /// warning rather than an exception.
        /// </summary>
        private static void CreatePhysicalConnection(TopologyFolder parent, LogicalEthernetNetwork network, BaseDeviceIo device, Summary summary)
        {
            try
            {
                network.CreatePhysicalConnection(device.BuiltInCommunicationSockets[0]);
                summary.Connections.Created.Add(network);
            }
            catch (ConcurrentUsageException)
            {
                string notificationMessage = string.Format(CultureInfo.InvariantCulture, "Physical connection is not created between device '{0}' and Ethernet network '{1}' - Ethernet network '{1}' is locked", device.Identifier, network.Identifier);
                NotificationHelper.SendNotification("Update", parent.FullPath, notificationMessage, "Device");
                summary.Connections.Warnings.Add(network);
            }
        }

        /// <summary>
        /// Passes the device's socket along with the address to the network's uniqueness check; a
        /// clash is counted as a connection warning and sends a notice naming the address and the
        /// network.
        /// </summary>
        private static bool IsIpUniqueCheck(LogicalEthernetNetwork network, BaseDeviceIo device, Summary summary, string newIpValue, EthernetSocket channel)
        {
            if (!network.IsIpAddressUniqueness(newIpValue, channel))
            {
                summary.Connections.Warnings.Add(device);
                string notificationMessage = string.Format(CultureInfo.InvariantCulture, "'{0}' is already used on Ethernet network '{1}'", newIpValue, network.Identifier);
                NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, notificationMessage, device.EntityType);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs only when the device exposes SubnetMask. The trimmed new value is compared with the
        /// current one, and empty or whitespace input is rejected. Validity is checked on the
        /// untrimmed element text, while the trimmed form is what gets stored.
        /// </summary>
        private static bool TryUpdateSubnetAddress(TopologyFolder parent, XElement element, BaseDeviceIo device, Summary summary, bool IsUpdate = true)
        {
            if (IsPropertyAvailable(device, "SubnetMask"))
            {
                string subnetCurrentValue = device.ReferenceInstance.GetParameterValue("SubnetMask");
                string subnetNewValue = element.Element("SubnetMask").Value;
                subnetNewValue = AddressHelper.TrimZero(subnetNewValue);

                if (subnetCurrentValue != subnetNewValue)
                {
                    if (!string.IsNullOrWhiteSpace(subnetNewValue) && ConfigureDeviceHelper.IsValidSubnetMask(element.Element("SubnetMask").Value))
                    {
                        device.ConfigureInstanceParameter("SubnetMask", subnetNewValue);

                        SendNotificationForPropertyUpdate(parent, device, "SubnetMask", subnetNewValue, IsUpdate);

                        return true;
                    }
                    else
                    {
                        summary.Entities.Warnings.Add(device);
                        NotificationHelper.SendNotification("Update", device.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid subnet mask", subnetNewValue), "Device", false);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces oldEquipment with the imported copy. The record is taken from entityRecords by
        /// the element's original identifier. A TopologyRootEntityRecord links the old and new
        /// references and later deletes the old equipment, while a plain entity is used as is and
        /// the old one is evicted. The new entity is added to parent before
        /// ConfigurationOverwriteEvent is published with both entities, and only after that is the
        /// old one detached.
        /// </summary>
        private static TopologyRootEntity UpdateTopologyEntity(TopologyFolder parent, XElement element, IFormatter formatter, TopologyRootEntity oldEquipment, Dictionary<string, object> entityRecords)
        {
            XAttribute ipConflict = element.Attribute("IpConflict");
            TopologyRootEntity newEntityOfDevice = null;
            object entityObject = entityRecords[Cataloger.GetIdentifier(element)];
            TopologyRootEntityRecord entityRecord = entityObject as TopologyRootEntityRecord;

            if (entityRecord != null)
            {
                newEntityOfDevice = entityRecord.UpdateOldAndNewReferences(oldEquipment);
            }
            else
            {
                newEntityOfDevice = entityObject as TopologyRootEntity;
            }

            parent.AddChild(newEntityOfDevice);

            if (ipConflict != null)
            {
                if (Value.Parse<bool>(ipConflict.Value))
                {
                    foreach (var packedSocket in (Cataloger.CollectSockets(newEntityOfDevice)).OfType<EthernetSocket>())
                    {
                        packedSocket.ConnectionPointIdentifier = null;
                    }
                }
            }

            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(Instance, new ConfigurationOverwriteEvent(oldEquipment, newEntityOfDevice));

            oldEquipment.ParentFolder.RemoveChild(oldEquipment);
            if (entityRecord != null)
            {
                entityRecord.DeleteOldEquipment(oldEquipment);
            }
            else
            {
                oldEquipment.Evict();
            }

            return newEntityOfDevice;
        }

        /// <summary>
        /// Takes the record stored under the element's identifier. A TopologyRootEntityRecord
        /// yields its entity through GetEntity, and any other object is used as a
        /// TopologyRootEntity. A missing key throws KeyNotFoundException.
        /// </summary>
        private static TopologyRootEntity CreateTopologyEntity(TopologyFolder parent, XElement element, IFormatter formatter, Dictionary<string, object> entityRecords)
        {
            TopologyRootEntity newEntityOfDevice = null;
            object entityObject = entityRecords[Cataloger.GetIdentifier(element)];

            if (entityObject is TopologyRootEntityRecord)
            {
                newEntityOfDevice = (entityObject as TopologyRootEntityRecord).GetEntity();
            }
            else
            {
                newEntityOfDevice = entityObject as TopologyRootEntity;
            }

            parent.AddChild(newEntityOfDevice);

            return newEntityOfDevice;
        }

        /// <summary>
        /// Sets the identifier through the private field named &lt;Identifier&gt;k__BackingField
        /// declared on BaseEntity, which bypasses the Identifier setter and whatever it does. The
        /// value is trimmed, and nothing changes if the field is not found.
        /// </summary>
        private static void Rename(BaseEntity entity, string identifier)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            FieldInfo field = typeof(BaseEntity).GetField("<Identifier>k__BackingField", flags);
            if (field != null)
            {
                field.SetValue(entity, identifier.Trim());
            }
        }

        private static void LockForImport(TopologyFolder parent, XElement element)
        {
            if (element.Name.LocalName == "Folder")
            {
                LockFolderForImport(parent, element);
            }
            else
            {
                LockEntityForImport(element);
            }
        }

        /// <summary>
        /// Locks parent if it is not already locked, then descends into the child folder that
        /// matches the element's identifier, ignoring case. When that catalog folder does not exist
        /// yet, parent becomes null and deeper folders are not locked. Existing entities below are
        /// still locked, because LockEntityForImport does not use parent.
        /// </summary>
        public static void LockFolderForImport(TopologyFolder parent, XElement element)
        {
            if (parent != null)
            {
                if (!parent.IsLockedForModification())
                {
                    parent.LockForModification(parent.FullPath, "Import");
                }

                string identifier = Cataloger.GetIdentifier(element);
                parent = parent.Children.OfType<TopologyFolder>().FirstOrDefault(f => string.Equals(f.Identifier, identifier, StringComparison.OrdinalIgnoreCase));
            }

            Cataloger.GetChildren(element).ForEach(e => LockForImport(parent, e));
        }

        /// <summary>
        /// Locks the import target itself, then walks the catalog's children through LockForImport.
        /// </summary>
        public static void LockRootForImport(TopologyFolder parent, XElement element)
        {
            if (parent != null)
            {
                parent.LockForModification(parent.FullPath, "Import");
            }

            Cataloger.GetChildren(element).ForEach(e => LockForImport(parent, e));
        }

        /// <summary>
        /// Locks an existing entity named by an element whose conflict is "Exist" or "Override",
        /// plus each ancestor folder not yet locked; other conflicts and unknown identifiers return
        /// without locking anything. The lookup uses the identifier alone, across all root entity
        /// types, and takes the first match. A lock conflict sends a notice, sets the audit
        /// progress to "Not successful" and rethrows.
        /// </summary>
        public static void LockEntityForImport(XElement element)
        {
            string identifier = string.Empty;

            try
            {
                var dataProvider = SvcExecutionContext.Current.DataProvider;
                string conflictNew = Cataloger.GetConflict(element);
                string identifierNew = Cataloger.GetIdentifier(element);

                if (conflictNew != "Exist" && conflictNew != "Override")
                {
                    return;
                }

                TopologyRootEntity entity = dataProvider.First<TopologyRootEntity>("Identifier = ?", identifierNew);
                if (entity == null)
                {
                    return;
                }

                identifier = entity.Identifier;
                entity.LockForModification(entity.FullPath, "Import");

                NotificationHelper.SendNotification("Import", Instance.Identifier, string.Format(CultureInfo.InvariantCulture, "Fetching import data for {0}", entity.Identifier), "Topology");
                NotificationHelper.SendNotification("Import", Instance.Identifier, string.Format(CultureInfo.InvariantCulture, "Fetching import data completed for {0}", entity.Identifier), "Topology");

                for (TopologyFolder folder = entity.ParentFolder; folder != null; folder = folder.ParentFolder)
                {
                    if (!folder.IsLockedForModification())
                    {
                        folder.LockForModification(entity.FullPath, "Import");
                    }
                }
            }
            catch (ConcurrentUsageException)
            {
                string notificationMessage = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} is not imported - locked for modification",
                    identifier);
                NotificationHelper.SendNotification(
                    "Import",
                    Instance.Identifier,
                    notificationMessage,
                    "Topology");
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");

                throw;
            }
        }

        /// <summary>
        /// Removes each entry that has an ancestor folder in the same list, so a selection of a
        /// folder plus items inside it is reduced to the folder alone. Every entry must be a
        /// NodeEntity. The list is changed in place and returned; for example, [Area1, Area1\Pump1,
        /// Area2] becomes [Area1, Area2].
        /// </summary>
        public List<object> ProcessInput(List<object> input)
        {
            // Walking from the end keeps the indexes of entries not yet visited stable when an
            // entry is removed.
            for (int index = input.Count - 1; index >= 0; index--)
            {
                TopologyFolder parent = ((NodeEntity)input[index]).ParentFolder;
                while (parent != null)
                {
                    if (input.Contains(parent))
                    {
                        input.Remove(input[index]);
                        break;
                    }

                    parent = parent.ParentFolder;
                }
            }

            return input;
        }
    }
}
