using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.UIContainer.Client;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.Reflection;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Browser
{
    /// <summary>
    /// Modbus template browser dialog
    /// </summary>
    public class ModbusTemplateBrowserDialog : FeedbackRequestHandlerDialog
    {
        private RelayCommand<RoutedEventArgs> rowDoubleClickCommand;
        private RelayCommand<RoutedEventArgs> buttonClickCommand;

        /// <summary>
        /// Gets the template browser.
        /// </summary>
        /// <value>The template browser.</value>
        public ModbusTemplateBrowser ModbusTemplateBrowser { get; private set; }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>The view model.</value>
        public ExplorerNodeViewModel ParentViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusTemplateBrowserDialog"/> class.
        /// </summary>
        /// <param name="explorerNodeViewModel">The explorer node view model.</param>
        /// <param name="feedbackRequestId">The feedback request Id.</param>
        /// <param name="templates">The templates to be displayed.</param>
        /// <param name="hardwareFamily">The hardware family.</param>
        public ModbusTemplateBrowserDialog(ExplorerNodeViewModel explorerNodeViewModel, System.Guid feedbackRequestId, IList<Template> templates, string hardwareFamily)
            : base(new FeedbackRequestContext(explorerNodeViewModel.Frame, feedbackRequestId))
        {
            // The dialog passes itself as host, so the browser and the dialog refer to each other
            // until cleanup.
            this.ModbusTemplateBrowser = new ModbusTemplateBrowser(this, explorerNodeViewModel, templates, hardwareFamily);

            this.ParentViewModel = explorerNodeViewModel;

            // Double click and the button both lead to CreateSelectedInstance, so both follow the
            // same checks.
            this.rowDoubleClickCommand = new RelayCommand<RoutedEventArgs>(this.RowDoubleClickCommandHandler);

            this.buttonClickCommand = new RelayCommand<RoutedEventArgs>(this.ButtonClickCommandHandler);
        }

        /// <summary>
        /// Gets the selection of objects.
        /// </summary>
        /// <value>
        /// The selections.
        /// </value>
        public List<TemplateSelection> Selections { get; private set; }

        /// <summary>
        /// Gets or sets the button click command.
        /// </summary>
        /// <value>
        /// The button click command.
        /// </value>
        public RelayCommand<RoutedEventArgs> ButtonClickCommand
        {
            get
            {
                return this.buttonClickCommand;
            }

            set
            {
                this.buttonClickCommand = value;
                this.RaiseViewModelPropertyChanged(() => this.ButtonClickCommand);
            }
        }

        /// <summary>
        /// Gets or sets the double click command.
        /// </summary>
        /// <value>The double click command.</value>
        public RelayCommand<RoutedEventArgs> RowDoubleClickCommand
        {
            get
            {
                return this.rowDoubleClickCommand;
            }

            set
            {
                this.rowDoubleClickCommand = value;
                this.RaiseViewModelPropertyChanged(() => this.RowDoubleClickCommand);
            }
        }

        /// <summary>
        /// Executes when the browser row is double clicked
        /// </summary>
        /// <param name="e">The event args</param>
        private void RowDoubleClickCommandHandler(RoutedEventArgs e)
        {
            this.CreateSelectedInstance();
        }

        private void CreateSelectedInstance()
        {
            // If nothing is selected, or the selection is not a LazyItemViewModel, nothing happens
            // and the dialog stays open.
            if (this.ModbusTemplateBrowser.SelectedItem is LazyItemViewModel item)
            {
                var template = CommonHelper.GetTemplateFromItem(item.Model);
                // A selected group or any other non-template item gets here; the user gets a
                // blocking warning and the dialog stays open with Selections unchanged.
                if (template == null)
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.ParentViewModel.Frame, TopologyTextResources.InvalidTemplateSelection, string.Format(CultureInfo.InvariantCulture, TextResources.TemplateSelectionTitle, this.ParentViewModel.Identifier), this.ParentViewModel.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);

                    return;
                }

                // Holds exactly one selection; Selections stays null until a valid template is
                // chosen.
                this.Selections = new List<TemplateSelection> { new TemplateSelection { SelectedTemplate = template } };

                // Setting Close is the only step here that ends the dialog, and it follows a valid
                // pick only.
                this.Close = true;
            }
        }

        /// <summary>
        /// Executes when the button is clicked
        /// </summary>
        /// <param name="e">The event args</param>
        private void ButtonClickCommandHandler(RoutedEventArgs e)
        {
            this.CreateSelectedInstance();
        }

        /// <summary>
        /// Releases managed resources held by this class.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();

            // Disposed after the base cleanup; set to null afterwards, so this property cannot be
            // used once cleanup has run.
            this.ModbusTemplateBrowser.Dispose();

            this.ModbusTemplateBrowser = null;
        }
    }
}
