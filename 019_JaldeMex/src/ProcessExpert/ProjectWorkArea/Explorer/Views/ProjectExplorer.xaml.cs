/*
 * Code-behind for the project explorer that switches between two workspaces as tree panes are
 * selected or activated: the Unity pane shows ControlWorkSpace and hides SupervisionWorkSpace, and
 * the Supervision pane does the reverse. It also removes its pane groups from docking when Tag
 * becomes "True". When the pane group loads, it drops the Supervision pane entirely for one
 * product variant.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Controls.Docking.Behaviors;


namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Views
{
    /// <summary>
    /// Interaction logic for ProjectExplorer.xaml
    /// </summary>
    public partial class ProjectExplorer : WorkFrameControl
    {
        public ProjectExplorer()
        {
            InitializeComponent();
        }

        private void ProjectBrowserPaneGroup_SelectionChanged(object sender, RadSelectionChangedEventArgs e)
        {
            RadPaneGroup paneGroup = sender as RadPaneGroup;
            // && binds tighter than ||, so each test means either the selected pane has that name
            // or that pane is active. When both tests could hold, the Unity branch is checked
            // first and wins; if neither matches, visibility is left as it was.
            if (paneGroup.SelectedPane != null
                        && paneGroup.SelectedPane.Name.Equals("UnityProjectTreePane")
                        ||
                        (UnityProjectTreePane != null && UnityProjectTreePane.IsActive))
            {
                SupervisionWorkSpace.Visibility = Visibility.Hidden;
                ControlWorkSpace.Visibility = Visibility.Visible;

            }
            else if (paneGroup.SelectedPane != null
                        && paneGroup.SelectedPane.Name.Equals("SupervisionProjectTreePane")
                        ||
                        (SupervisionProjectTreePane != null && SupervisionProjectTreePane.IsActive))
            {
                SupervisionWorkSpace.Visibility = Visibility.Visible;
                ControlWorkSpace.Visibility = Visibility.Hidden;

            }
        }

        private void ControlProjectTreePaneOnActivated(object sender, EventArgs e)
        {
            RadPane pane = sender as RadPane;
            if (pane != null)
            {
                SupervisionWorkSpace.Visibility = Visibility.Hidden;
                ControlWorkSpace.Visibility = Visibility.Visible;
            }
        }


        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Tag is compared through ToString, so both a boolean true and the string "True"
            // trigger pane removal.
            if (e.Property.Name == "Tag" && Tag != null && Tag.ToString() == "True")
            {
                DockingBehavior.RemovePanes(this.ChildrenOfType<RadPaneGroup>());
            }
            base.OnPropertyChanged(e);
        }

        private void SupervisionProjectTreePaneOnActivated(object sender, EventArgs e)
        {
            RadPane pane = sender as RadPane;
            if (pane != null)
            {
                SupervisionWorkSpace.Visibility = Visibility.Visible;
                ControlWorkSpace.Visibility = Visibility.Hidden;
            }
        }

        private void ProjectBrowserPaneGroup_Loaded(object sender, RoutedEventArgs e)
        {
            // Compares the registered product name against the enum member's name; on a match the
            // Supervision pane and workspace are collapsed and the pane is taken out of the group.
            if (BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.PAS_5.ToString()))
            {
                this.SupervisionProjectTreePane.Visibility = Visibility.Collapsed;
                this.SupervisionWorkSpace.Visibility = Visibility.Collapsed;
                this.ProjectBrowserPaneGroup.RemovePane(this.SupervisionProjectTreePane);
            }
        }
    }
}
