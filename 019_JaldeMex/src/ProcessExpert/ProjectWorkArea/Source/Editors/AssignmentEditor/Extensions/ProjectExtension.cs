/*
 * Offers project-side hooks to open the project explorer at a container facet, to trigger
 * auto-generation for containers affected by instance changes, and to find open instance editor
 * frames. Navigation runs in two asynchronous stages: a permission query, then a one-shot handler
 * that runs after the explorer frame has loaded its data and walks project, container and facet by
 * key. The two instance handlers post their work to the UI dispatcher at context-idle priority,
 * ask the domain service for impacted container ids through GetImpactedContainers, and hand any
 * non-empty list to Helper.HandleContainersForAutoGenerate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Queries;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Queries;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.Extensions;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.Systems.Queries;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.Extensions
{
    [MetadataInformation(Type = typeof(MetadataAttribute), Extendability = Extendability.Open)]
    public class ProjectExtension : IProjectManagerExtension, IClientExtension
    {


        /// <summary>
        /// Gets or sets the Metadata.
        /// </summary>
        /// <value>
        /// A value of type <see cref="IMetaExtension" /> containing the IProjectManagerExtension metadata.
        /// </value>
        public IMetaExtension Metadata { get; set; }

        public void NavigateToContainer(long containerKey, long projectKey, long facetKey, IViewFrame viewFrame, IWorkspace workspace)
        {
            // The system is looked up in the frame content's cache by the frame's system
            // namespace; when none is found the method returns without opening anything.
            PeSystem system = viewFrame.Content.GetCachedResult<PeSystem>(viewFrame.System, new GetSystemFromNamespace {Target = viewFrame.System });
            if (system != null)
            {
                // The explorer opens only if CanOpenProjectExplorer returns a successful result of
                // the expected type; any other result ends the call with no effect and no error to
                // the caller.
                viewFrame.DomainObjectService.ExecuteQuery(new CanOpenProjectExplorer()).ProceedWith(result => {
                    var proj = result as ResultObject<CanOpenProjectExplorerResult>;
                    if (proj != null && proj.Result.IsSuccess)
                    {
                        // this opens the ProjectExplorer 
                        #region block1
                        var frame = OpenFrameHelper.OpenProjectExplorer(system, workspace.Owner.Owner);
                        if (frame != null)
                        {
                            // The handler is set to null first so the lambda can refer to itself
                            // and unsubscribe after its first run.
                            EventHandler LoadDataFinishedHandler = null;
                            LoadDataFinishedHandler = (object sender, EventArgs eventargs) =>
                            {
                                if (((ProjectExplorerViewModel)frame.Content)?.DomainRoot is ProjectRootViewModel model)
                                {
                                    // Only children whose model is a ControlProject are searched;
                                    // the project is then matched by projectKey, and when none
                                    // matches the null-conditional call skips the container
                                    // lookup.
                                    var projects = model.Children.OfType<ProjectViewModel>().Where(p => p.Model is ControlProject);
                                    if (projects.Any())
                                    {
                                        var selectedProject = projects.FirstOrDefault(p => (p.Model as ControlProject).Key == projectKey);
                                        var container =
                                          selectedProject?.GetContainer(containerKey);
                                        if (container != null)
                                        {
                                            // FirstOrDefault returns null when the container has
                                            // no facet with facetKey, and no navigation then
                                            // occurs.
                                            var InstanceFacet = container.ProjectFacets.FirstOrDefault(item => item.Key == facetKey);
                                            // Example: project identifier P1 and container
                                            // identifier C2 give the control path P1.C2.
                                            string controlpath = selectedProject.Identifier + "." + container.Identifier;
                                            if (InstanceFacet != null)
                                            {
                                                ((ProjectExplorerViewModel)frame.Content).NavigateToProject(
                                                    selectedProject.Model as ControlProject, InstanceFacet.InstanceFacet,
                                                    controlpath, InstanceFacet);
                                            }
                                        }
                                    }

                                }
                                // Unsubscribing happens on every run, even when no project,
                                // container or facet matched, so a later data load does not
                                // navigate again.
                                frame.Content.LoadDataFinished -= LoadDataFinishedHandler;
                            };

                            // Subscribing before LoadData ensures the handler is already attached
                            // when loading finishes.
                            frame.Content.LoadDataFinished += LoadDataFinishedHandler;
                            frame.LoadData();
                        }
                        #endregion
                    }
                });
            }
        }

        public void HandleInstanceChanges(List<long> closedInstances, List<long> openInstances, IViewFrame viewFrame, List<long> linkedInstances = null, bool hasInvalidInstances = false)
        {
            // ContextIdle priority lets the dispatcher finish higher-priority pending work before
            // the query is built and run.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                // Closed instances are sent as ModifiedInstances. Linked ids are de-duplicated, so
                // [5, 5, 7] becomes [5, 7], and a null list stays null.
                var query = new GetImpactedContainers() { ModifiedInstances = closedInstances, OpenInstances = openInstances };
                query.LinkedInstances = linkedInstances?.Distinct().ToList();
                var result = viewFrame.DomainObjectService.ExecuteQuery(query).Result;
                // A null result, a result that is not a ResultObject<List<long>>, a null list or
                // an empty list all end the work without calling the auto-generate helper.
                if (result != null)
                {
                    // result contains the Impacted Containers' id
                    var resultObject = result as ResultObject<List<long>>;
                    if (resultObject != null)
                    {
                        var contIds = resultObject.Result;
                        if (contIds != null && contIds.Any())
                        {
                            // The hasInvalidInstances flag is passed through unchanged to the
                            // helper.
                            Helper.HandleContainersForAutoGenerate(contIds, viewFrame, hasInvalidInstances);
                        }
                    }
                }
            }));
        }

        public void HandleInstanceDeletionOrUpdate(IViewFrame viewFrame, List<long> deletedInstances, List<long> linkedInstances = null, List<long> modifiedInstances = null)
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                var query = new GetImpactedContainers();
                // Each list is copied into the query only when supplied, so omitted arguments
                // leave the query's own defaults in place.
                if (deletedInstances != null)
                {
                    query.DeletedInstances = deletedInstances;
                }
                if (modifiedInstances != null)
                {
                    query.ModifiedInstances = modifiedInstances;
                }
                if (linkedInstances != null)
                {
                    query.LinkedInstances = linkedInstances.Distinct().ToList();
                }
                var result = viewFrame.DomainObjectService.ExecuteQuery(query).Result;
                if (result != null)
                {
                    // result contains the Impacted Containers' id
                    var resultObject = result as ResultObject<List<long>>;
                    if (resultObject != null)
                    {
                        var contIds = resultObject.Result;
                        if (contIds != null && contIds.Any())
                        {
                            // Unlike HandleInstanceChanges, this path always passes false for the
                            // invalid-instance flag.
                            Helper.HandleContainersForAutoGenerate(contIds, viewFrame, false);
                        }
                    }
                }
            }));
        }

        public IEnumerable<IViewFrame> GetOpenEditorFramesFromProject(IEnumerable<IViewFrame> allOpenFrames)
        {
            var explorerFrame = allOpenFrames.FirstOrDefault(f => f.Content is ProjectExplorerViewModel);
            if (explorerFrame == null)
            {
                // Callers get null rather than an empty sequence when no project explorer frame is
                // open, so they must check for it.
                return null;
            }
            // The sequence is lazy: when enumerated, frames from every inner workspace of the
            // first explorer frame are flattened and filtered to those whose content root is an
            // Instance.
            return explorerFrame.InnerWorkspaces.SelectMany(ws => ws.AllFrames).Where(f => f.Content.FrameContentRoot is Instance);
        }

    }
}
