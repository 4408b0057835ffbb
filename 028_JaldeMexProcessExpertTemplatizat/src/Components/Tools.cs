/*
 * Keeps the list of tools registered for a view and the command that closes their docking panes.
 * RegisterTool and UnregisterTool update Collection and then call virtual hooks that subclasses
 * use to sort tools into their own bound lists. Unregistering also disposes tools that implement
 * IDisposable. Closing panes and cleanup both go through UnregisterTool.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    /// <summary>
    /// Base class with all the tools/panels information of a view
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Tools.")]
    public class Tools : ObservableViewModelBase
    {
        private RelayCommand<StateChangeEventArgs> closeToolCommand;

        /// <summary>
        /// Every registered tool in registration order; List.Add allows the same tool to be
        /// registered twice, and Remove drops one occurrence.
        /// </summary>
        public List<IGraphicalTool> Collection { get; private set; }

        public RelayCommand<StateChangeEventArgs> CloseToolCommand
        {
            get { return closeToolCommand; }
            set
            {
                closeToolCommand = value;
                RaiseViewModelPropertyChanged(() => CloseToolCommand);
            }
        }

        public new TemplatizationContext Context { get; private set; }
        
        public Tools(TemplatizationContext context)
        {
            Collection = new List<IGraphicalTool>();
            Context = context;
            
            CloseToolCommand = new RelayCommand<StateChangeEventArgs>(ExecuteClosedSettings);
        }

        public void RegisterTool(IGraphicalTool tool)
        {
            Collection.Add(tool);
            OnRegisteredTool(tool);
        }

        public void UnregisterTool(IGraphicalTool tool)
        {
            Collection.Remove(tool);
            OnUnregisteredTool(tool);
            var disposableTool = tool as System.IDisposable;
            if (disposableTool != null)
            {
                // Disposal comes after the hook, so subclasses still get a live tool when removing
                // it from their lists.
                disposableTool.Dispose();
            }
        }

        protected virtual void OnRegisteredTool(IGraphicalTool tool)
        { }

        protected virtual void OnUnregisteredTool(IGraphicalTool tool)
        { }

        private void ExecuteClosedSettings(StateChangeEventArgs eventArgs)
        {
            // Only panes whose DataContext is a registered tool are unregistered; the list is
            // built first, so removals cannot change which panes are picked.
            foreach (var tool in eventArgs.Panes.Where(p => Collection.Contains(p.DataContext)).Select(p => p.DataContext).OfType<IGraphicalTool>().ToList())
            {
                UnregisterTool(tool);
            }
            // Every closed pane is detached from its parent, including panes that held no
            // registered tool.
            foreach (RadPane panel in eventArgs.Panes)
            {
                panel.RemoveFromParent();
            }
        }

        protected override void CleanUpmanagedResources()
        {
            // ToArray copies the list because UnregisterTool removes from Collection, and changing
            // a List during foreach throws.
            foreach (var tool in Collection.ToArray())
            {
                UnregisterTool(tool);
            }
            base.CleanUpmanagedResources();
        }
    }
}
