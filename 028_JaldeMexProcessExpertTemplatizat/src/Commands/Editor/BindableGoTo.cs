/*
 * Represents one "go to" entry that scrolls the editor graph to a fixed Destination object.
 * BindableGoToSubmenu builds one instance per binding of the selected element, and the entry is
 * disabled whenever the graph's content manager reports a simplified view.
 */
using System.ComponentModel;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Core;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Properties;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public class BindableGoTo : EditorMultiCommand
    {
        public object Destination { get; private set; }
        /// <summary>
        /// True when Destination is the binding's source view model. It picks the icon key, and it
        /// makes source entries sort after destination entries in the submenu.
        /// </summary>
        public bool IsSource { get; private set; }
        public BindableGoTo(object destination, bool isSource)
        {
            Destination = destination;
            IsSource = isSource;
            IconResourceKey = isSource ? "IxGoToSource" : "IxGoToDestination";
        }
        public override void Initialize()
        {
            IsEnabled = true;
        }
        protected override void Handle()
        {
            Context.Editor.Graph.BringElementIntoView(Destination);
        }
        protected override bool CanExecuteEditorCommand()
        {
            bool executeCommand = false;
            // In a simplified view the entry stays disabled whatever the base check would return.
            // The cast requires the graph binder to be a YDefaultGraphBinder.
            if (((YDefaultGraphBinder)Context.Graph.Binder).BaseGraph.ContentManager.IsViewSimplified)
            {
                executeCommand = false;
            }
            else
            {
                executeCommand = base.CanExecuteEditorCommand();
            }
            return executeCommand;
        }
    }
}
