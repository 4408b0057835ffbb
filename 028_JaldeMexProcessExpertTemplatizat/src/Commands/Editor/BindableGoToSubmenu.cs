/*
 * Builds the "go to" submenu for the selected graph object: each binding that
 * Helper.GetGoToBindings finds becomes a BindableGoTo aimed at the entity on the other end of that
 * binding. The submenu is hidden in a simplified view, for GraphExposedIncludeViewModel targets
 * and in an interface editor. It is enabled only when at least one inner command was added.
 */
using System;
using System.Linq;
using System.ComponentModel;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Properties;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public class BindableGoToSubmenu : GroupCommandEditorCommand
    {
        public override void Initialize()
        {
            base.Initialize();
            DisplayName = TextResources.GoTo;
        }
        public override void PopulateGroup()
        {
            // Entries are ordered with IsSource false first, then by display name. For example,
            // opposite entities labelled C (destination), A (source) and B (destination) come out
            // as B, C, A.
            var listBindings = Helper.GetGoToBindings((GraphObject)Target).Select(binding => new { binding = binding, target = Helper.GetOppositeEntity(Target, binding) })
                .Select(a => new BindableGoTo(a.target, a.target.Equals(a.binding.SourceViewModel)) { DisplayName = Helper.GetFullIdentifier(((IViewModel)a.target).Model, a.target as IIdentifiable) })
                .ToList()
                .OrderBy(e => e.IsSource)
                .ThenBy(e => e.DisplayName);
            foreach (var command in listBindings)
            {
                InnerCommands.Add(command);
            }
        }
        protected override bool IsVisibleEditorCommand()
        {
            bool visible = false;
            if (((YDefaultGraphBinder)Context.Graph.Binder).BaseGraph.ContentManager.IsViewSimplified)
            {
                visible = false;
            }
            else
            {
                visible = !(Target is GraphExposedIncludeViewModel) && !(Context.Editor is InterfaceEditorViewModel);
            }
            return visible;
        }
        protected override bool CanExecuteEditorCommand()
        {
            // With no bindings the group is empty, so the submenu stays disabled.
            return InnerCommands.Any();
        }
    }
}
