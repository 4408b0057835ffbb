namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows.Input;

    using JaldeMex.ProcessExpert.ClientEssentials.Commands;

    /// <summary>
    /// View Model for GridViewDataControl.
    /// </summary>
    public class GridViewDataControlViewModel : InteractiveViewModelBase
    {
        /// <summary>
        /// Selected Instances of the model collection.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK, property is set from UI when user selects instances")]
        public ObservableCollection<object> SelectedInstances
        {
            get
            {
                // After cleanup sets the field to null, each read returns a fresh empty
                // collection, so changes made to it are lost.
                return this.selectedInstances ?? new ObservableCollection<object>();
            }

            set
            {
                this.selectedInstances = value;
            }
        }        

        private ObservableCollection<object> selectedInstances = new ObservableCollection<object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GridViewDataControlViewModel"/> class.
        /// </summary>
        /// <param name="model">The model object.</param>
        /// <param name="parentModel">The parent model.</param>
        public GridViewDataControlViewModel(object model, IViewModel parentModel)
            :
    base(model, parentModel.Frame)
        {
            // The input command takes the parent's frame, and IsSourceViewModelParent is set only
            // in this constructor.
            this.InputCommand = new MultiItemsInputBindingCommand(parentModel.Frame, model, parentModel, null) { IsSourceViewModelParent = true };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridViewDataControlViewModel"/> class.
        /// </summary>
        /// <param name="model">The model object.</param>
        /// <param name="viewFrame">The frame.</param>
        /// <param name="viewModel">The view model.</param>
        public GridViewDataControlViewModel(object model, IViewFrame viewFrame, IViewModel viewModel)
            : base(model, viewFrame)
        {
            this.InputCommand = new MultiItemsInputBindingCommand(viewFrame, model, viewModel, null);
        }

        /// <summary>
        /// Gets Commands
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength")]
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // The first selected view model is treated as the context; other selected objects
                // are ignored.
                var context = this.SelectedInstances.OfType<IViewModel>().FirstOrDefault();
                if (context != null && context is IIsBusy && (context as IIsBusy).IsBusy)
                {
                    // Returns null, not an empty list, while the context is busy.
                    return null;
                }

                object model = context == null ? null : context.Model;
                // Multi-selection uses the selection command set, built from the selected view
                // models.
                if (SelectedInstances.Count > 1)
                {
                    return this.Frame.DomainObjectService.GetContextMenuCommandsForSelection(
                            model,
                            context,
                            ObservableViewModelBase.SelectedModelToViewModelMap(this.SelectedInstances.OfType<IViewModel>()));
                }

                return this.Frame.DomainObjectService.GetContextMenuCommands(
                        model,
                        context);
            }
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelection()
        {
            this.SelectedInstances.Clear();
        }

        /// <summary>
        /// Clean managed resources of the view model for Garbage Collection.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // The field is used directly because the property getter never returns null.
            if( this.selectedInstances != null )
            {
                this.selectedInstances.Clear();
                this.selectedInstances = null;
            }
            
            base.CleanUpmanagedResources();
        }
    }
}
