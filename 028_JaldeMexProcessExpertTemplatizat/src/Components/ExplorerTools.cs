/*
 * Sorts the tools registered for the explorer view into three bound lists by their runtime type.
 * Tools.RegisterTool calls OnRegisteredTool, which puts tool viewers in the top-left list, the
 * template log in the bottom list and every other tool in the bottom-left list.
 * Tools.UnregisterTool calls OnUnregisteredTool, which takes the tool out of whichever list holds
 * it. The constructor creates the lists, and their setters raise a change notification on every
 * assignment, even when the value is the same.
 */
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
 {
    /// <summary>
	/// Class with all the tools/panels information for ExplorerView
	/// </summary>
	public class ExplorerTools : Tools
    {
        private ObservableCollection<IGraphicalTool> topLeftTools;
        public ObservableCollection<IGraphicalTool> TopLeftTools
        {
            get { return topLeftTools; }
            private set
            {
                topLeftTools = value;
                RaiseViewModelPropertyChanged(() => TopLeftTools);
            }
        }

        private ObservableCollection<IGraphicalTool> bottomLeftTools;
        public ObservableCollection<IGraphicalTool> BottomLeftTools
        {
            get { return bottomLeftTools; }
            private set
            {
                bottomLeftTools = value;
                RaiseViewModelPropertyChanged(() => BottomLeftTools);
            }
        }

        private ObservableCollection<IGraphicalTool> bottomTools;
        public ObservableCollection<IGraphicalTool> BottomTools
        {
            get { return bottomTools; }
            private set
            {
                bottomTools = value;
                RaiseViewModelPropertyChanged(() => BottomTools);
            }
        }

        #region CONSTRUCTOR / DESTRUCTOR

        public ExplorerTools(TemplatizationContext context)
            : base(context)
        {
            BottomLeftTools = new ObservableCollection<IGraphicalTool>();
            TopLeftTools = new ObservableCollection<IGraphicalTool>();
            BottomTools = new ObservableCollection<IGraphicalTool>();
        }
        #endregion

        protected override void OnRegisteredTool(IGraphicalTool tool)
        {
            // The IToolViewer test comes first, so a tool that is both a viewer and a
            // TemplateLogViewModel goes to the top-left list.
            if (tool is IToolViewer)
            {
                TopLeftTools.Add(tool);
            }
            else if (tool is TemplateLogViewModel)
            {
                BottomTools.Add(tool);
            }
            else
            {
                BottomLeftTools.Add(tool);
            }
        }

        protected override void OnUnregisteredTool(IGraphicalTool tool)
        {
            // Only the first list found holding the tool loses one occurrence of it; a tool in no
            // list is ignored.
            if (TopLeftTools.Contains(tool))
            {
                TopLeftTools.Remove(tool);
            }
            else if (BottomLeftTools.Contains(tool))
            {
                BottomLeftTools.Remove(tool);
            }
            else if (BottomTools.Contains(tool))
            {
                BottomTools.Remove(tool);
            }
        }
    }
}
