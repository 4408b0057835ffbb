using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Controls.Docking.Behaviors;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Views
{
    /// <summary>
    /// Interaction logic for ExplorerControl.xaml
    /// </summary>
    public sealed partial class ExplorerControl : WorkFrameControl
    {

        #region Fields
        
        #endregion Fields

        #region Constructor(s)

        public ExplorerControl()
        {
            InitializeComponent();

            // Sets active pane
            ApplicationExplorerDock.ActivePane = this.ApplicationTreePane;
        }

        #endregion Constructor(s)

        /// <summary>
        /// Customiser la fenêtre d'explorateur au besoin
        /// </summary>
        /// <param name="e">Les arguments de l'événement qui a été à l'origine du
        ///                 changement d'une propriété.</param>
        protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Tag is compared as the text "True", so a bool true or a "True" string both remove
            // the docked panes; a null Tag leaves the panes in place.
            if (e.Property.Name == "Tag" && Tag != null && Tag.ToString() == "True")
            {
                DockingBehavior.RemovePanes(this.ChildrenOfType<RadPaneGroup>());
            }

            // The base runs after the panes are removed, so other handlers see the reduced layout.
            base.OnPropertyChanged(e);
        }

        #region Method(s)
        /// <summary>
        /// Display the settings page on Right
        /// </summary>
        private void OnSettingsClick(object sender, RoutedEventArgs e)
        {
            var settingPane = ApplicationExplorerDock.Panes.OfType<SettingsPane>().FirstOrDefault();

            // Only the first SettingsPane is considered, so at most one is reused or replaced.
            if (settingPane == null)
            {
                // Create and show settings pane
                DisplaySettingsPane();
            }
            else if (settingPane.IsHidden)
            {
                // Remove hidden setting pane and create settings pane
                settingPane.RemoveFromParent();
                DisplaySettingsPane();
            }
            else
            {
                // Settings still visible. Make sure pane is visible and active.
                settingPane.IsHidden = false;
                // Pinning and selecting bring a pane that was visible but unpinned or behind
                // another tab to the front.
                settingPane.IsPinned = true;
                settingPane.IsSelected = true;
                settingPane.PaneGroup.Focus();
            }
        }

        /// <summary>
        /// displays settings page
        /// </summary>
        private void DisplaySettingsPane()
        {
            var settingsPane = new SettingsPane { Title = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.SWSettings };
            // The pane is pinned after it is added to the group, through the index that Add
            // returns.
            var index = ApplicationPanesGroup.Items.Add(settingsPane);
                ((RadPane)ApplicationPanesGroup.Items[index]).IsPinned = true;
        }
        #endregion Method(s)

        #region Movement Handler's

        /// <summary>
        /// Pressing in the template browser always turns the scrolling behaviour on.
        /// </summary>
        private void TemplateBrowserOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ApplicationBrowser.ScrollingSettingsBehaviorIsEnabled = true;
        }
       
        private void ApplicationBrowserOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {                  
            // A press on a grid header cell turns the scrolling behaviour off so header drags and
            // sorts are not taken as scrolls; a press anywhere else turns it on.
            GridViewHeaderCell ocVehicleHeaderItem = (e.OriginalSource as UIElement).ParentOfType<GridViewHeaderCell>() as GridViewHeaderCell;
            ApplicationBrowser.ScrollingSettingsBehaviorIsEnabled = (ocVehicleHeaderItem == null);

        }
        #endregion
    }

}
