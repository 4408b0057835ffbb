using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.Dashboard.AboutWindow
{
    /// <summary>
    /// Interaction logic for AboutWindowControl.xaml
    /// </summary>    
    public partial class AboutWindowControl : Window
    {
        /// <summary>
        /// Represents dot, dot and double slash for navigation to parent directory
        /// </summary>
        public const string DotDotDoubleSlash = @"..\";

        /// <summary>
        /// Initializes a new instance of the AboutWindowControl class.
        /// </summary>
        public AboutWindowControl()
        {
            InitializeComponent();

            // Each tab gets its own view model; they are created eagerly here, so the Systems data
            // is fetched while the window is being built.
            this.GeneralDetailsCloseableTabItem.DataContext = new GeneralDetailsViewModel();
            this.SystemDetailsCloseableTabItem.DataContext = new SystemDetailsViewModel();
            this.ConnectedClientDetailsTab.DataContext = new ConnectedClientDetailsViewModel();
            this.HotFixDetailCloseableTabItem.DataContext = new HotFixDetailsViewModel();
            this.SupportDetailsCloseableTabItem.DataContext = new SupportDetailsViewModel();

            // These two grids are named in the markup and exist from the start; the Systems grid
            // lives in a data template, cannot be found by name, and is handled through its own
            // Loaded event instead.
            RadGridView clientDetailsGridView = (RadGridView)this.FindName("ClientDetailsGrid");
            RadGridView hotFixDetailsGridView = (RadGridView) this.FindName("HotFixDetailsGrid");

            // The Hot Fixes tab can become hidden after construction, so visibility changes are
            // watched as well as the initial state checked below.
            this.HotFixDetailCloseableTabItem.IsVisibleChanged += new DependencyPropertyChangedEventHandler(this.HotFixDetailCloseableTabItemIsVisibleChanged);
                       
            // Closing detaches the visibility handler so the tab item does not keep the window
            // reachable through it.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AboutWindowControlClosing);

            //Load Clients Grid user settings
            if (clientDetailsGridView != null && clientDetailsGridView.Uid == "AB_ClientDetailsGrid")
            {
                // load user preferences                
                Persistence.UserPreferences.LoadUserSettings(clientDetailsGridView, clientDetailsGridView.Uid);
            }

            //Load Hotfix Grid user settings
            if (hotFixDetailsGridView != null && hotFixDetailsGridView.Uid == "AB_HotFixDetailsGrid")
            {
                // load user preferences                
                Persistence.UserPreferences.LoadUserSettings(hotFixDetailsGridView, hotFixDetailsGridView.Uid);
            }

            // A hidden tab would still keep its header slot, so it is removed from the tab control
            // outright.
            if (this.HotFixDetailCloseableTabItem.Visibility == Visibility.Hidden)
            {
                this.AboutBoxTabControl.Items.Remove(this.HotFixDetailCloseableTabItem);
            }
        }

        /// <summary>
        /// Unloads Control
        /// </summary>
        private void AboutWindowControlClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.HotFixDetailCloseableTabItem.IsVisibleChanged -= new DependencyPropertyChangedEventHandler(this.HotFixDetailCloseableTabItemIsVisibleChanged);
        }

        /// <summary>
        /// Hide the Hotfix Details Tab Item
        /// </summary>
        /// <param name="sender">An object representing the event sender</param>
        /// <param name="e">Event arguments</param>
        private void HotFixDetailCloseableTabItemIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Removing the item raises IsVisibleChanged again; the second call finds it already
            // removed, and removing an absent item does nothing.
            if (this.HotFixDetailCloseableTabItem.Visibility == Visibility.Hidden)
            {
                this.AboutBoxTabControl.Items.Remove(this.HotFixDetailCloseableTabItem);
            }
        }

        /// <summary>
        /// Handles the Loaded event of the AboutBoxWindow control.
        /// </summary>
        /// <param name="sender">An object representing the event sender</param>
        /// <param name="e">Event arguments</param>
        private void AboutBoxWindowLoaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as AboutWindowViewModel).CloseEventHandler += (s, args) => { this.CloseDialog(); };
        }

        /// <summary>
        /// Handles the Loaded Event of the Grid Control
        /// </summary>
        /// <param name="sender">An object representing the event sender</param>
        /// <param name="e">Event arguments</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:Syntax Error", Justification = "Reviewed. Suppression is OK here.")]
        private void SystemDetailsGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // The Uid check keeps settings tied to the one key they were saved under, so another
            // grid raising this event cannot load or overwrite them.
            RadGridView systemDetailsGridView = sender as RadGridView;

            if (systemDetailsGridView != null && systemDetailsGridView.Uid == "AB_SystemDetailsGrid")
            {
                // load user preferences                
                Persistence.UserPreferences.LoadUserSettings(systemDetailsGridView, systemDetailsGridView.Uid);
            }
        }

        /// <summary>
        /// Handles the IsVisibleChange Event of the Grid Control
        /// </summary>
        /// <param name="sender">An object representing the event sender</param>
        /// <param name="e">Event arguments</param>
        private void SystemDetailsGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RadGridView systemDetailsGridView = sender as RadGridView;

            if (systemDetailsGridView != null && systemDetailsGridView.IsLoaded && systemDetailsGridView.Uid == "AB_SystemDetailsGrid")
            {
                // Settings are saved whenever a loaded Systems grid is shown or hidden, such as on tab
                // switches, since its templated instance may be rebuilt and would otherwise lose
                // changes.
                Persistence.UserPreferences.SaveUserSettings(systemDetailsGridView, systemDetailsGridView.Uid);
            }
        }

        /// <summary>
        /// Closes Dialog
        /// </summary>
        private void CloseDialog()
        {
            // capture preferences
            RadGridView systemDetailsGridView = VisualTreeHelperEx.FindVisualChild<RadGridView>(this);
            // The Systems grid is found by walking the visual tree because template content has no
            // name in the window's scope; the first RadGridView found is taken, and the Uid check
            // below guards against picking a different grid.
            RadGridView clientDetailsGridView = (RadGridView)this.FindName("ClientDetailsGrid");
            RadGridView hotFixDetailsGridView = (RadGridView)this.FindName("HotFixDetailsGrid");

            if (systemDetailsGridView != null && systemDetailsGridView.Uid == "AB_SystemDetailsGrid")
            {
                Persistence.UserPreferences.SaveUserSettings(systemDetailsGridView, systemDetailsGridView.Uid);
            }

            if (clientDetailsGridView != null && clientDetailsGridView.Uid == "AB_ClientDetailsGrid")
            {
                Persistence.UserPreferences.SaveUserSettings(clientDetailsGridView, clientDetailsGridView.Uid);
            }

            if (hotFixDetailsGridView != null && hotFixDetailsGridView.Uid == "AB_HotFixDetailsGrid")
            {
                Persistence.UserPreferences.SaveUserSettings(hotFixDetailsGridView, hotFixDetailsGridView.Uid);
            }

            // Close window
            Close();
        }

        /// <summary>
        /// Handler for opening the EULA File Folder
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event Args</param>
        private void OpenEULAFileFolder(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Resolves to the parent of the application base folder, where the license files sit
            // next to the executable folder.
            string helpFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AboutWindowControl.DotDotDoubleSlash);

            if (Directory.Exists(helpFilePath))
            {
                System.Diagnostics.Process.Start(helpFilePath);
            }

            // Marked handled in every case so the hyperlink never tries to navigate to its
            // placeholder URI.
            e.Handled = true;
        }

        /// <summary>
        /// To drag the About box window
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Mouse Event Args</param>
        private void AboutWindowMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.OnMouseLeftButtonDown(e);
            // The window has no title bar, so a left click anywhere on it drags the window;
            // DragMove must be called while the left button is down.
            this.DragMove();
        }

        /// <summary>
        /// Handles KeyDown events for About Box.
        /// </summary>
        /// <param name="sender">An object representing event sender</param>
        /// <param name="e">Key event arguments</param>
        private void AboutWindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            KeyEventArgs ke = e;
            if (ke.Key == Key.Escape)
            {
                // Escape closes directly and skips CloseDialog, so grid settings are not saved on
                // this path.
                Close();
                ke.Handled = true;
            }
            else if (ke.Key == Key.F1 && Keyboard.Modifiers == ModifierKeys.Shift)
            {
                AboutWindowViewModel.ShowHelp();
                ke.Handled = true;
            }
        }
    }
}
