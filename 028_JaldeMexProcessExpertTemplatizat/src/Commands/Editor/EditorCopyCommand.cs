/*
 * Copies the models behind the selected graph elements into the editing context, from the element
 * context menu or Ctrl+C. Initialize marks it as a non-edit action. CanExecuteEditorCommand leaves
 * the decision to the context's CanCopy. IsVisibleCommand decides by the kind of editor and by the
 * kinds of targets selected.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using System.Linq;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

    /// <summary>
    /// The editor copy command.
    /// </summary>
    [CommandBinding(typeof(GraphElementViewModel), CommandTriggers.ContextMenu | CommandTriggers.ShortCut, CommandInvokingEnvironments.Editor, SharedBehaviorGroup = "CopyCommand", DisplayOrder = 10, DisplayCategory = 83)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.C)]
    public class EditorCopyCommand : EditorMultiCommand
    {
        /// <inheritdoc />
        public override void Initialize()
        {
            this.IconResourceKey = "IxCopy";
            // Copying does not change the template, so the command is not flagged as an edit.
            this.IsEditCommand = false;
            this.DisplayName = this.AdditionalInfo = TextResources.ActionCopy;
        }

        /// <inheritdoc />
        protected override void Handle()
        {
            // Only targets that derive from ViewModelBase contribute, and each is reduced to its
            // Model, so the context receives domain objects rather than view models, collected
            // into a list.
            this.Context.Copy(this.AllTargets.OfType<ViewModelBase>().Select(v => v.Model).ToList());
        }

        /// <inheritdoc />
        protected override bool CanExecuteEditorCommand()
        {
            return this.Context.CanCopy();
        }

        /// <inheritdoc />
        protected override bool IsVisibleCommand()
        {
            // Starting point: the command is visible only when the active editor is a template
            // editor.
            bool isVisible = this.Context.Editor is TemplateEditorViewModel;

            // A deferred view model hides the command unless an include is also among the targets,
            // and with both present it shows even outside a template editor; for example, deferred
            // plus include gives true, deferred alone gives false.
            if (this.AllTargets.OfType<IDeferredViewModel>().Any() && this.AllTargets.OfType<GraphIncludeViewModel>().Any())
            {
                isVisible = true;
            }
            else if (this.AllTargets.OfType<IDeferredViewModel>().Any())
            {
                isVisible = false;
            }

            // Any implicit parameter in the selection hides the command whatever was decided
            // above, and the loop stops at the first one found.
            if (this.AllTargets.OfType<GraphParameterViewModel>().Any())
            {
                // If it is an implicit parameter, set the visibility to false
                foreach (var parameter in this.AllTargets.OfType<GraphParameterViewModel>())
                {
                    if (parameter.IsImplicit)
                    {
                        isVisible = false;
                        break;
                    }
                }
            }

            return isVisible;
        }
    }
}
