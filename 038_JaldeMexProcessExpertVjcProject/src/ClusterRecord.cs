/*
 * Captures a cluster's tag containers, services, I/O services and client and server event settings
 * as records that can be persisted and later replayed into a destination project. One constructor
 * copies everything. The other keeps only the tag containers marked selected under the cluster
 * node's Tags child, and rebuilds the service lists by concrete type. Read and Write persist the
 * same five named entries. CreateImportHierarchy builds the node tree that marks what to import,
 * and Import later uses that tree to resolve or create the target cluster, then imports services,
 * I/O servers, tag containers and finally events.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Application;

namespace JaldeMex.ProcessExpert.Vjc.Project 
{
    public class ClusterRecord : ProjectItemRecord
    {
        public Cluster Cluster { get; private set; }

        public IList<TagContainerRecord> Tags { get; private set; }

        public IList<PeServiceRecord> Services { get; private set; }

        public IList<PeServiceRecord> IoServices { get; private set; }

        public ClientEventsRecord ClientEvents { get; set; }

        public ServerEventsRecord ServerEvents { get; set; }

        public VjcProject Parent { get; set; }

        /// <summary>
        /// Full snapshot: every tag container and service is wrapped in the base record types
        /// TagContainerRecord and PeServiceRecord, in the cluster's own order.
        /// </summary>
        public ClusterRecord(Cluster cluster)
            : base(cluster)
        {
            Cluster = cluster;
            Tags = cluster.Tags.Select(s => new TagContainerRecord(s)).ToList();
            Services = cluster.Services.Select(i => new PeServiceRecord(i)).ToList();
            IoServices = cluster.IoServices.Select(i=>new PeServiceRecord(i)).ToList();
            ClientEvents = new ClientEventsRecord(cluster.ClientEvents);
            ServerEvents = new ServerEventsRecord(cluster.ServerEvents);
        }

        /// <summary>
        /// Selective snapshot built from a selection tree: only selected tag containers are kept,
        /// and services become type-specific records.
        /// </summary>
        public ClusterRecord(Cluster cluster, NodeItem clusterNode): base(cluster)
        {
            Cluster = cluster;
            IoServices = new List<PeServiceRecord>();
            Services = new List<PeServiceRecord>();
            // First throws InvalidOperationException if the cluster node has no child whose TypeId
            // is the Tags entity type.
            var selectedNodes = clusterNode.Children.First(c => c.TypeId == TypeCache.Current.GetEntityTypeId(typeof(Tags)));
            // This query is deferred, so it is re-evaluated for each tag tested on the next line.
            var selectedtagContainers = selectedNodes.Children.Where(t => t.IsSelected).Select(t => t.Identifier);
            // Keeps the cluster's order, not the selection order; for example, with tags A, B and
            // C where C and A are selected, the result is A then C.
            Tags = cluster.Tags.Where(t => selectedtagContainers.Contains(t.Identifier)).Select(s => new TagContainerRecord(s)).ToList();

            // Only I/O services that are IoServer instances are kept; any other kind is dropped.
            foreach (var service in cluster.IoServices.OfType<IoServer>())
            {
                IoServices.Add(new IoServerRecord(service));
            }
            // Matching uses exact runtime type, so subclasses of these four types and any other
            // service type produce no record.
            foreach (var service in cluster.Services)
            {
                if (service.GetType() == typeof(AlarmServer))
                {
                    Services.Add(new AlarmServerRecord((AlarmServer)service));
                }
                if (service.GetType() == typeof(TrendServer))
                {
                    Services.Add(new TrendServerRecord((TrendServer)service));
                }
                if (service.GetType() == typeof(ReportServer))
                {
                    Services.Add(new ReportServerRecord((ReportServer)service));
                }
                if (service.GetType() == typeof(Client))
                {
                    Services.Add(new ClientRecord((Client)service));
                }
            }
            ClientEvents = new ClientEventsRecord(cluster.ClientEvents);
            ServerEvents = new ServerEventsRecord(cluster.ServerEvents);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Missing collections become empty lists, so later loops over them do not meet null;
            // the two event records get no such fallback and stay null if absent.
            Tags = reader.ReadCollectionByType<IList<TagContainerRecord>>("Tags") ?? new List<TagContainerRecord>();
            Services = reader.ReadCollectionByType<IList<PeServiceRecord>>("Services") ?? new List<PeServiceRecord>();
            IoServices = reader.ReadCollectionByType<IList<PeServiceRecord>>("IoServices") ?? new List<PeServiceRecord>();
            ClientEvents = reader.Read<ClientEventsRecord>("ClientEvents");
            ServerEvents = reader.Read<ServerEventsRecord>("ServerEvents");
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // Keys match those used in Read, so a written record reads back into the same
            // properties.
            writer.WriteCollectionByType("Tags", Tags);
            writer.WriteCollectionByType("Services", Services);
            writer.WriteCollectionByType("IoServices", IoServices);
            writer.Write("ClientEvents", ClientEvents);
            writer.Write("ServerEvents", ServerEvents);
        }

        /// <summary>
        /// Builds a root node for the cluster with four non-selectable grouping children: Tags,
        /// Services, ClientEvents and ServerEvents. Only the Tags group receives per-record child
        /// nodes from the tag records. The root also gathers existence counts, invalid container
        /// names and child comments.
        /// </summary>
        internal NodeItem CreateImportHierarchy(List<ApplicationInstance> instances)
        {
            var stringBuilderForComments = new System.Text.StringBuilder();

            if (Parent != null)
            {
                // When Parent is set, Cluster is rebound to the project's cluster with the same
                // Identifier, or null if none matches; that value is then handed to every tag
                // record on the next lines.
                Cluster = Parent.Clusters.FirstOrDefault(c => c.Identifier == this.Identifier);
            }

            NodeItem root = new NodeItem(this) { TypeId = JaldeMex.ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(Cluster)), IsSelectionEnable = false, IsSelectionVisible = false };
            NodeItem tagsNode = new NodeItem { Identifier = "Tags", TypeId = JaldeMex.ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(Tags)), IsSelectionEnable = false, IsSelectionVisible = false };
            Tags.ForEach(p => p.Parent = Cluster);

            foreach (var tag in Tags)
            {
                var tagNode = tag.CreateImportHierarchy(instances);
                // The root's flag is only ever set to true here and never reset, so a single
                // existing container marks the whole cluster, while the counter tallies how many.
                if (tagNode.ContainerExistsForPartialImport)
                {
                    root.NumberOfContainersThatExists++;
                    root.ContainerExistsForPartialImport = tagNode.ContainerExistsForPartialImport;
                }
                // Non-empty child comments are joined one per line into the root's Comment.
                if (!string.IsNullOrEmpty(tagNode.Comment))
                {
                    stringBuilderForComments.AppendLine(tagNode.Comment);
                }

                tagsNode.AddChild(tagNode);
                // Only the exact Invalid state is recorded by identifier; other validity values
                // are not.
                if (tagNode.Validity == Validity.Invalid)
                {
                    root.InvalidContainers.Add(tagNode.Identifier);
                }
            }

            // Valid when there are no tag containers at all; otherwise any child that is exactly
            // Invalid marks the group as containing an invalid child.
            tagsNode.Validity = tagsNode.Children.Any(s => s.Validity == Validity.Invalid) ? Validity.InvalidContainsInvalidChild : Validity.Valid;
            root.AddChild(tagsNode);
            NodeItem iOServices = new NodeItem { Identifier = "Services", IsSelectionEnable = false, TypeId = JaldeMex.ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(VjcServices)), IsSelectionVisible = false };
            // This group is named Services but is filled only from IoServices; entries in Services
            // get no nodes.
            foreach (var ioServices in IoServices)
            {
                iOServices.AddChild(ioServices.CreateImportHierarchy());
            }
            root.AddChild(iOServices);
            // The event nodes are added with no children.
            NodeItem clientEvents = new NodeItem { Identifier = "ClientEvents", IsSelectionEnable = false, TypeId = JaldeMex.ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(ClientEvents)), IsSelectionVisible = false };
            root.AddChild(clientEvents);
            NodeItem serverEvents = new NodeItem { Identifier = "ServerEvents", IsSelectionEnable = false, TypeId = JaldeMex.ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(ServerEvents)), IsSelectionVisible = false };
            root.AddChild(serverEvents);

            root.Comment = stringBuilderForComments.ToString();
            return root;
        }

        /// <summary>
        /// Parent is set and the target cluster is found by Identifier, reused as Cluster_1, or
        /// created. Description and validity are copied, then services, I/O servers, equipment
        /// data, tag containers and events are imported in that order.
        /// </summary>
        internal void Import(VjcProject vjcProject, NodeItem clusterNode, VjcProjectImportReference importProjectReference, bool defaultClusterExistInExportFile, bool newProject)
        {
            Parent = vjcProject;
            Cluster = vjcProject.Clusters.FirstOrDefault(s => s.Identifier == this.Identifier);
            if (Cluster == null)
            {
                //Check Default cluster Exist
                var defaultClusterFromDestination = vjcProject.Clusters.FirstOrDefault(s => s.Identifier == "Cluster_1");
                // If the destination has Cluster_1 and the export file has no default cluster,
                // that cluster is renamed instead of a new one being added; for example, importing
                // Plant into a project holding only Cluster_1 renames it to Plant.
                if (defaultClusterFromDestination != null && !defaultClusterExistInExportFile)
                {
                    Cluster = defaultClusterFromDestination;
                    if (!string.Equals(Cluster.Identifier, this.Identifier))
                    {
                        var oldValue = Cluster.Identifier;
                        // The rename runs with IsImport raised and lowered around it, and the
                        // property change is then announced explicitly with the old and new
                        // identifiers.
                        Cluster.IsImport = true;
                        Cluster.Identifier = this.Identifier;
                        Cluster.IsImport = false;
                        var attr = new ActionData() { Entity = Cluster.EntityFullPath, EntityType = Cluster.EntityType, OldValue = oldValue, NewValue = this.Identifier, Attribute = "Identifier" };
                        Core.NotificationHelper.SendPropertyChangeNotificationWithAttribute(attr, oldValue);
                    }
                }
                else
                {
                    Cluster = (Cluster)vjcProject.Create(typeof(Cluster), this.Identifier, true);
                }
            }
            Cluster.Description = Description;
            Cluster.ValidityStatus = ValidityStatus;
            var optionsForPesIdTemp = new Dictionary<string, string>() { { "NAME", this.Identifier } };
            // The returned id is kept for the equipment-cluster update further down.
            string pesId = importProjectReference.UpdatePesId(Cluster.TableName, Cluster.Key, optionsForPesIdTemp);

            foreach (var importedService in Services.OfType<VjcServiceRecord>())
            {
                importedService.Import(Cluster, importProjectReference);
            }

            // Client records are imported without the import reference, unlike the other service
            // kinds.
            foreach (var importedClient in Services.OfType<ClientRecord>())
            {
                importedClient.Import(Cluster);
            }

            foreach (var importedIOService in IoServices.OfType<IoServerRecord>())
            {
                importedIOService.Import(Cluster, importProjectReference);
            }
            // Equipment data is loaded and the folder map built after services and I/O servers are
            // imported and before any tag container is imported.
            importProjectReference.CurrentProjectUpdate.LoadEquipData(Cluster);
            var facetToTag = Helpers.VjcProjectHelper.GetGeneratedFacetForCluster(Cluster);
            importProjectReference.CurrentProjectUpdate.EquipmentHierarchyGenerator.BuildEquipmentFolderMap(importProjectReference.CurrentProjectUpdate, Cluster, facetToTag, false, true);

            // With a null cluster node every tag container counts as selected.
            var selectedTagContainers = GetSelectedTagContainers(clusterNode);
            importProjectReference.UpdatePesIdForEquipmentCluster(Cluster.Key.ToString(), pesId, newProject);
            importProjectReference.UpdatePesIdForEquipmentParameter(Cluster.Identifier, newProject);
            foreach (var tagProject in Tags.Where(s => selectedTagContainers.Contains(s.Identifier)))
            {
                tagProject.Import(Cluster, GetSelectedTagContainerNode(tagProject, clusterNode), importProjectReference, newProject);
            }
            // For an existing project with a selection tree, unselected containers are also passed
            // to the overload that takes no node.
            if (!newProject && clusterNode != null)
            {
                var unSelectedTagContainers = GetSelectedTagContainers(clusterNode, false);
                foreach (var tagProject in Tags.Where(s => unSelectedTagContainers.Contains(s.Identifier)))
                {
                    tagProject.Import(Cluster, importProjectReference, newProject);
                }
            }

            // Both event records must be non-null here; Read leaves them null when their entries
            // are missing.
            ClientEvents.Import(Cluster, importProjectReference);
            ServerEvents.Import(Cluster, importProjectReference);
        }

        /// <summary>
        /// Returns the selected TagContainer node whose Identifier matches the record, or null when
        /// there is no tree or no match; First throws if the tree lacks a Tags group.
        /// </summary>
        private static NodeItem GetSelectedTagContainerNode(TagContainerRecord tagContainerRecord, NodeItem clusterNode)
        {
            if (clusterNode != null)
            {
                var selectedNodes = clusterNode.Children.First(c => c.TypeId == JaldeMex.ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(Tags)));
                return selectedNodes.Children.FirstOrDefault(t => t.IsSelected && t.Identifier == tagContainerRecord.Identifier && t.TypeId == JaldeMex.ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(TagContainer)));
            }
            return null;
        }

        /// <summary>
        /// Lists identifiers of TagContainer nodes whose selection equals isSelected, so false
        /// yields the unselected ones. Without a tree it returns every tag record's identifier
        /// whatever isSelected is. The result is a deferred query.
        /// </summary>
        private IEnumerable<string> GetSelectedTagContainers(NodeItem clusterNode,bool isSelected = true)
        {
            if (clusterNode == null)
            {
                return Tags.Select(s => s.Identifier);
            }
            var selectedNodes = clusterNode.Children.First(c => c.TypeId == JaldeMex.ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(Tags)));
            return selectedNodes.Children.Where(t => t.IsSelected == isSelected && t.TypeId == JaldeMex.ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(TagContainer))).Select(t => t.Identifier);           
        }
    }
}
