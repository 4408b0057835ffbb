/*
 * Code-behind for the logon window: it sets the background image, puts focus on the right field,
 * and keeps forcing the window to the front until it becomes active. It links the view model's
 * close event to DialogResult. It blocks Alt+F4 while the dialog is not a logon prompt or while
 * the shared localhost progress flag is set. Shift+F1 opens a topic in the locally installed help
 * file.
 */
namespace JaldeMex.ProcessExpert.Dashboard.Authentication
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels;
    using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;

    /// <summary>
    /// Interaction logic for LogOnDialog.xaml
    /// </summary>
    public partial class LogOnDialog : Window
    {
        #region private members

        /// <summary>
        /// Diaplay the window in focus, on very rare cases window is hidden behind other window when load.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer = new DispatcherTimer();

        #endregion

        public LogOnDialog()
        {
            InitializeComponent();
            // This handler is attached in code so that Alt+F4 can be caught before the window acts
            // on it.
            this.KeyDown += OnWindowKeyDown;

            if (BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.ProcessExpert.ToString()))
            {
                ServerDashboardLoginImage.Source =
                    new System.Windows.Media.Imaging.BitmapImage(new Uri(
                        "pack://application:,,,/Resources/Images/Hybrid DCS_Login-Background.png"));
            }
            else
            {
                ServerDashboardLoginImage.Source =
                    new System.Windows.Media.Imaging.BitmapImage(new Uri(
                        "pack://application:,,,/Resources/Images/Hybrid DCS_Login-Background.png"));
            }
        }

        private void ButtonOk_OnClick(object sender, RoutedEventArgs e)
        {
            // Focusing and selecting the password lets the user type over a rejected password at
            // once.
            this.PasswordBox.Focus();
            this.PasswordBox.SelectAll();
        }

        private void LoginDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            this.dispatcherTimer.Tick += this.DispatcherTimerTick;
            // The timer ticks once a second and keeps calling Activate until the window reports it
            // is active.
            this.dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            this.dispatcherTimer.Start();

            var vm = this.DataContext as LogOnDialogViewModel;
            // For a logon prompt, focus goes to the user name only when no credentials ID is
            // preset; otherwise, and for any other dialog mode, focus goes to the password.
            if (vm != null && vm.IsLogOnDialog)
            {
                if (string.IsNullOrEmpty(vm.CredentialsId))
                {
                    this.UserName.Focus();
                }
                else
                {
                    this.PasswordBox.Focus();
                }
            }
            else
            {
                this.PasswordBox.Focus();    
            }

            if (vm != null)
            {
                vm.CloseEventHandler += (s, args) =>
                {
                    // ShowDialog's caller receives true only when the view model reports Success;
                    // any other status closes the window with false.
                    DialogResult = vm.Status == AuthenticationStatus.Success;
                    this.Close();
                };
            }
        }

        private void DispatcherTimerTick(object sender, EventArgs e)
        {
            // Bring the window in focus bit sleep later
            this.Activate();
            if (this.IsActive)
            {
                this.dispatcherTimer.Stop();
            }
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging with the left button anywhere this handler is attached moves the window.
            base.OnMouseLeftButtonDown(e);
            this.DragMove();
        }

        /// <summary>
        /// On a password change remove the placeholder
        /// </summary>
        private void PasswordBox_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(this.PasswordBox.Password))
            {
                this.PasswordHint.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.PasswordHint.Visibility = Visibility.Visible;
            }
        }

        private void OnWindowKeyDown(object sender, KeyEventArgs e)
        {
            // WPF reports keys pressed together with Alt through SystemKey, so Key alone would not
            // show F4 here.
            if (e.SystemKey == Key.F4 && ((Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt))
            {
                // The "localhost" progress flag is the one AuthenticationHelper keeps in the
                // registry, so another window's logon in progress also blocks closing.
                if (!(this.DataContext as LogOnDialogViewModel).IsLogOnDialog || AuthenticationHelper.GetProgress("localhost"))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Handles the Keydown event
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1 && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                // The help file is found relative to the application base directory, one level up
                // in User Guides, and the Lite product uses a different file.
                string documentPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\User Guides\" + (BrandingResourceMapper.IsInstalledProductLite ? "LTGspg.chm" : "PEGspg.chm")));
                string helpFileLTOffline = BrandingResourceMapper.IsInstalledProductLite ? "LTGspg_D-SE-0077910.htm" : "PEGspg_D-SE-0077910.htm";
                string helpFileHDOffline = BrandingResourceMapper.IsInstalledProductLite ? "LTGspg_D-SE-0049310.htm" : "PEGspg_D-SE-0049310.htm";
                // The topic depends on whether the ApplicationExit control is visible, so the two
                // dialog layouts open different help pages.
                string HelpFileName = this.ApplicationExit.Visibility != Visibility.Visible ? helpFileLTOffline : helpFileHDOffline;
                // The check is made on the help file that holds the topic.
                if (System.IO.File.Exists(documentPath))
                {
                    System.Windows.Forms.Help.ShowHelp(null, documentPath, HelpFileName);
                }
                else
                {
                    MessageBox.Show("Help File Not Found");
                }
            }
        }
    }
}
