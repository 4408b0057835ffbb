using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The select flow dialog view model.
    /// </summary>
    public class SelectFlowDialogViewModel : ObservableViewModelBase
    {
        #region Private Variables
        /// <summary>
        /// Vairable for selected flow.
        /// </summary>
        private FlowType selectedFlow;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public Interface Model { get; private set; }

        /// <summary>
        /// Gets or sets the selected flow property.
        /// </summary>
        /// <value>The selected flow.</value>
        public FlowType SelectedFlow
        {
            get
            {
                return this.selectedFlow;
            }

            set
            {
                this.selectedFlow = value;
                RaiseViewModelPropertyChanged(() => this.SelectedFlow);
                // PortA and PortB depend on the flow, so they are raised together with
                // SelectedFlow to keep the view in step.
                RaiseViewModelPropertyChanged(() => this.PortA);
                RaiseViewModelPropertyChanged(() => this.PortB);
            }
        }

        /// <summary>
        /// Gets the port a.
        /// </summary>
        /// <value>The port A.</value>
        public string PortA
        {
            get
            {
                // Left keeps the model's order; any other flow swaps the ports, so PortA shows the
                // model's PortB.
                return this.SelectedFlow != FlowType.Left ? this.Model.PortB : this.Model.PortA;
            }
        }

        /// <summary>
        /// Gets the port b.
        /// </summary>
        /// <value>The port B.</value>
        public string PortB
        {
            get
            {
                return this.SelectedFlow != FlowType.Left ? this.Model.PortA : this.Model.PortB;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectFlowDialogViewModel" /> class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public SelectFlowDialogViewModel(Interface sender)
        {
            // Model must be assigned before SelectedFlow, because setting the flow raises the port
            // properties, which read Model.
            this.Model = sender;
            // The dialog opens with the left flow, which shows the ports in model order.
            this.SelectedFlow = FlowType.Left;
        }
        #endregion
    }
}
