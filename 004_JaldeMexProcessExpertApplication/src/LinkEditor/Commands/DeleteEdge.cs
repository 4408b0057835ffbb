/*
 * Removes links in the link editor whether they are picked as edges, connectors or connector
 * groups, by menu or by the Delete key. CanExecute resolves the target to its EdgeViewModel,
 * refuses edges that belong to the simplified view, and otherwise requires the hosting frame to be
 * in edit mode; visibility mirrors this. Initialize collects link keys according to the target
 * kind into RemoveLinkArgs. It wraps them in a RemoveLinkedInstance command aimed at the frame's
 * model and stores it in InnerCommand. Execute dispatches that prepared command through the
 * frame's DomainObjectService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using yWorks.Controls;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    [CommandBinding(typeof(LinksEditorGraphConnectorGroupViewModel), CommandTriggers.Button, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 2, DisplayOrder = 2, SharedBehaviorGroup = "Delete")]
    [CommandBinding(typeof(LinksEditorGraphConnectorViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 2, DisplayOrder = 2,SharedBehaviorGroup = "Delete")]

	[CommandBinding(typeof(LinksEditorGraphConnectorViewModel), CommandTriggers.Keyboard, CommandInvokingEnvironments.LinkEditor, null)]
    [CommandBinding(typeof(EdgeViewModel), CommandTriggers.Button, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 2, DisplayOrder = 2,SharedBehaviorGroup = "Delete")]
    [KeyInputGestureBinding(ModifierKeys.None, KeyData.Delete)]
    public class DeleteEdge : StaticMultitargetCommand, IWellKnownCommandHolder
    {
        public UserCommand InnerCommand { get; set; }

        public override bool CanExecute()
        {
            EdgeViewModel edgeViewModelCanExecute = null;
            // Each target kind reaches its link's EdgeViewModel differently. Any target that is
            // neither a group nor a connector is cast directly to EdgeViewModel.
            if (Target is LinksEditorGraphConnectorGroupViewModel)
            {
                edgeViewModelCanExecute = ((LinksEditorGraphConnectorGroupViewModel)Target).BindingViewModel;
            }
            else if (Target is LinksEditorGraphConnectorViewModel)
            {
                edgeViewModelCanExecute = ((LinksEditorGraphConnectorViewModel)Target).BindingViewModel;
            }
            else
                edgeViewModelCanExecute = (EdgeViewModel) Target;
            // If the edge is not hosted in a FrameViewModel, the final check returns false and the
            // command is disabled.
            FrameViewModel frameViewModel = edgeViewModelCanExecute.Frame.Content as FrameViewModel;
            if (frameViewModel != null)
            {
                // Only selected graph edges are searched, matched by their Tag against this view
                // model. An unselected edge therefore skips the simplified-view check.
                var edge = frameViewModel.GraphBinder.BaseGraph.Selection.SelectedEdges.FirstOrDefault(item => item.Tag.Equals(edgeViewModelCanExecute));
                if (edge != null)
                {
                    // Maps the graph edge to its content-manager record; edges created for the
                    // simplified view cannot be deleted.
                    var edgeBase = frameViewModel.GraphBinder.BaseGraph.ContentManager.Edges.Find(edgeBase => edgeBase.Edge == edge);
                    if (edgeBase != null && edgeBase.ForSimplifiedView)
                    {
                        return false;
                    }
                }
            }
            // Apart from the simplified-view case, deletion is allowed only while the frame is in
            // edit mode.
            return frameViewModel != null && frameViewModel.EditMode;
        }

        public override void ValidateVisibility()
        {

                // Because visibility follows CanExecute, the delete entry disappears instead of
                // greying out outside edit mode.
                IsVisible = CanExecute();
        }

        public override Result Execute()
        {
            // Sends the RemoveLinkedInstance command prepared in Initialize and returns its result
            // unchanged.
            var client = (((IViewModel)Target).Frame.DomainObjectService.ExecuteCommand(InnerCommand));

            return client.Result;
        }

        public override void Initialize()
        {
            DisplayName = TextResources.Delete;
            IconResourceKey = "IxDelete";
            var viewModel = (ViewModelBase)Target;
            var removeParameter = new RemoveLinkArgs() { LinkKeys = new List<long>() };
            // For groups, all bindings of every selected group are gathered and duplicate keys are
            // dropped. For example, keys 7, 7 and 9 become 7 and 9.
            if (Target is LinksEditorGraphConnectorGroupViewModel)
            {
                var groupViewModels = AllTargets.OfType<LinksEditorGraphConnectorGroupViewModel>();
                var connectorItems = new List<LinksEditorGraphConnectorViewModel>();
                foreach (var groupViewModel in groupViewModels)
                {
                    connectorItems.AddRange(groupViewModel.ConnectorGroupBindings);
                }
                removeParameter.LinkKeys.AddRange((connectorItems.Select(item => item.BindingViewModel.LinkModel.Key).ToList()).Distinct());
            }
            else if (Target is LinksEditorGraphConnectorViewModel)
            {
                // For a single connector, the keys come from the connectors selected in its parent
                // group, added as-is. With no selection, no keys are added.
                var connectorGroupViewModel = ((LinksEditorGraphConnectorViewModel)Target).Parent;
                if ((connectorGroupViewModel.SelectedConnectorItems).Any())
                {
                    foreach (var connectorViewModel in (connectorGroupViewModel.SelectedConnectorItems).OfType<LinksEditorGraphConnectorViewModel>())
                    {
                        removeParameter.LinkKeys.Add(connectorViewModel.BindingViewModel.LinkModel.Key);
                    }
                }
            }
            else
            {
                var edgeViewModel = Target as EdgeViewModel;
                if (edgeViewModel != null)
                {
                    // If either end of the edge has a real port (the source's right port or the
                    // destination's left port), the parent view model is updated with the linked
                    // instance before removal.
                    if (!(edgeViewModel.SourceInterface.RightPort.IsNullInterface) || !(edgeViewModel.DestinationInterface.LeftPort.IsNullInterface))
                    {
                        // The linked instance defaults to the destination's instance. When the
                        // source port identifier is "Ref", the source's instance is used instead.
                        Instance linkedInstance = edgeViewModel.DestinationInterface.InterfaceModel.Instance;                        
                        if (edgeViewModel.SourceInterface.InterfaceModel.Port.Identifier == "Ref")
                        {
                            linkedInstance = edgeViewModel.SourceInterface.InterfaceModel.Instance;
                        }
                        edgeViewModel.UpdateParentViewModel(new List<Instance> { linkedInstance });
                    }
                }
                // Keys are taken from every EdgeViewModel among the targets, while the parent
                // update above applies only to the primary Target.
                var edgeViewModels = AllTargets.OfType<EdgeViewModel>();
                removeParameter.LinkKeys.AddRange(edgeViewModels.Select(edge => edge.LinkModel.Key).ToList());
            }
            // Execute depends on this command being assigned here, so Initialize must run before
            // Execute.
            RemoveLinkedInstance removeService = new RemoveLinkedInstance();
            removeService.Target = ((FrameViewModel)viewModel.Frame.Content).TargetModel;
            removeService.Arguments = removeParameter;
            InnerCommand = removeService;
        }
    }
}
