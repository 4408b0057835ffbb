using JaldeMex.ProcessExpert.Controls;
using System.Windows;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Source.Explorer.Views
{
    /// <summary>
    /// Interaction logic for ManagePasswordServiceSelection.xaml
    /// </summary>
    public partial class ManagePasswordServiceSelection : BaseModalDialog
    {
        /// <summary>
        /// The result stays at its default until a button or the close button sets it.
        /// </summary>
        private MessageBoxResult modifyPasswordResult;

        public ManagePasswordServiceSelection()
        {
            InitializeComponent();
            // Cancel takes focus at start, so pressing Enter at once does not confirm.
            ButtonCancel.Focus();
        }

        /// <summary>
        /// Closes the dialog with a cancel result.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void  CloseModalDialog(object sender, RoutedEventArgs e)
        {
            modifyPasswordResult = MessageBoxResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Called when close button is pressed for the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            modifyPasswordResult = MessageBoxResult.Cancel;
            base.OnCloseButtonClick(sender, e);            
        }

        public override MessageBoxResult Result
        {
            // Cancel, the close button and OK are the only places that set this value.
            get { return modifyPasswordResult; }
        }

        /// <summary>
        /// This method controls the OK button click event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            // OK only records the result and does not close the dialog itself.
            modifyPasswordResult = MessageBoxResult.OK;            
        }
    }
}
