/*
 * Code-behind for a modal dialog whose Result starts as Cancel. A shared close handler sets OK
 * only when the clicked button is the Ok button, then closes the parent window.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Views
{
    public sealed partial class NetworkSelection : BaseModalDialog
    {
        private MessageBoxResult result = MessageBoxResult.Cancel;
        
        public NetworkSelection()
        {
            this.InitializeComponent();
            this.CancelButton.Focus();
        }
            
        public override MessageBoxResult Result
        {
            get
            {
                return this.result;
            }
        }

        /// <summary>
        /// Any other sender, including one that is not a Button, leaves Result at Cancel before the
        /// window closes.
        /// </summary>
        private void WindowClose(object sender, RoutedEventArgs e)
        {
            Button senderButton = sender as Button;
            if (senderButton != null && senderButton == this.Ok)
            {
                this.result = MessageBoxResult.OK;
            }

            ((this.Parent as Window)).Close();
        }       
    }
}
