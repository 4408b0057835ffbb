namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views
{
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using ClientEssentials.UIFramework.MessageBox;
    using Controls;
    using FoundationEssentials.Commands;

    /// <summary>
    ///     Represents project settings dialog.
    /// </summary>
    public partial class ProjectContainerSettingsDialog : BaseModalDialog
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ProjectContainerSettingsDialog" /> class.
        /// </summary>
        public ProjectContainerSettingsDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets the cancel flag, when cancel button was pressed
        /// </summary>
        /// <param name="sender">object of the dialog</param>
        /// <param name="e">Routed event arguments.</param>
        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            // Cancel only raises the close flag; the base dialog decides what closing means.
            this.CloseDialog = true;
        }

        /// <summary>
        /// Handles the click of the delete button of a simulation box.
        /// </summary>
        /// <param name="sender">sender</param> 
        /// <param name="e">Routed Event Arguments</param>
        private void BtnDelete_OnClick(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 오른쪽 마우스를 누를 경우 이벤트 핸들러
        /// </summary>
        /// <param name="sender">sender</param> 
        /// <param name="e">Routed Event Arguments</param>
        private void SimulationBoxPreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // If user tries to edit while using the right click, the user should not have the edit box appear.
            // Instead, preview only context menu should appear.  
            e.Handled = true;
        }

        private void ExpressionsGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handle the Ctrl+C command over the multi selected cell in the DataGrid of Container Preferences.
            if (e.Key == Key.C && Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control)
            {
                // Ctrl+C is only taken over here when the dialog's data context is a
                // ProjectSettingsDialogViewModel whose container preference view model is set.
                var containerPreferenceDialogViewModel = (this.DataContext as ProjectSettingsDialogViewModel).ContainerPrefDialogViewModel;
                // This branch runs only when more than one expression is selected and the
                // selection count equals ExpressionItemsCount. With 1 of 1, or 2 of 5 selected,
                // the key goes on to the grid's default copy.
                if (containerPreferenceDialogViewModel != null
                    && containerPreferenceDialogViewModel.SelectedExpressions.Count > 1
                    && containerPreferenceDialogViewModel.SelectedExpressions.Count == containerPreferenceDialogViewModel.ExpressionItemsCount)
                {
                    // If there is at least one selected expression with error, the Ctrl+C command will be disabled.
                    if (containerPreferenceDialogViewModel.SelectedExpressions.Cast<ContainerPreferenceViewModel>().Any(x => x.HasErrors))
                    {
                        // The key is left unhandled here, so the grid still receives Ctrl+C when
                        // any selected expression has errors.
                        return;
                    }

                    // We create the command dynamically because the copy is of generic type.
                    var keyInputGesture = new KeyInputGesture(KeyData.C) { Modifiers = FoundationEssentials.Commands.ModifierKeys.Control };
                    // The first selected expression serves as the reference object, and the whole
                    // selection is handed over as the list to copy.
                    var clientMultiselectionCommand = containerPreferenceDialogViewModel.Frame.DomainObjectService.GetClientMultiselectionCommandForKeyInput(containerPreferenceDialogViewModel.SelectedExpressions[0], containerPreferenceDialogViewModel.SelectedExpressions.ToList(), null, keyInputGesture);
                    if (clientMultiselectionCommand != null)
                    {
                        clientMultiselectionCommand.Execute(null);
                    }

                    // The key is marked handled even if no command came back, so the grid never
                    // adds its own copy on top of the multiselection copy.
                    e.Handled = true;
                }
            }
        }
    }
}
