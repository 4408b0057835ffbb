/*
 * Turns selected graphical links (edges) in the link editor into connectors, the reverse of the
 * connector-to-line conversion. Initialize gathers each selected edge's link key into an
 * UpdateBindingCommand with BindingType.Connector. That command targets the hosting frame's model
 * and is kept in InnerCommand. Execute sends it through the frame's DomainObjectService and
 * returns the result, so it relies on Initialize having run.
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
    [CommandBinding(typeof(EdgeViewModel), CommandTriggers.Button, CommandInvokingEnvironments.LinkEditor, "LinkEditor", false, DisplayCategory = 1, DisplayOrder = 1, SharedBehaviorGroup = "Convert to connector")]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.F3)]
    public class ConvertEdgeToConnector : StaticMultitargetCommand, IWellKnownCommandHolder
    {
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Always enabled; the conversion has no precondition here.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        public override Result Execute()
        {
            // Runs the command built in Initialize and returns its result unchanged.
            var client = (((IViewModel)Target).Frame.DomainObjectService.ExecuteCommand(InnerCommand));
            return client.Result;
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ConvertToConnector;
            // Only EdgeViewModel targets are used, and other target types are ignored. The query
            // runs when the keys are gathered below.
            var edgeViewModels = AllTargets.OfType<EdgeViewModel>();
            var viewModel = (ViewModelBase)Target;

            var updateBindingCommand = new UpdateBindingCommand();

            var updateBindingCommandArgs = new UpdateBindingCommandArgs()
            {
                InterfaceLinkKeys = new List<long>()
            };
            // One key per selected edge: three edges give three link keys.
            updateBindingCommandArgs.InterfaceLinkKeys.AddRange(edgeViewModels.Select(edgeViewModel => edgeViewModel.LinkModel.Key).ToList());
            updateBindingCommandArgs.BindingType = BindingType.Connector;

            // The update is applied to the model of the frame that hosts the clicked edge.
            updateBindingCommand.Target = ((FrameViewModel)viewModel?.Frame.Content).TargetModel;
            updateBindingCommand.Arguments = updateBindingCommandArgs;
            InnerCommand = updateBindingCommand;
        }
    }
}
