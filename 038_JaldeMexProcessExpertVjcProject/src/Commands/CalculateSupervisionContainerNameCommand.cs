/*
 * Builds a preview of the containers that the given facets, folders and instances would be
 * assigned to, without changing the project. Execute derives one tag container name from the
 * project's existing tag identifiers and expands each folder into its valid application instances.
 * It then calls CreateContainerForFacets and CreateContainersForInstances, in that order, against
 * a shared result. Both paths look up containers by identifier before adding one, so ContainerList
 * ends up with at most three entries: "ServerEvents", "ClientEvents" and the tag container. Facets
 * already recorded as assigned in the project are left out, and validation findings are stored on
 * each container rather than stopping the run.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type CheckConsistency.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CalculateSupervisionContainerNameCommand : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Candidate facets, each checked on its own; only Data, ServerEvent and ClientEvent facets
        /// that are enabled are used.
        /// </summary>
        [DataMember]
        public List<InstanceFacet> Facets { get; set; }

        [DataMember]
        public List<Folder> Folders { get; set; }

        /// <summary>
        /// Execute appends to this list, so it must be non-null. Instances that are already in it
        /// are not checked for duplicates.
        /// </summary>
        [DataMember]
        public List<ApplicationInstance> Instances { get; set; }

        public override Result Execute()
        {
            var targetProject = Target as VjcProject;
            // The name is built from the "TagContainer_" prefix and the identifiers of the tags in
            // every cluster. Every data facet and data instance in this run is grouped under this
            // one name.
            string tagContainerName = targetProject.Clusters.SelectMany(c=>c.Tags).UniqueString("TagContainer_", t=>t.Identifier);

            var result = new CalculateContainerNameResult
            {
                Result = new ResultSummary(),
                ContainerList = new List<ContainerInformation>()
            };
            
            foreach (var folder in Folders)
            {
                // Only ApplicationInstance entries whose IsValid is true are taken from each
                // folder's hierarchy.
                Instances.AddRange(folder.GetHierarchicalInstances.OfType<ApplicationInstance>().Where(x=>x.IsValid));
            }
            
            // Facets are processed first, so a container they create is found and extended by the
            // instance pass.
            CreateContainerForFacets(result, tagContainerName, targetProject);
            CreateContainersForInstances(result, tagContainerName, targetProject);

            return result;
        }

        private void CreateContainerForFacets(CalculateContainerNameResult calculateNameResult, string tagContainerName, VjcProject project)
        {
            var facets = Facets.Where(i => (i.Template is Templatization.Data || i.Template is Templatization.ServerEvent || i.Template is Templatization.ClientEvent) && i.IsEnabled);

            foreach (var facet in facets)
            {
                // Skipping a present facet keeps a facet the project has already assigned out of
                // every container.
                bool isFacetPresent = IsFacetPresent(project, facet);

                if (isFacetPresent)
                {
                    continue;
                }

                // A data facet also needs a valid owning instance. Server and client facets only
                // need their template type, because the filter above already required them to be
                // enabled.
                bool isDataFacet = facet.Template is Templatization.Data && facet.Instance.IsValid && facet.IsEnabled;
                bool isServerFacet = facet.Template is Templatization.ServerEvent;
                bool isClientFacet = facet.Template is Templatization.ClientEvent;

                CreateContainerAndUpdateNameResult(calculateNameResult, tagContainerName, project, facet, isDataFacet, isServerFacet, isClientFacet);
            }
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        private static void CreateContainerAndUpdateNameResult(CalculateContainerNameResult calculateNameResult, string tagContainerName, VjcProject project,
                                                               InstanceFacet facet, bool isDataFacet, bool isServerFacet, bool isClientFacet)
        {
            if (isServerFacet)
            {
                CreateContainerInformation(calculateNameResult, facet, "ServerEvents", project);
            }

            if (isClientFacet)
            {
                CreateContainerInformation(calculateNameResult, facet, "ClientEvents", project);
            }

            if (!isDataFacet)
            {
                return;
            }

            // At most one tag container exists per result, so later data facets join the first one
            // created.
            ContainerInformation newContainer = calculateNameResult.ContainerList.FirstOrDefault(i => i.Identifier == tagContainerName);

            if (newContainer != null)
            {
                newContainer.Facets.Add(facet);
            }
            else
            {
                newContainer = new ContainerInformation
                {
                    Identifier = tagContainerName,
                    ContainerState = ContainerState.New,
                    Facets = new List<InstanceFacet>(),
                    Instances = new List<ApplicationInstance>(),
                    PathList = new List<string>()
                };

                // The new tag container offers every cluster as a path, but SelectedPathType has
                // not been set yet when it is validated below.
                newContainer.PathList.AddRange(project.Clusters.Select(x=>x.Identifier).ToList());

                newContainer.Facets.Add(facet);

                // The validity result is copied onto the container rather than rejecting it, so
                // invalid names still appear in the result.
                var validatedIdentifierInformation = Cluster.IsValidContainerInfo(project, newContainer.Identifier, newContainer.SelectedPathType);

                newContainer.IsIdentifierValid = validatedIdentifierInformation.IsValid;
                newContainer.IdentifierValidityErrorMessage = validatedIdentifierInformation.ErrorMessage;
                calculateNameResult.ContainerList.Add(newContainer);
            }
        }

        /// <summary>
        /// The facet counts as present only if the first assigned instance whose InstanceKey equals
        /// the facet's instance key lists the facet key. Example: for instance key K and facet key
        /// F, if the first entry for K lacks F, the method returns false even when a later entry
        /// for K has F.
        /// </summary>
        private bool IsFacetPresent(VjcProject project, InstanceFacet facet)
        {
            var assignedInstancehavingSameInstanceKey = project.InstanceHolder.AssignedInstances.FirstOrDefault(p => p.InstanceKey == facet.Instance.Key);

            return assignedInstancehavingSameInstanceKey != null && assignedInstancehavingSameInstanceKey.FacetKeys.Contains(facet.Key);
        }

        private void CreateContainersForInstances(CalculateContainerNameResult calculateNameResult, string tagContainerName, VjcProject project)
        {
            // An instance qualifies if at least one of its facets is enabled, not yet present in
            // the project, and of type Data, ServerEvent or ClientEvent.
            var instances = Instances.Where(i => i.Facets.Any(f => !IsFacetPresent(project, f) && (f.Template is Templatization.Data || f.Template is Templatization.ServerEvent || f.Template is Templatization.ClientEvent) && f.IsEnabled));

            foreach (var instance in instances)
            {
                // Qualifying instances whose IsDataValid or IsValid is false add nothing to any
                // container.
                bool isDataInstance = instance.IsDataValid && instance.IsValid;
                
                if (isDataInstance)
                {
                    // All three lists are taken from all of the instance's facets; the present
                    // check from the filter above is not applied here, and only the data list
                    // checks IsEnabled.
                    var dataFacets = instance.Facets.Where(instanceFacet => instanceFacet.Template is Templatization.Data && instanceFacet.Instance.IsValid && instanceFacet.IsEnabled).ToList();
                    var serverFacets = instance.Facets.Where(instanceFacet => instanceFacet.Template is Templatization.ServerEvent).ToList();
                    var clientFacets = instance.Facets.Where(instanceFacet => instanceFacet.Template is Templatization.ClientEvent).ToList();
                    CreateContainerAndUpdateNameResult(calculateNameResult, tagContainerName, project, instance, dataFacets, serverFacets, clientFacets);
                }
            }
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        private static void CreateContainerAndUpdateNameResult(CalculateContainerNameResult calculateNameResult, string tagContainerName, VjcProject project,
                                                               ApplicationInstance instance, List<InstanceFacet> dataFacets, List<InstanceFacet> serverFacets, List<InstanceFacet> clientFacets)
        {
            if (serverFacets.Any())
            {
                CreateContainerInformation(calculateNameResult, instance, "ServerEvents", serverFacets, project);
            }

            if (clientFacets.Any())
            {
                CreateContainerInformation(calculateNameResult, instance, "ClientEvents", clientFacets, project);
            }

            if (!dataFacets.Any())
            {
                return;
            }

            ContainerInformation existingContainer = calculateNameResult.ContainerList.FirstOrDefault(i => i.Identifier == tagContainerName);

            if (existingContainer != null)
            {
                // When the tag container already exists, the instance and its data facets are
                // appended without a duplicate check.
                existingContainer.Instances.Add(instance);
                existingContainer.Facets.AddRange(dataFacets);
            }
            else
            {
                var newContainer = new ContainerInformation
                {
                    Identifier = tagContainerName,
                    ContainerState = ContainerState.New,
                    Facets = new List<InstanceFacet>(),
                    Instances = new List<ApplicationInstance>(),
                    PathList = new List<string>()
                };
                
                if(!newContainer.Instances.Contains(instance))
                    newContainer.Instances.Add(instance);

                newContainer.PathList.AddRange(project.Clusters.Select(x=>x.Identifier).ToList());

                newContainer.Facets.AddRange(dataFacets.ToList());

                var validatedIdentifierInformation = Cluster.IsValidContainerInfo(project, newContainer.Identifier, newContainer.SelectedPathType);

                newContainer.IsIdentifierValid = validatedIdentifierInformation.IsValid;
                newContainer.IdentifierValidityErrorMessage = validatedIdentifierInformation.ErrorMessage;
                calculateNameResult.ContainerList.Add(newContainer);
            }
        }

        
        /// <summary>
        /// Event containers built from instances are marked Present and get a path list holding
        /// only the first cluster identifier, which also becomes SelectedPathType.
        /// </summary>
        private static void CreateContainerInformation(CalculateContainerNameResult calculateNameResult, ApplicationInstance instance, string identifier, List<InstanceFacet> facets, VjcProject project)
        {
            var container = calculateNameResult.ContainerList.FirstOrDefault(i => i.Identifier == identifier);

            if (container != null)
            {
                container.Instances.Add(instance);
                container.Facets.AddRange(facets);
            }
            else
            {
                container = new ContainerInformation
                {
                    Identifier = identifier,
                    ContainerState = ContainerState.Present,
                    Facets = new List<InstanceFacet>(),
                    Instances = new List<ApplicationInstance>(),
                    PathList = new List<string>(),
                    HidePathList = true

                };

                if(!container.Instances.Contains(instance))
                    container.Instances.Add(instance);

                container.PathList.Add(project.Clusters.Select(x=>x.Identifier).FirstOrDefault());

                // This expects the project to have at least one cluster, because the first path
                // entry is dereferenced here.
                container.SelectedPathType = container.PathList[0].ToString();

                container.Facets.AddRange(facets.ToList());

                var validatedIdentifierInformation = Cluster.IsValidContainerInfo(project, identifier, container.SelectedPathType);

                container.IsIdentifierValid = validatedIdentifierInformation.IsValid;
                container.IdentifierValidityErrorMessage = validatedIdentifierInformation.ErrorMessage;
                calculateNameResult.ContainerList.Add(container);
            }
        }

        /// <summary>
        /// Event containers built from single facets get no ContainerState, no PathList and no
        /// SelectedPathType. If the instance pass later finds the same identifier, it adds to this
        /// container rather than building one with those fields.
        /// </summary>
        private static void CreateContainerInformation(CalculateContainerNameResult calculateNameResult, InstanceFacet facet, string identifier, VjcProject project)
        {
            var container = calculateNameResult.ContainerList.FirstOrDefault(i => i.Identifier == identifier);

            if (container != null)
            {
                // An existing container only gains the facet; its instances are left unchanged.
                container.Facets.Add(facet);
            }
            else
            {
                container = new ContainerInformation
                {
                    Identifier = identifier,
                    Facets = new List<InstanceFacet>(),
                    Instances = new List<ApplicationInstance>(),
                    HidePathList = true
                };

                container.Facets.Add(facet);

                var validatedIdentifierInformation = Cluster.IsValidContainerInfo(project, identifier, container.SelectedPathType);

                container.IsIdentifierValid = validatedIdentifierInformation.IsValid;
                container.IdentifierValidityErrorMessage = validatedIdentifierInformation.ErrorMessage;
                calculateNameResult.ContainerList.Add(container);
            }
        }
    }
}
