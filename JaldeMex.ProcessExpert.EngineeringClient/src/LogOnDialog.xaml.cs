/*
 * Log-on dialog. OK passes the user box text, the password box's SecureString and the flag given
 * at construction unchanged to the log-on service. A Success status closes the dialog with a true
 * result. Any other status is shown by its enumeration name, and the dialog stays open for another
 * try.
 */
using System.Security;
using System.Windows;
using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;

namespace JaldeMex.ProcessExpert.EngineeringClient
{
    /// <summary>
    /// The log-on (and unlock) dialog: user and password, logged on through the log-on service.
    /// </summary>
    public partial class LogOnDialog
    {
        private readonly ClientLogonService service;
        private readonly bool isLogOn;

        internal LogOnDialog(ClientLogonService service, string caption, string userId, bool isLogOn)
        {
            this.InitializeComponent();
            this.service = service;
            this.isLogOn = isLogOn;
            this.Caption.Text = caption;
            this.UserBox.Text = userId;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            SecureString password = this.PasswordBox.SecurePassword;
            var status = this.service.LogOn(this.UserBox.Text, password, this.isLogOn);
            if (status == AuthenticationStatus.Success)
            {
                // Setting DialogResult closes a window that was shown with ShowDialog.
                this.DialogResult = true;
            }
            else
            {
                this.ErrorText.Text = status.ToString();
            }
        }
    }
}
