/*
 * Defines the explorer commands for project tree items and facets: expand or collapse, expand all,
 * export, import, delete with a confirmation box, and reassign, unlink, unassign and relink.
 * Attributes bind each command to a view-model type, trigger, invoking environment and, for some,
 * a key gesture, and each command works on its Target (and AllTargets) once these are set. The
 * four facet commands build an inner project command from the models of all targets, add
 * select-all data through the shared generic base, and hand it to the target's IFacetState to run.
 * Those commands read InnerCommand in CanExecute, so Initialize must run before CanExecute or
 * Execute.
 */
using System;
using SE = JaldeMex.ProcessExpert;

// ReSharper disable once CheckNamespace
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using FoundationEssentials.Commands;
    using Utilities.Extensions;
    using DM = Data;
    using FU = FoundationEssentials;
    using PM = Project;
    using SE = JaldeMex.ProcessExpert;
    using UI = ClientEssentials.UIFramework;

    /// <summary>
    /// Expand-all for project tree items, bound to double-click and Ctrl+End; only enablement and
    /// visibility are decided here.
    /// </summary>
    [CommandBinding(typeof(ProjectTreeItemViewModel), CommandTriggers.DoubleClick, CommandInvokingEnvironments.ProjectExplorerEditor, "", DisplayOrder = 1, DisplayCategory = 1)]
    [KeyInputGestureBinding(KeyData.CtrlEnd)]
    public class ExpandAllProjectItemCommand : UI.Explorer.Commands.ExpandCollapseAllHierarchyItems
    {
        /// <summary>
        /// Enabled only for a target with children that is collapsed and does not set
        /// DisableExpandAll; a project item qualifies by type, a transient item only when
        /// CanExpandCollapseAll is set.
        /// </summary>
        public override bool CanExecute()
        {
            bool canExecute = false;
            // A null or non-tree target, or one with zero children, leaves the result false.
            if (Target is ProjectTreeItemViewModel target && target.Children.Count > 0)
            {
                switch (target)
                {
                    case ProjectItemViewModel _:
                        canExecute = !target.IsExpanded && !target.DisableExpandAll;
                        break;
                    // A transient item with CanExpandCollapseAll false falls through to the
                    // default case and is refused.
                    case TransientItemViewModel tVM when tVM.CanExpandCollapseAll:
                        canExecute = !target.IsExpanded && !target.DisableExpandAll;
                        break;
                    default:
                        canExecute = false;
                        break;
                }
            }

            return canExecute;
        }

        /// <summary>
        /// Visibility follows enablement, so the entry is hidden instead of shown disabled.
        /// </summary>
        public override void ValidateVisibility()
        {
            IsVisible = CanExecute();
        }
    }

    /// <summary>
    /// Toggles a single tree item, bound to the right arrow key and to double-click or key down.
    /// </summary>
    [KeyInputGestureBinding(KeyData.ArrowRight)]
    [CommandBinding(typeof(ProjectTreeItemViewModel), CommandTriggers.DoubleClick | CommandTriggers.KeyDown, CommandInvokingEnvironments.ProjectExplorerEditor, "", DisplayOrder = 0, DisplayCategory = 1)]
    public class ExpandCollapseProjectItem : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            var target = Target as ProjectTreeItemViewModel;
            // Counts children through the tree-list item interface; a childless or busy item
            // cannot toggle.
            return target != null && target.Children.Count<ClientEssentials.UIFramework.Explorer.ViewModels.ITreeListViewItemViewModel>() > 0 && !target.IsBusy;
        }

        public override FU.DataContracts.Result Execute()
        {
            var target = Target as ProjectTreeItemViewModel;
            if (target != null)
            {
                // Flips the current state, so an expanded item collapses and a collapsed one
                // expands.
                target.IsExpanded = !target.IsExpanded;
            }

            // Reports success even when Target is not a project tree item and nothing changed.
            return new FU.DataContracts.Result { IsSuccess = true };
        }

        public override void Initialize()
        {
            var target = Target as ProjectTreeItemViewModel;
            if (target != null)
            {
                // The label names the action the next Execute will take: an expanded item shows
                // Collapse, a collapsed one shows Expand.
                DisplayName = target.IsExpanded ? CommonResources.Resources.TextResources.LabelCollapse : CommonResources.Resources.TextResources.LabelExpand;
                AdditionalInfo = target.IsExpanded ? CommonResources.Resources.TextResources.LabelCollapse : CommonResources.Resources.TextResources.LabelExpand;
            }
        }

        public override void ValidateVisibility()
        {
            IsVisible = CanExecute();
        }
    }

    [CommandBinding(typeof(ProjectViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerEditor | CommandInvokingEnvironments.ProjectExplorerAssignmentEditor, "ProjectExplorer", true, DisplayOrder = 1, DisplayCategory = 3)]
    [CommandBinding(typeof(ProjectRootViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerEditor, "ProjectExplorer", false, DisplayOrder = 1, DisplayCategory = 3)]
    public class ExportProjects : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            // Always enabled, with no check on the target.
            return true;
        }

        /// <summary>
        /// Casts Target to IExportable and passes a GetProjectExportData request carrying the
        /// target's model; a target that is not exportable or not a ViewModelBase throws on the
        /// cast instead of returning failure.
        /// </summary>
        public override FU.DataContracts.Result Execute()
        {
            ((ProjectWorkArea.Interfaces.IExportable)Target).Export(new PM.Commands.GetProjectExportData { Target = ((UI.ViewModelBase)Target).Model });
            return new FU.DataContracts.Result { IsSuccess = true };
        }

        public override void Initialize()
        {
            DisplayName = CommonResources.Resources.TextResources.Export;
            IconResourceKey = "IxExport";
        }
    }

    /// <summary>
    /// Import is offered on the project root only.
    /// </summary>
    [CommandBinding(typeof(ProjectRootViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerEditor, "ProjectExplorer", false, DisplayOrder = 3, DisplayCategory = 3)]
    public class ImportProjects : StaticTargetCommand, FU::Commands.IWellKnownCommandHolder
    {
        public override void Initialize()
        {
            DisplayName = CommonResources.Resources.TextResources.Import;
            IconResourceKey = "IxImport";
        }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Reports success once the root's Import returns; the result does not reflect what Import
        /// did.
        /// </summary>
        public override FU.DataContracts.Result Execute()
        {
            ((ProjectRootViewModel) Target).Import();
            return new FU.DataContracts.Result { IsSuccess = true };
        }

        /// <summary>
        /// Member required by the well-known command holder interface; nothing here assigns it.
        /// </summary>
        public FU::Commands.UserCommand InnerCommand { get; set; }
    }

    /// <summary>
    /// Defines a virtualized selection command that works with ProjectFacetViewModel .
    /// </summary>
    /// <typeparam name="TInnerCommand">The actual command object to be executed.</typeparam>
    public abstract class VirtualizedProjectItemSelectionCommandWrapper<TInnerCommand> : ClientEssentials.Commands.VirtualizedItemSelectionCommandWrapper<TInnerCommand>
        where TInnerCommand:Core.Commands.VirtualizedItemSelectionCommand
    {
        /// <summary>
        /// Initializes the selection command to work with ProjectFacetViewModel.
        /// </summary>
        protected void InitializeProjectVirtualizedSelectionCommand(UI.ISelectableItemContainer container)
        {
            // Acts only in select-all mode; otherwise the inner command keeps just the AllTargets
            // it was built with.
            if (container.SelectAllMode)
            {
                // The double cast through object is needed because TInnerCommand is a type
                // parameter; it throws at run time if the inner command is not a
                // VirtualizedFacetSelectionCommand.
                var command = (PM.Commands.VirtualizedFacetSelectionCommand)(object)InnerCommand;
                // In select-all mode the selection is described by a flag plus exclusions and
                // filters rather than by listing every item, so unloaded items still count as
                // selected.
                command.AllItemsSelected = true;
                // Target must be a ProjectFacetViewModel; its project key and container flag tell
                // the inner command where the selection lives.
                command.ProjectKey = ((ProjectFacetViewModel)Target).ProjectKey;
                command.IsContainer = ((ProjectFacetViewModel)Target).IsContainer;

                var excludedItems = container.ExcludedItems();
                // A fresh list each call, so running this twice replaces the keys instead of
                // appending duplicates.
                command.ExcludedItemKeys = new List<long>();
                foreach (var vm in excludedItems)
                {
                    // Each excluded view model's Model must be an entity; for example, excluded
                    // items with keys 4, 9 and 12 give ExcludedItemKeys of 4, 9, 12.
                    command.ExcludedItemKeys.Add(((DM.Entity)((UI.IViewModel)vm).Model).Key);
                }

                var filteredItems = container.FilteredItems();
                command.FilteredItemKeys = new List<long>();
                foreach (var vm in filteredItems)
                {
                    // Filtered keys are gathered the same way, so the inner command also knows
                    // which items the container's filter left in view.
                    command.FilteredItemKeys.Add(((DM.Entity)((UI.IViewModel)vm).Model).Key);
                }
            }
        }
    }

    [CommandBinding(typeof(ProjectFacetViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerAssignmentEditor, "AssignmentEditor", DisplayCategory = 1, DisplayOrder = 2, SharedBehaviorGroup = "Reassign")]
    [CommandBinding(typeof(ProjectFacetViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerEditor, "ProjectExplorer", DisplayCategory = 1, DisplayOrder = 2, SharedBehaviorGroup = "Reassign")]
    public class Reassign : VirtualizedProjectItemSelectionCommandWrapper<PM.Commands.Reassign>
    {
        public override FU.DataContracts.Result Execute()
        {
            // The facet state performs the reassignment and its result is returned unchanged.
            return ((ProjectWorkArea.Interfaces.IFacetState)Target).Reassign(InnerCommand);
        }

        public override bool CanExecute()
        {
            // Enablement comes from the inner command, which is null until Initialize has run.
            return InnerCommand.IsEnabled;
        }

        public override void Initialize()
        {
            DisplayName = ProjectWorkArea.Resources.ProjectTextResources.Reassign;

            // Collects the model of every target, so every target must be a ProjectFacetViewModel
            // or the cast throws.
            var validTargets = AllTargets.Select(target => (object) ((ProjectFacetViewModel) target).Model).ToList();
            InnerCommand = new PM.Commands.Reassign
            {
                AllTargets = validTargets
            };
            // Select-all data is added after AllTargets is set, using the container of the primary
            // target.
            InitializeProjectVirtualizedSelectionCommand(((ProjectFacetViewModel) Target).Container);
        }
    }

    [CommandBinding(typeof(ProjectFacetViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerAssignmentEditor, "AssignmentEditor", DisplayCategory = 1, DisplayOrder = 3, SharedBehaviorGroup = "Unlink")]
    [CommandBinding(typeof(ProjectFacetViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerEditor, "ProjectExplorer", DisplayCategory = 1, DisplayOrder = 3, SharedBehaviorGroup = "Unlink")]
    public class Unlink : VirtualizedProjectItemSelectionCommandWrapper<PM.Commands.Unlink>
    {
        public override FU.DataContracts.Result Execute()
        {
            // Unlinking is done by the facet state with the prepared inner command.
            return ((ProjectWorkArea.Interfaces.IFacetState)Target).Unlink(InnerCommand);
        }

        public override bool CanExecute()
        {
            // Same dependency as Reassign: InnerCommand exists only after Initialize.
            return InnerCommand.IsEnabled;
        }

        public override void Initialize()
        {
            DisplayName = ProjectWorkArea.Resources.ProjectTextResources.Unlink;

            // Every target must be a ProjectFacetViewModel; its model becomes one entry of
            // AllTargets.
            var validTargets = AllTargets.Select(target => (object)((ProjectFacetViewModel)target).Model).ToList();
            InnerCommand = new PM.Commands.Unlink
            {
                AllTargets = validTargets
            };
            InitializeProjectVirtualizedSelectionCommand(((ProjectFacetViewModel)Target).Container);
        }
    }

    [CommandBinding(typeof(ProjectFacetViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerEditor, "ProjectExplorer", DisplayCategory = 1, DisplayOrder = 1, SharedBehaviorGroup = "Unassign")]
    [CommandBinding(typeof(ProjectFacetViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerAssignmentEditor, "AssignmentEditor", DisplayCategory = 1, DisplayOrder = 1, SharedBehaviorGroup = "Unassign")]
    public class Unassign : VirtualizedProjectItemSelectionCommandWrapper<PM.Commands.Unassign>
    {
        public override FU.DataContracts.Result Execute()
        {
            // Unassignment is carried out by the facet state and its result passed back.
            return ((ProjectWorkArea.Interfaces.IFacetState)Target).Unassign(InnerCommand);
        }

        public override bool CanExecute()
        {
            return InnerCommand.IsEnabled;
        }

        public override void Initialize()
        {
            DisplayName = ProjectWorkArea.Resources.ProjectTextResources.Unassign;

            // Builds the inner Unassign from all target models before the select-all data is
            // added.
            var validTargets = AllTargets.Select(target => (object)((ProjectFacetViewModel)target).Model).ToList();
            InnerCommand = new PM.Commands.Unassign
            {
                AllTargets = validTargets
            };
            InitializeProjectVirtualizedSelectionCommand(((ProjectFacetViewModel)Target).Container);
        }
    }

    [CommandBinding(typeof(ProjectItemViewModel), CommandTriggers.DoubleClick, CommandInvokingEnvironments.ProjectExplorerEditor, "ProjectExplorer", DisplayOrder = 1, DisplayCategory = 102)]
    [KeyInputGestureBinding(KeyData.Delete)]
    public class DeleteProjectExplorerItemWrapper : ClientEssentials.Commands.SingleTargetDeleteCommand
    {
        /// <summary>
        /// For a ProjectViewModel target, deletion is blocked while a refine is in progress; any
        /// other target depends only on the base check.
        /// </summary>
        public override bool CanExecute()
        {
            bool result = true;
            var vm = Target as ProjectViewModel;
            if (vm != null)
            {
                result = !vm.RefineInProgress;
            }

            return result && base.CanExecute();
        }

        /// <summary>
        /// Builds a detail box showing the item's icon, identifier and description and asks the
        /// user to confirm deletion.
        /// </summary>
        protected override bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            var target = (UI.IViewModel)Target;
            // The icon comes from the frame's graphic design registered for the model's runtime
            // type.
            var icon = target.Frame.Content.Graphics.GetGraphicDesign(target.Model.GetType()).GraphicResourceKey;
            var project = target.Model as PM.ProjectItem;
            var identifier = string.Empty;
            var description = string.Empty;
            // A model that is not a ProjectItem leaves identifier and description empty, but the
            // box is still shown.
            if (project != null)
            {
                identifier = project.Identifier;
                description = project.Description;
            }

            var message = UI.Helpers.ViewModelMessageServiceHelper.GetDetailMessageBox(identifier, description, icon, target.Frame);
            message.OverrideContentFill = true;

            // Blocking Yes/No question with No as default; only an explicit Yes returns true.
            // Target must also be a ProjectItemViewModel for its icon key.
            return UI.ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(target.Frame, confirmationMessage, confirmationTitle, ((ProjectItemViewModel)target).IconResourceKey, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No, message) == System.Windows.MessageBoxResult.Yes;
        }
    }

    [CommandBinding(typeof(ProjectFacetViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerAssignmentEditor, "AssignmentEditor", DisplayCategory = 1, DisplayOrder = 4, SharedBehaviorGroup = "Relink")]
    [CommandBinding(typeof(ProjectFacetViewModel), CommandTriggers.ExecuteButtonClick, CommandInvokingEnvironments.ProjectExplorerEditor, "ProjectExplorer", DisplayCategory = 1, DisplayOrder = 4, SharedBehaviorGroup = "Relink")]
    public class Relink : VirtualizedProjectItemSelectionCommandWrapper<PM.Commands.Relink>
    {
        public override FU.DataContracts.Result Execute()
        {
            // Relinking is delegated to the facet state with the prepared inner command.
            return ((ProjectWorkArea.Interfaces.IFacetState)Target).Relink(InnerCommand);
        }

        public override bool CanExecute()
        {
            return InnerCommand.IsEnabled;
        }

        public override void Initialize()
        {
            DisplayName = ProjectWorkArea.Resources.ProjectTextResources.Relink;

            // All targets contribute their models; a non-facet target throws on the cast.
            var validTargets = AllTargets.Select(target => (object)((ProjectFacetViewModel)target).Model).ToList();
            InnerCommand = new PM.Commands.Relink
            {
                AllTargets = validTargets
            };
            // Adds select-all keys last, after the inner Relink command exists, since the helper
            // writes into it.
            InitializeProjectVirtualizedSelectionCommand(((ProjectFacetViewModel)Target).Container);
        }
    }
}
