/*
 * Code-behind for the user-information window: it closes the window when the view model raises its
 * close event, lets the user drag the window, and opens the installation help topic on Shift+F1.
 */
namespace JaldeMex.ProcessExpert.Dashboard.Authentication
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels;

    /// <summary>
    /// Interaction logic for UserInformationDialog.xaml
    /// </summary>
    public partial class UserInformationDialog : Window
    {
        public UserInformationDialog()
        {
            InitializeComponent();
        }

        private void UserInformationDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as UserInformationViewModel;
            // The DataContext must already be a UserInformationViewModel when the window loads;
            // the handler closes the window whenever the view model raises CloseEventHandler.
            viewModel.CloseEventHandler += (s, args) =>
            {
                this.Close();
            };
        }

        private void UserInformationDialogOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Dragging with the left button anywhere this handler is attached moves the window.
            this.DragMove();
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Only Shift on its own with F1 counts, because the modifier check is an exact match;
            // Ctrl+Shift+F1 does nothing here.
            if (e.Key == Key.F1 && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                // The help file is resolved relative to the application base directory, one level
                // up in User Guides, and the Lite product uses its own file and topic.
                string documentPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\User Guides\" + (BrandingResourceMapper.IsInstalledProductLite ? "LTInstal.chm" : "PEInstal.chm")));
                string helpFileOffline = BrandingResourceMapper.IsInstalledProductLite ? "LTInstal_D-SE-0077911.htm" : "PEInstal_D-SE-0077911.htm";
                // The check is made on the help file that holds the topic; if it is missing, the
                // else branch shows "Help File Not Found".
                if (System.IO.File.Exists(documentPath))
                {
                    System.Windows.Forms.Help.ShowHelp(null, documentPath, helpFileOffline);
                }
                else
                {
                    MessageBox.Show("Help File Not Found");
                }
            }
        }
    }
}
