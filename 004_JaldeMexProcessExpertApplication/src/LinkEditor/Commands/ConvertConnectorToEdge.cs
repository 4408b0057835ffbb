/*
 * Switches link-editor connectors back to graphical links. Initialize collects the link keys of
 * the chosen connectors and wraps them in an UpdateBindingCommand with BindingType.GraphicalLink,
 * aimed at the model of the hosting frame. It stores that command in InnerCommand. Execute passes
 * the prepared command to the frame's DomainObjectService and returns its result, so Initialize
 * must have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.ClientEssentials;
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
using BindingType = JaldeMex.ProcessExpert.Templatization.BindingType;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    [CommandBinding(typeof(LinksEditorGraphConnectorGroupViewModel), CommandTriggers.Button, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 1, DisplayOrder = 1, SharedBehaviorGroup = "Convert to Line")]
    [CommandBinding(typeof(LinksEditorGraphConnectorViewModel), CommandTriggers.Button, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 1, DisplayOrder = 1, SharedBehaviorGroup = "Convert to Line")]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.F3)]
    public class ConvertConnectorToEdge : StaticMultitargetCommand, IWellKnownCommandHolder
    {
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Always enabled, even when Initialize collected no keys.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // Dispatches the UpdateBindingCommand prepared in Initialize and returns the domain
            // service's result unchanged.
            var client = (((IViewModel)Target).Frame.DomainObjectService.ExecuteCommand(InnerCommand));
            return client.Result;
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ConvertToGraphicalLink;
            var viewModel = (ViewModelBase)Target;
            var updateBindingCommand = new UpdateBindingCommand();

            var updateBindingCommandArgs = new UpdateBindingCommandArgs {InterfaceLinkKeys = new List<long>()};
            var connectorItems = new List<LinksEditorGraphConnectorViewModel>();
            // For group targets, every binding of every selected group is included, not just
            // selected connectors. For example, groups with 2 and 3 bindings yield 5 keys.
            if (Target is LinksEditorGraphConnectorGroupViewModel)
            {
                foreach (var groupViewModel in AllTargets.OfType<LinksEditorGraphConnectorGroupViewModel>())
                {
                    connectorItems.AddRange(groupViewModel.ConnectorGroupBindings);
                }
            }
            else if (Target is LinksEditorGraphConnectorViewModel)
            {
                // For a connector target, the keys come from the connectors selected in its parent
                // group rather than from AllTargets. If none are selected, the key list stays
                // empty.
                var connectorGroupViewModel = ((LinksEditorGraphConnectorViewModel)Target).Parent;
                if ((connectorGroupViewModel.SelectedConnectorItems).Any())
                {
                    foreach (var connectorViewModel in (connectorGroupViewModel.SelectedConnectorItems).OfType<LinksEditorGraphConnectorViewModel>())
                    {
                        connectorItems.Add(connectorViewModel);
                    }
                }
            }
            // Each connector contributes the key of the link model behind its EdgeViewModel.
            updateBindingCommandArgs.InterfaceLinkKeys.AddRange(connectorItems.Select(item => item.BindingViewModel.LinkModel.Key).ToList());
            updateBindingCommandArgs.BindingType = BindingType.GraphicalLink;

            // The update is applied to the model owned by the frame that hosts the clicked view
            // model.
            updateBindingCommand.Target = ((FrameViewModel)viewModel?.Frame.Content).TargetModel;
            updateBindingCommand.Arguments = updateBindingCommandArgs;
            InnerCommand = updateBindingCommand;
        }
    }
}
