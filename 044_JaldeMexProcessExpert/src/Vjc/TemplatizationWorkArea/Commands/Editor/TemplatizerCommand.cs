using System.Windows;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.vjc.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Base class for all commands that need the target ViewModel to be a <see cref="TemplatizerViewModel"/>.
    /// </summary>
    public abstract class TemplatizerCommand : EditorCommand
    {
        /// <summary>
        /// Get target ViewModel.
        /// </summary>
        public new TemplatizerViewModel Target
        {
            get
            {
                // The cast throws InvalidCastException when the editor's target is any other view
                // model, so subclasses may only be bound to a TemplatizerViewModel.
                return (TemplatizerViewModel)base.Target;
            }
        }

        protected override bool IsVisibleCommand()
        {
            // Hides the command while the view model reports it is loading, so it cannot be run in
            // the middle of an import.
            return (!Target.IsLoading);
        }
    }
}
