using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// Select Por Dialog Box
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "e")]
    [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sender")]
    public partial class SelectPortDialog : ICommonDialog
    {
        /// <summary>
        /// Defaults to the first FlowType value. The constructor binds it two-way to SelectedFlow
        /// on the DataContext.
        /// </summary>
        public static readonly DependencyProperty SelectedFlowProperty = DependencyProperty.Register(
                "SelectedFlow",
                typeof(FlowType),
                typeof(SelectPortDialog),
                new FrameworkPropertyMetadata { DefaultValue = default(FlowType) });

        public string CommandHeader { get; set; }
        public IList<object> AssociatedTargets { get; set; }

        public FlowType SelectedFlow
        {
            get { return (FlowType)this.GetValue(SelectPortDialog.SelectedFlowProperty); }
            set { this.SetValue(SelectPortDialog.SelectedFlowProperty, value); }
        }

        /// <summary>
        /// Result of the Modal dialog box.
        /// </summary>
        public override MessageBoxResult Result
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Result won't be used, so it's not neccessary to check this argument")]
            get { return this.result; }
        }

        private MessageBoxResult result = MessageBoxResult.Cancel;

        public SelectPortDialog()
        {
            this.InitializeComponent();
            // Two-way binding, so every toggle writes straight back to the view model, and that
            // change is kept even when the dialog is cancelled.
            this.SetBinding(SelectedFlowProperty, new System.Windows.Data.Binding("SelectedFlow") { Mode = System.Windows.Data.BindingMode.TwoWay });
            this.OkButton.Focus();
        }

        /// <summary>
        /// Closes the form when [OK] button is clicked
        /// </summary>
        /// <param name="sender">The instance of the object that sends the event</param>
        /// <param name="e">>Data of the Routed Event</param>
        private void WindowOk(object sender, RoutedEventArgs e)
        {
            // Only OK sets this; Cancel and all other closes keep the default Cancel.
            this.result = MessageBoxResult.OK;

            this.OnDialogClosed();
        }

        /// <summary>
        /// Closes the form when [CANCEL] button is clicked
        /// </summary>
        /// <param name="sender">The instance of the object that sends the event</param>
        /// <param name="e">>Data of the Routed Event</param>
        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            this.OnDialogClosed();
        }

        private void SwitchFlow(object sender, RoutedEventArgs e)
        {
            // Out becomes In and any other value becomes Out, so a value that is neither In nor
            // Out changes to Out on the first click.
            this.SelectedFlow = this.SelectedFlow == FlowType.Out ? FlowType.In : FlowType.Out;
        }
    }
}
