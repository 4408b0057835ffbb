#pragma warning disable 1591

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
    using JaldeMex.ProcessExpert.CanvasFoundation.Viewer;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
    using System.Collections.Generic;

    /// <summary>
    /// Variable pin that may be filtered and can take part in automatic binding creation and
    /// optimisation.
    /// </summary>
    public class GraphVariableViewModel : GraphPinViewModel, IAutoBoundedMember
    {
        public GraphVariableViewModel(Variable model, IViewFrame frame, IList<object> args) : base(model, frame, args)
        {
            this.AllowFilter = true;
        }

        /// <summary>
        /// Variables use only the default ports and add none of their own.
        /// </summary>
        protected override void InitializePorts()
        {
            this.InitializeDefaultPorts();
        }

        public bool CanCreateAutoBoundedObject()
        {
            return AutoBoundedExtension.CanCreateAutoBoundedObject(this);
        }

        public bool CanOptimizeBindings()
        {
            return AutoBoundedExtension.CanOptimizeBindings(this);
        }

        /// <summary>
        /// Return Default Port GraphVariableViewModel.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <returns>The Port from where the sender is overlapping</returns>
        public override DefaultPort GetPort(object sender)
        {
            return this.GetDefaultPort(sender);
        }
    }
}
