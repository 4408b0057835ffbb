/*
 * Lets the user jump from a link-editor connector group or single connector to the interface at
 * the other end of its link, from the right-click menu or Ctrl+F2. CanExecute enables it only when
 * one target resolves to exactly one binding. Execute reads the group's or connector's
 * EdgeViewModel and picks the destination interface when the port direction is Left, otherwise the
 * source interface. It then scrolls that interface into view. ValidateVisibility always shows the
 * entry and greys it out when CanExecute fails.
 */
using System.Linq;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    [CommandBinding(typeof(LinksEditorGraphConnectorGroupViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 1, DisplayOrder = 2)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.F2)]
    [CommandBinding(typeof(LinksEditorGraphConnectorViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 1, DisplayOrder = 2)]
    [CommandBinding(typeof(LinksEditorGraphConnectorGroupViewModel), CommandTriggers.Keyboard, CommandInvokingEnvironments.LinkEditor, null)]
    [CommandBinding(typeof(LinksEditorGraphConnectorViewModel), CommandTriggers.Keyboard, CommandInvokingEnvironments.LinkEditor, null)]

    public class ConnectorGoToNode : StaticMultitargetCommand,IWellKnownCommandHolder
    {
        public UserCommand InnerCommand { get; set; }
        public override void Initialize()
        {
            DisplayName = TextResources.GoTo;
        }
        
        public override void ValidateVisibility()
        {
            IsVisible = true;
            // The entry stays visible in the menu, and enablement follows the same single-binding
            // rule that CanExecute applies.
            IsEnabled = CanExecute();
        }
        public override bool CanExecute()
        {
            bool canExecute = true;
            var ownerFrame = AllTargets.OfType<LinksEditorGraphConnectorGroupViewModel>();
            // Disabled for multi-selection or a group holding several bindings: two targets, two
            // groups, or one group with 3 bindings all give false. A single connector target
            // passes here whatever its group holds.
            if (AllTargets.Count > 1 || ownerFrame.Count() > 1 ||(ownerFrame.Count() == 1 && ownerFrame.First().ConnectorGroupBindings.Count > 1))
            {
                canExecute = false;
            }
            return canExecute;
        }
        public override Result Execute()
        {
            LinksEditorGraphConnectorGroupViewModel ownerFrame = Target as LinksEditorGraphConnectorGroupViewModel;
            // A group can only navigate when it has exactly one binding, because that binding's
            // edge is the one to follow.
            if (ownerFrame != null && ownerFrame.ConnectorGroupBindings.Count == 1)
            {
                EdgeViewModel edgeViewModel = ownerFrame.BindingViewModel;
                ownerFrame.IsSelected = false;
                // Left-side ports jump to the link's destination interface, and all others jump to
                // its source. The connector branch below uses the same rule.
                var interfaceViewModel = ownerFrame.PortDirection == PortDirection.Left
                    ? edgeViewModel.DestinationInterface
                    : edgeViewModel.SourceInterface;
                interfaceViewModel.BringIntoView();
            }
            else
            {
                // For a single connector, Execute acts only when exactly one connector is selected
                // in its parent group. Otherwise nothing moves, but success is still returned.
                LinksEditorGraphConnectorViewModel childTarget = Target as LinksEditorGraphConnectorViewModel;
                if (childTarget != null)
                {
                    LinksEditorGraphConnectorGroupViewModel leftGroup = childTarget.Parent;
                    if (leftGroup.SelectedConnectorItems.Count == 1)
                    {
                        EdgeViewModel edgeViewModel = childTarget.BindingViewModel;
                        var interfaceViewModel =
                            childTarget.Parent.PortDirection == PortDirection.Left
                                ? edgeViewModel.DestinationInterface
                                : edgeViewModel.SourceInterface;
                        // The parent group is collapsed before the view scrolls to the far
                        // interface.
                        leftGroup.IsExpanded = false;
                        interfaceViewModel.BringIntoView();
                    }
                }
            }
            // Reports success whether or not either branch navigated.
            return new Result { IsSuccess = true };
        }
    }
}
