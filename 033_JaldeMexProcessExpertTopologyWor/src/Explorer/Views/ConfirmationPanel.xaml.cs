/*
 * Code-behind for a modal confirmation dialog whose Result starts as Cancel and becomes OK only
 * through the OK handler; cancel, the close button and Escape all set it back to Cancel. When the
 * project grid loads, it restores saved column widths for one known grid Uid. It also picks the
 * last-deployed header texts according to whether the view model is a hot-standby engine. Two
 * attached boolean properties set MaxWidth, and one-shot grid handlers compare column widths with
 * that MaxWidth to decide on a horizontal scroll bar.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Views
{
    public sealed partial class ConfirmationPanel : BaseModalDialog
    {
        /// <summary>
        /// Defaults to Cancel, so any way of ending the dialog other than the OK handler reports
        /// Cancel.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.Cancel;

        /// <summary>
        /// On change, sets MaxWidth to 645 for true or 505 for false; the callback casts its target
        /// to ConfirmationPanel.
        /// </summary>
        public static readonly DependencyProperty IsHotStandbyProperty = DependencyProperty.RegisterAttached("IsHotStandby", typeof(bool), typeof(ConfirmationPanel), new PropertyMetadata(false, OnValueChanged));
        
        /// <summary>
        /// On change, sets MaxWidth to 570 for true or 505 for false, so whichever of the two
        /// attached properties changed last decides the width.
        /// </summary>
        public static readonly DependencyProperty IsUpdateControlProjectWithStandbyProperty = DependencyProperty.RegisterAttached("IsUpdateControlProjectWithStandby", typeof(bool), typeof(ConfirmationPanel), new PropertyMetadata(false, OnUpdateControlProjectPropertyChanged));
     
        public ConfirmationPanel()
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

        public void WindowClose()
        {
            ((this.Parent as Window)).Close();
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            this.result = MessageBoxResult.OK;
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            // Result is set before the parent window closes, so it is already final when the host
            // reads it.
            this.result = MessageBoxResult.Cancel;
            this.WindowClose();

        }

        private void ProjectInformationGridLoaded(object sender, RoutedEventArgs e)
        {
            // Saved widths are restored only for the grid with this Uid, and the Uid is also the
            // settings key.
            if (ProjectInformationGrid.Uid == "TE_ProjectInformationConfirmGrid")
            {
                UserPreferences.LoadUserSettingsWidthPropertyOnly(this.ProjectInformationGrid, this.ProjectInformationGrid.Uid);
            }

            ConfirmationViewModel confirmationViewModel = this.ProjectInformationGrid.DataContext as ConfirmationViewModel;
            TextBlock textBlock = (TextBlock)this.ProjectInformationGrid.FindName("LastDeployedProjectHeader");
            TextBlock textBlockB = (TextBlock)this.ProjectInformationGrid.FindName("LastDeployedProjectHeaderRoleB");
            // A hot-standby engine gets both role-specific headers; otherwise only the first
            // header is set, and the role B header keeps its markup value.
            if (confirmationViewModel.IsHotStandbyEngine)
            {
                textBlock.Text = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.LastDeployedProjectRoleA;
                textBlockB.Text = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.LastDeployedProjectRoleB;
            }
            else
            {
                textBlock.Text = JaldeMex.ProcessExpert.TopologyWorkArea.Resources.TopologyTextResources.LastDeployedProjectHeader;
            }
        }

        /// <summary>
        /// Runs once: the first column resize switches horizontal scrolling to Auto, and then the
        /// handler unsubscribes itself.
        /// </summary>
        private void ProjectInformationGridColumnWidthChanging(object sender, Telerik.Windows.Controls.ColumnWidthChangingEventArgs e)
        {
           ScrollViewer.SetHorizontalScrollBarVisibility(this.ProjectInformationGrid, ScrollBarVisibility.Auto);
           this.ProjectInformationGrid.ColumnWidthChanging -= new EventHandler<Telerik.Windows.Controls.ColumnWidthChangingEventArgs>(this.ProjectInformationGridColumnWidthChanging);
        }

        private void ProjectInformationGridSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Sums the desired widths of visible columns only. For example, 200, 180 and 150 total
            // 530, which exceeds a MaxWidth of 505 and enables the scroll bar but fits within 570
            // or 645. The handler then unsubscribes, so only the first size change is measured.
            double totalWidth = 0;
            foreach (var column in this.ProjectInformationGrid.Columns)
            {
                if (column.IsVisible)
                {
                    totalWidth += column.Width.DesiredValue;
                }
            }

            ScrollViewer.SetHorizontalScrollBarVisibility(this.ProjectInformationGrid, totalWidth > this.MaxWidth ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled);
            this.ProjectInformationGrid.SizeChanged -= new SizeChangedEventHandler(this.ProjectInformationGridSizeChanged);
        }

       
        public static bool GetIsHotStandby(DependencyObject element)
        {
            return (bool)element.GetValue(IsHotStandbyProperty);
        }

        /// <summary>
        /// The value arrives as a double; any nonzero value stores true and zero stores false. The
        /// Update-Control-Project setter does the same.
        /// </summary>
        public static void SetIsHotStandby(DependencyObject element, double value)
        {
            element.SetValue(IsHotStandbyProperty, value != 0);
        }
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ConfirmationPanel)d).OnValueChanged((bool)e.NewValue);
        }

        private void OnValueChanged(bool value)
        {
            this.MaxWidth = value ? 645 : 505;
        }

        public static bool GetIsUpdateControlProjectWithStandby(DependencyObject element)
        {
            return (bool)element.GetValue(IsUpdateControlProjectWithStandbyProperty);
        }

        public static void SetIsUpdateControlProjectWithStandby(DependencyObject element, double value)
        {
            element.SetValue(IsUpdateControlProjectWithStandbyProperty, value != 0);
        }
        private static void OnUpdateControlProjectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ConfirmationPanel)d).OnUpdateControlProjectPropertyChanged((bool)e.NewValue);
        }
        private void OnUpdateControlProjectPropertyChanged(bool value)
        {
            this.MaxWidth = value ? 570 : 505;
        }


        /// <summary>
        /// The close button and Escape both force Cancel before the base closing logic runs.
        /// </summary>
        protected override void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            this.result = MessageBoxResult.Cancel;
            base.OnCloseButtonClick(sender, e);
        }

        public override void CloseOnEscapePressed()
        {
            this.result = MessageBoxResult.Cancel;
            base.CloseOnEscapePressed();
        }
    }
}
