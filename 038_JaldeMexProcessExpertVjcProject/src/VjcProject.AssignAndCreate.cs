/*
 * Assigns instance facets to this project's clusters and creates clusters, pages and page styles.
 * Assignment sorts facets by template kind: enabled data facets on valid instances go into a
 * cluster's tag container, while server and client events go to that cluster's event collections.
 * The public Assign and Create paths lock the project for modification before changing anything.
 * The overload that takes a TransactionRecord wraps the single-argument Assign and turns the
 * SkippedAssignment and AssignedInstance flags into the record's outcome. Renaming the project
 * also renames its generated counterpart and its sub-include projects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Vjc.Tools;
using Container = JaldeMex.ProcessExpert.Project.Container;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
	public partial class VjcProject : SupervisionProject, ICreator, IDeletor<Page>, IDeletor<Cluster>, IGeneratable,
		IMultiContainerGeneratable, IRefinable, IAssignable, ISettings, ISupervisionReportable, IReportable
	{
		/// <summary>
		/// Always targets the first cluster, so clusters must hold at least one entry whenever any
		/// facet is passed in.
		/// </summary>
		public IList<Instance> Assign(IList<InstanceFacet> instanceFacets)
		{
			LockingExtension.LockForModification(this, base.Identifier);
			var instances = new List<Instance>();
			// Only data facets that are enabled and whose instance is valid are assigned; event
			// facets are taken without those checks.
			var dataFacets = instanceFacets.Where(instanceFacet => instanceFacet.Template is Templatization.Data && instanceFacet.Instance.IsValid && instanceFacet.IsEnabled).ToList();
			var serverEvents = instanceFacets.Where(instanceFacet => instanceFacet.Template is ServerEvent).ToList();
			var clientEvents = instanceFacets.Where(instanceFacet => instanceFacet.Template is ClientEvent).ToList();

			if (dataFacets.Any())
			{
				// The first cluster gets a tag container if it has none, so that Tags[0] below
				// exists.
				if (clusters[0].Tags.Count <= 0)
				{
					clusters[0].CreateTagContainer(null, true);
				}
				
				instances.AddRange(clusters[0].Tags[0].Assign(dataFacets));
			}
			if (serverEvents.Any())
			{
				instances.AddRange(clusters[0].ServerEvents.Assign(serverEvents));
			}
			if (clientEvents.Any())
			{
				instances.AddRange(clusters[0].ClientEvents.Assign(clientEvents));
			}
			// One instance can come back from more than one assignment, so the result is
			// deduplicated.
			return instances.Distinct().ToList();
		}

		/// <summary>
		/// Groups facets by their instance key so that each instance's facets reach a container in
		/// a single Assign call.
		/// </summary>
		private static IEnumerable<IGrouping<long, InstanceFacet>> GetTheInstanceFacetsGroupByInstance(List<InstanceFacet> dataFacets)
		{
			var facetsPerInstance = dataFacets.GroupBy(x => x.Instance.Key);
			return facetsPerInstance;
		}

		/// <summary>
		/// Collects the control project of every tag container across all clusters; containers
		/// without one are skipped.
		/// </summary>
		public override IList<ProcessExpert.Project.Project> GetMappedControlProjects()
		{
			var list = new List<ProcessExpert.Project.Project>();

			foreach (Cluster c in clusters)
			{
				foreach (TagContainer tc in c.Tags)
				{
					if (tc.AssociatedControlProject != null)
					{
						list.Add(tc.AssociatedControlProject);
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Returns the tag container whose associated control project has the given key, or null if
		/// none matches.
		/// </summary>
		public override Container GetSupportedContainer(long projectKey)
		{
			Container container = null;
			foreach (Cluster c in clusters)
			{
				foreach (TagContainer tc in c.Tags)
				{
					if (tc.AssociatedControlProject != null)
					{
						if ( tc.AssociatedControlProject.Key == projectKey )
						{
							container = tc;
							// This break leaves only the inner loop, so the outer loop still
							// checks the remaining clusters.
							break;
						}
					}
				}
			}

			return container;
		}

		/// <summary>
		/// Unlike the single-argument overload, this one picks the cluster and tag container from
		/// containerInformation instead of always using the first cluster.
		/// </summary>
		public IList<Instance> Assign(IList<InstanceFacet> instanceFacets, ContainerInformation containerInformation = null)
		{
			LockingExtension.LockForModification(this, base.Identifier);

			var instances = new List<Instance>();
			// When no facets are passed, they are built from the target facet keys in
			// containerInformation.
			if (containerInformation != null && instanceFacets == null)
			{
				instanceFacets = new List<InstanceFacet>();
				foreach (long targetKey in containerInformation.TargetFacetKeys)
				{
					instanceFacets.Add(CalculateContainerNameHelper.GetTargetFacet(instances, targetKey));
				}
			}

			var serverEvents = instanceFacets.Where(instanceFacet => instanceFacet.Template is ServerEvent).ToList();
			var clientEvents = instanceFacets.Where(instanceFacet => instanceFacet.Template is ClientEvent).ToList();
			var dataFacets = new List<InstanceFacet>();

			// The cluster is matched on SelectedPathType; if no cluster matches, the flag is set
			// and an empty list is returned.
			var cluster = clusters.FirstOrDefault(i => i.Identifier == containerInformation.SelectedPathType);
			if (cluster == null)
			{
				SkippedAssignment = true;
				return instances;
			}
			// These are the facets already held by any tag container of the chosen cluster, used
			// to filter out repeat assignments.
			var usedProjectFacets = cluster.Tags.SelectMany(tc => tc.ProjectFacets).ToList();
			foreach (var instanceFacet in instanceFacets)
			{
				// Despite the variable name, this test only selects enabled data facets on valid
				// instances, the same filter the single-argument overload uses.
				bool isFacetAlreadyMapped = instanceFacet.Template is Templatization.Data && instanceFacet.Instance.IsValid && instanceFacet.IsEnabled;
				if(isFacetAlreadyMapped)
				{

					// A facet is kept only if no project facet in the cluster refers to it. For
					// example, if facet A is already in a container and B is not, only B is
					// assigned.
					if (!(usedProjectFacets.Any()) || usedProjectFacets.All(i => instanceFacet != i.InstanceFacet))
					{						
						dataFacets.Add(instanceFacet);
					}
				}
			}

			if (dataFacets.Any())
			{
				var container = cluster.Tags.FirstOrDefault(i => i.Identifier == containerInformation.Identifier);
				if (container != null)
				{
					AssignToContainer(container, dataFacets, instances);
				}
				else
				{
					// If the named container exists in a different cluster, the chosen path is
					// rejected with a notification and no container is created.
					bool assignmentSkipped = false;
					foreach (var cluster2 in clusters)
					{
						if (cluster2.Tags.Any(i => i.Identifier == containerInformation.Identifier))
						{
							string message =
								string.Format(CultureInfo.InvariantCulture, "Container {0} will not be created and the assignment will be skipped because the selected path {1} is not correct", containerInformation.Identifier, containerInformation.SelectedPathType);
							NotificationHelper.SendNotification("Assign", EntityFullPath, message, EntityFullPath, false);
							assignmentSkipped = true;
							SkippedAssignment = true;
							break;
						}
					}
					if (!assignmentSkipped)
					{
						// The container is created only when no cluster holds that identifier, so
						// identifiers stay unique across clusters.
						var tagContainer = cluster.CreateTagContainer(containerInformation.Identifier, true) as TagContainer;
						AssignToContainer(tagContainer, dataFacets, instances);
					}
				}
			}
			else
			{
				// No new data facets is also reported as a skipped assignment, even if event
				// facets are assigned below.
				SkippedAssignment = true;
			}

			if (serverEvents.Any())
			{
				var newServerInstances = cluster.ServerEvents.Assign(serverEvents).Distinct();

				foreach (var instance in newServerInstances)
				{
					// Each newly assigned event instance is unloaded before it is returned.
					instance.Unload(false);
				}

				if (newServerInstances.Any())
				{
					instances.AddRange(newServerInstances);
				}
			}
			if (clientEvents.Any())
			{
				var clientEventsInstance = cluster.ClientEvents.Assign(clientEvents);

                foreach (var instance in clientEventsInstance)
                {
                    instance.Unload(false);
                }

	            if (clientEventsInstance.Any())
	            {
		            instances.AddRange(clientEventsInstance);
	            }
            }
            return instances.Distinct().ToList();
		}

		/// <summary>
		/// Calls the container once per instance group, unloads each returned instance and adds it
		/// to the shared result list.
		/// </summary>
		private static void AssignToContainer(TagContainer container, List<InstanceFacet> dataFacets, List<Instance> instances)
		{

			var facetsPerInstance = GetTheInstanceFacetsGroupByInstance(dataFacets);
			foreach (var group in facetsPerInstance)
			{
				var groupedInstanceFacets = new List<InstanceFacet>();
				foreach (var facet in group)
				{
					groupedInstanceFacets.Add(facet);
				}
				
                if (groupedInstanceFacets.Any())
                {
                    var newInstances = container.Assign(groupedInstanceFacets);

                    foreach (var instance in newInstances)
                    {
                        instance.Unload(false);
                    }

                    if (newInstances.Any())
                    {
                        instances.AddRange(newInstances);
                    }
                }
			}
		}


		/// <summary>
		/// The record outcome depends on the two flags: both set gives complete with warnings; only
		/// SkippedAssignment gives incomplete; only AssignedInstance gives complete without
		/// warnings; neither set gives complete.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK here")]
		public IList<Instance> Assign(IList<InstanceFacet> instanceFacets, TransactionRecord record)
		{
			try
			{
				// Overload resolution picks the single-argument Assign, so facets go to the first
				// cluster.
				var instances = Assign(instanceFacets);

				if (SkippedAssignment && AssignedInstance)
				{
					record.CompleteWithWarnings = true;
					record.Complete = true;
				}
				else if (SkippedAssignment)
				{
					record.Complete = false;
				}
				else if (AssignedInstance)
				{
					record.CompleteWithWarnings = false;
					record.Complete = true;
				}
				else
				{
					record.Complete = true;
				}
				return instances;
			}
			catch (Exception)
			{
				// Any exception is reported with this message and marks the record incomplete,
				// then it is rethrown unchanged.
				string msg = string.Format(CultureInfo.InvariantCulture, "Facet(s) not assigned - locked for modification");
				NotificationHelper.SendNotification("Assign", EntityFullPath, msg, EntityType, false);
				record.CompleteWithWarnings = false;
				record.Complete = false;
				throw;
			}
		}
		/// <summary>
		/// Always reports the container as valid.
		/// </summary>
		public bool IsContainerValid()
		{
			return true;
		}

		/// <summary>
		/// Interactive creation that locks the project and logs a transaction; record.Complete is
		/// set only after creation succeeds, before the using block disposes the record.
		/// </summary>
		public object Create(Type type)
		{
			if (type == typeof(Cluster))
			{
				LockingExtension.LockForModification(this, base.Identifier, string.Format(CultureInfo.InvariantCulture,"creating {0}", "Cluster"), true);
				using (var record = new TransactionRecord("Create", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture,"{0} {1}", "Create", "Cluster"), EntityType, false))
				{
					var newTcu = CreateCluster();
					record.Complete = true;
					return newTcu;
				}
			}
			else if (type == typeof(Page))
			{
				LockingExtension.LockForModification(this, base.Identifier, string.Format(CultureInfo.InvariantCulture,"creating {0}", "Page"), true);

				using (var record = new TransactionRecord("Create", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Page"), EntityType, false))
				{
					var newPage = CreatePage();
					record.Complete = true;
					return newPage;
				}
			}

			// Any type other than Cluster or Page is reported and then rejected with an exception.
			NotificationHelper.SendNotification("Create", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "Unknown type '{0}'", type.Name), EntityType, false);
			throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown type '{0}'", type.Name));
		}

		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here. Avoid code duplication.")]
		public object Create(Type type, string identifier, bool isImport = false)
		{
			if(type == typeof(Cluster))
			{
				return CreateCluster(identifier, isImport);
			}
			else if (type == typeof(Page))
			{
				return CreatePage(identifier, string.Empty, isImport);
			}
			else if (type == typeof(PageStyleSetting))
			{
				// A page style is only built and returned here; it is not added to any collection
				// of this project.
				return CreatePageStyle(identifier, "");
			}

			NotificationHelper.SendNotification("Create", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "Unknown type '{0}'", type.Name), EntityType, false);
			throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown type '{0}'", type.Name));
		}
		internal Page CreatePage(string identifier, string description = "", bool isImport = false)
		{
			// The page object and its include project are set up before its files are created.
			var page = CreatePageObject(identifier);
			page.Description = description;
			page.CreatePageFiles(isImport);
			return page;
		}

		internal PageStyleSetting CreatePageStyle(string identifier, string description = "")
		{
			var pageStyleSetting = new PageStyleSetting { PageStyleIdentifier = identifier, Description = description };
			// The style content is created under the path made of Project, "Vjc" and this
			// project's identifier.
			pageStyleSetting.PageStyleContent = DomainRoot.CreateLocalContent<LocalProjectContent>(pageStyleSetting.PageStyleIdentifier, "0.0.0", new[] { Project, "Vjc", base.Identifier } );
			return pageStyleSetting;
		}

		private Page CreatePageObject(string identifier)
		{
			var page = new Page(identifier) { ParentProject = this };
			bool includeAsImport = false;
			// Only local contents flagged as sub-project includes count; the page is attached to
			// the last one or to a new one.
			var parentProjectIncludes = this.localIncludes.Where(x => x is LocalProjectContent && (x as LocalProjectContent).IsSubProjectInclude == true).ToArray();
			LocalProjectContent xbaIncludeProject = null;
			if (parentProjectIncludes.Length > 0)
			{
				var lastProject = parentProjectIncludes.Reverse().ToArray()[0];
				// If the last include project does not need dividing, the page is placed in it;
				// otherwise a new include project is created.
				includeAsImport = !PageEditSession.IsProjectToBeDivided(lastProject as LocalProjectContent, null);
				if (includeAsImport)
				{
					xbaIncludeProject = lastProject as LocalProjectContent;
				}
				else
				{
					// The new include is numbered one past the existing count, and its version is
					// 60 plus that number. For example, two existing includes give number 3 and
					// version 63.
					var newNumber = (parentProjectIncludes == null) ? 1 : parentProjectIncludes.Length + 1;
					xbaIncludeProject = PageEditSession.CreateNewIncludeProject(page, newNumber, xbaIncludeProject);
					var updater = new Page.PageContentUpdater(xbaIncludeProject);
					int includeVersion = 60 + newNumber;

					var file = xbaIncludeProject.GetFile("PROJECT.CIT");
					updater.Project.SetIncludeProjectData(new ProjectInfo(identifier: xbaIncludeProject.Identifier, description: "Created from HDCS internally . Cannot delete!", version: includeVersion.ToString()), file: file);
					// The updated PROJECT.CIT file is added back to the new include project after
					// its include data is set.
					xbaIncludeProject.AddFile(file.Name, file.FullName);

					// The parent's include entries and supervision includes are updated so that
					// the new include project is part of the parent.
					UpdateIncludeEntries(page.Parent.Includes.ToList(), xbaIncludeProject);
					page.Parent.ProcessIncludeSupervisionProjects(new List<Content> { xbaIncludeProject });
				}
				page.IncludeParentProject = xbaIncludeProject;
			}

			// The page is added and announced whether or not it joined an include project.
			pages.Add(page);


			SendCreateNotification(page);

			return page;
		}

		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here. Avoid code duplication.")]
		private Cluster CreateCluster(string identifier, bool isImport = false)
		{
			// Both event collections get this project as their parent so that events assigned
			// later resolve to this project.
			Cluster cluster = new Cluster(identifier, isImport)
			{
				Parent = this,
				ServerEvents = { ParentProject = this },
				ClientEvents = { ParentProject = this }
			};

			clusters.Add(cluster);

			SendCreateNotification(cluster);

			return cluster;
		}

		internal Page CreatePage()
		{
			// The identifier is built from the existing page identifiers with the prefix "Page_".
			string identifier = DatasetExtensions.UniqueString(pages, "Page_", p => p.Identifier);
			return CreatePage(identifier);
		}

		internal object CreateCluster()
		{
			string identifier = DatasetExtensions.UniqueString(clusters, "Cluster_", c => c.Identifier);
			var newCluster = CreateCluster(identifier);
			// Only this interactive path marks the new cluster as modified; clusters created with
			// a given identifier are not marked.
			newCluster.IsModified = true;
			return newCluster;
		}

		private static void SendCreateNotification(ProjectItem newItem)
		{
			NotificationHelper.SendNotification("Create", newItem.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is created", newItem.Identifier), newItem.EntityType, false);
		}

		/// <summary>
		/// Creation is never refused; no reason is given.
		/// </summary>
		public bool CanCreate(Type type, out string cannotCreateReason)
		{
			cannotCreateReason = null;
			return true;
		}

		protected override void OnIdentifierChanging(string propName, string value)
		{
			// The lock is taken before the base class handles the identifier change.
			LockingExtension.LockForModification(this, this.Identifier);
			base.OnIdentifierChanging(propName, value);
		}

		protected override void OnIdentifierChanged(string propName, string oldValue)
		{

			// Renaming reaches generated artifacts only when a generated project exists: the
			// project and its sub-includes are renamed, a bulk update applies the property
			// changes, and then the generated project and its parent take the new identifier.
			if (Generated != null)
			{
				RenameVjcProject(Identifier);
				RenameSubIncludeProjects(oldValue, Identifier);

				var bulkUpdate = new VjcBulkUpdate(false, this, false);
				UpdateVjcProjectProperties(bulkUpdate);

				bulkUpdate.ApplyChanges();

				Generated.Parent.Identifier = Identifier;
				Generated.Identifier = Identifier;
			}

			// The base handler runs last, after the generated project already carries the new
			// identifier.
			base.OnIdentifierChanged(propName, oldValue);
		}
	}
}
