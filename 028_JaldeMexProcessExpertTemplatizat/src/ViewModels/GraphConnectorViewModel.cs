/*
 * Represents one binding connector on the graph, tied to a GraphBindingViewModel and to the
 * connector group that contains it. Its source and destination paths notify subscribers through
 * PathUpdate whenever they change. Each notification reports the owning group, the new path and
 * which end changed, so subscribers can react per group. Selection is taken only when Shift is the
 * sole modifier held.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// isSourcePathChanged is true when sourcePath comes from SourceFullPath, and false when it
    /// comes from DestinationFullPath.
    /// </summary>
    public delegate void PathUpdateDelegate(GraphConnectorGroupViewModel connectorGroupViewModel, string sourcePath, bool isSourcePathChanged);

    public class GraphConnectorViewModel : GraphObject, IDesignedObject, IDeletableBindingViewModel
    {
        #region Variables
        
        private bool isDestinationConnector;
        private string sourceFullPath;
        private string destinationFullPath;

        #endregion

        #region Events

        public event PathUpdateDelegate PathUpdate;
        #endregion

        #region Properties

        public GraphicDesign GraphicDesign { get; set; }

        /// <summary>
        /// Passed to PathUpdate subscribers as the group argument. It can be reassigned after
        /// construction.
        /// </summary>
        public GraphConnectorGroupViewModel Parent { get; set; }

        public override IEnumerable<ICommand> Commands
        {
            // Unlike the group, which passes false, this requests the menu with the last flag set
            // to true.
            get { return this.Frame.DomainObjectService.GetContextMenuCommands(this.Model, this, null, true); }
        }

        /// <summary>
        /// Returns true only when Shift is the one modifier held. Shift with Ctrl, or no modifier
        /// at all, returns false.
        /// </summary>
        protected override bool HandleSelection()
        {
            bool ok = false;
            if (Keyboard.Modifiers == ModifierKeys.Shift)
            {
                ok = true;
            }

            return ok;
        }


        public GraphBindingViewModel BindingViewModel { get; set; }

        public object SourceGraphItemViewModel { get; set; }

        public object DestinationGraphItemViewModel { get; set; }

        [RaisePropertyChanged]
        public bool IsDestinationConnector
        {
            get
            {
                return this.isDestinationConnector;
            }
            set
            {
                if (this.isDestinationConnector != value)
                {
                    this.isDestinationConnector = value;
                    this.RaiseViewModelPropertyChanged("IsDestinationConnector");
                }
            }
        }

        public string SourceFullPath
        {
            get
            {
                return this.sourceFullPath;
            }

            // Assigning the current value again is ignored, so neither a property change nor
            // PathUpdate is raised. A real change raises both, with true marking the source end.
            set
            {
                if (this.sourceFullPath != value)
                {
                    this.sourceFullPath = value;
                    this.RaiseViewModelPropertyChanged("SourceFullPath");
                    this.RaisePathUpdateEvent(value, true);
                }
            }
        }

        public string DestinationFullPath
        {
            get
            {
                return this.destinationFullPath;
            }

            set
            {
                if (this.destinationFullPath != value)
                {
                    this.destinationFullPath = value;
                    this.RaiseViewModelPropertyChanged("DestinationFullPath");
                    this.RaisePathUpdateEvent(value, false);
                }
            }
        }

        #endregion

        public GraphConnectorViewModel(Binding model, IViewFrame frame, GraphBindingViewModel viewModel, GraphConnectorGroupViewModel parent) : base(model, frame)
        {
            this.BindingViewModel = viewModel;
            this.Parent = parent;
        }

        /// <summary>
        /// Does nothing when no handler is attached. The group passed is whatever Parent holds at
        /// the time, which may be null.
        /// </summary>
        private void RaisePathUpdateEvent(string path, bool isSourcePathChanged)
        {
            if (this.PathUpdate != null)
            {
                this.PathUpdate(this.Parent, path, isSourcePathChanged);
            }
        }
    }
}
