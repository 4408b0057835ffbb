/*
 * Second half of the binding gesture: once GraphBindingGetDestination has cached a destination in
 * Context.BindingDestinationCached, this command creates a Btyp_ViewModel binding from the current
 * target to that destination. Until a destination is cached, it is neither visible nor executable.
 * Its label names the cached destination.
 */
using System.ComponentModel;

using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Templatization;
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
    [CommandBinding(typeof(IGraphBindingSourceProvider), CommandTriggers.Etri_ContextMenu, CommandInvokingEnvironments.Etenv_Tool, 
        DisplayCategory = 80, DisplayOrder = 21)]
    public class GraphBindingSetOrigin : EditorMultiCommand
    {
        public override void Initialize()
        {
            IsEditCommand = true;
            // Without a cached destination, DisplayName is left unchanged; the command is hidden
            // in that state anyway.
            if (Context.BindingDestinationCached != null)
            {
                // Read through dynamic, so the member is bound at runtime and the cached object
                // must expose an Identifier property. The value is used only when the destination
                // is not a GraphMemberViewModel.
                string identifier = ((dynamic)Context.BindingDestinationCached).Identifier;
                GraphMemberViewModel member = Context.BindingDestinationCached as GraphMemberViewModel;
                if (member != null)
                {
                    // Members are labelled with the full identifier of their model, which already
                    // ends with their own identifier.
                    var fullIdentifier = Helper.GetFullIdentifier(member.Model, (IIdentifiable)member.Model, Context);
                    DisplayName = string.Format(Strings.CreateBindingToDestination, fullIdentifier);
                }
                else
                {
                    DisplayName = string.Format(Strings.CreateBindingToDestination, identifier);
                }
            }
        }
        protected override void Handle()
        {
            Context.AggregateViewModel.CreateBinding((ViewModelBase)Target, Context.BindingDestinationCached, BindingType.Btyp_ViewModel);
        }
        protected override bool IsVisibleCommand()
        {
            // Unlike the destination command, this does not consult base.IsVisibleCommand. The
            // source check passes the target as origin with a null destination.
            return !(Context.Editor is InterfaceEditorViewModel) &&
                Context.BindingDestinationCached != null && 
                Context.AggregateViewModel.IsAllowedBindingFrom(
                    new GraphBindingCreationArgs((GraphObject)Target, null));
        }
        protected override bool CanExecuteEditorCommand()
        {
            // The null test comes first, so CanCreateBinding is called only when a destination has
            // been cached.
            return Context.BindingDestinationCached != null && 
                Context.AggregateViewModel.CanCreateBinding(
                    new GraphBindingCreationArgs((GraphObject)Target, 
                        (GraphObject)Context.BindingDestinationCached));
        }
    }
}
