/*
 * First half of a two-step binding gesture: handling it stores the target view model in
 * Context.BindingDestinationCached. GraphBindingSetOrigin later reads that value as the
 * destination when it creates the binding.
 */
using System.ComponentModel;

using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.Contracts.Managed;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Core;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Properties;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Templatization.Contract;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(IGraphBindingDestinationProvider), CommandTriggers.Etri_ContextMenu, CommandInvokingEnvironments.Etenv_Tool, 
        DisplayCategory = 80, DisplayOrder = 20)]
    public class GraphBindingGetDestination : EditorMultiCommand
    {
        public override void Initialize()
        {
            IsEditCommand = true;
            DisplayName = Strings.CreateBindingToHere;
        }
        protected override void Handle()
        {
            Context.BindingDestinationCached = (ViewModelBase)Target;
        }
        protected override bool IsVisibleCommand()
        {
            // Visibility asks IsAllowedBindingTo with a null source and the target as destination.
            // Because && short-circuits, base.IsVisibleCommand is consulted only once the editor
            // and binding checks pass.
            return !(Context.Editor is InterfaceEditorViewModel) && Context.AggregateViewModel.IsAllowedBindingTo(new GraphBindingCreationArgs(null, (GraphObject)Target)) && base.IsVisibleCommand();
        }
        protected override bool CanExecuteEditorCommand()
        {
            // Enabling is decided separately by CanCreateBindingTo with the same arguments, so the
            // entry can be visible yet disabled.
            return Context.AggregateViewModel.CanCreateBindingTo(new GraphBindingCreationArgs(null, (GraphObject)Target));
        }
    }
}
