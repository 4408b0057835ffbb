/*
 * Pastes into the template editor through Ctrl+V or the tool strip by calling the context's Paste.
 * The context's CanPaste decides whether the command is enabled. When pasting is refused while the
 * template holds an Equipment element, a limit message is set as the reason the command is
 * disabled.
 */
using System.Linq;

using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.V)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ToolStrip, CommandInvokingEnvironments.Editor, "")]
    
    public class BaseTemplateEditorPasteCommand : EditorMultiCommand
    {
        #region Initialization

        public override void Initialize()
        {
            IconResourceKey = PeConstants.Symbol.IxPaste;
            IsEditCommand = true;
            DisplayName = AdditionalInfo = TextResources.ActionPaste;
        }

        #endregion

        #region Command Handling

        protected override void Handle()
        {
            Context.Paste();
        }

        protected override bool CanExecuteEditorCommand()
        {
            bool isPastedItemValid = Context.CanPaste();

            // This runs on every enablement check, so the disabled reason is evaluated together
            // with the result.
            CanExecuteEditorCommandAdditionalInfo(Context, isPastedItemValid);

            return isPastedItemValid;
        }

        private void CanExecuteEditorCommandAdditionalInfo(TemplatizationContext context, bool result)
        {
            // The element is matched by the short name of its runtime type, so any class named
            // Equipment matches, whatever its namespace.
            var equipment = ((context.Aggregate as Template)
                .Elements).ToList()
                .FirstOrDefault(e => e.GetType().Name == "Equipment");

            // Only the disabled case with an Equipment element present sets this message. When no
            // Equipment exists, or when pasting is allowed, ReasonIfDisabled is left as it was.
            if (equipment != null && result == false)
            {
                ReasonIfDisabled = Strings.MaxLimitExceeded;
            }
        }

        #endregion
    }
}
