/*
 * Runs a modal dialog with an editable grid of enumeration entries and reports OK or Cancel
 * through Result. The OK and Cancel handlers close the parent when it is a Window and then record
 * the matching result. Cell validation rejects empty values and values already present in the
 * grid. A cellEditing flag, set when a cell enters editing and cleared when editing ends, stops
 * Escape from closing the dialog mid-edit.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.GridView.Cells;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// Interaction logic for UcAddEnumerationsDialog.xaml
    /// </summary>
    public partial class UcAddEnumerationsDialog : BaseModalDialog, ICommonDialog
    {
        private MessageBoxResult result;
        /// <summary>
        /// This is true between PreparingCellForEdit and CellEditEnded, and CloseOnEscapePressed
        /// reads it.
        /// </summary>
        private bool cellEditing;

        public string CommandHeader
        {
            get { return Strings.AddEditEnumeration; }
        }

        public IList<object> AssociatedTargets { get; set; }

        public override MessageBoxResult Result
        {
            get { return result; }
        }

        #region Constructors

        public UcAddEnumerationsDialog()
        {
            this.InitializeComponent();

            this.BtnCancel.Focus();
        }

        #endregion

        private void WindowCloseCancel(object sender, RoutedEventArgs e)
        {
            // Close is attempted only when the direct parent is a Window; otherwise just the
            // result is recorded.
            if (Parent is Window)
            {
                ((Window)Parent).Close();
            }
            this.result = MessageBoxResult.Cancel;
        }

        public override void CloseOnEscapePressed()
        {
            // Escape pressed during a cell edit is ignored here instead of closing the dialog.
            if (!this.cellEditing)
            {
                base.CloseOnEscapePressed();
            }
        }

        private void WindowCloseOk(object sender, RoutedEventArgs e)
        {
            if (Parent is Window)
            {
                ((Window)Parent).Close();
            }
            this.result = MessageBoxResult.OK;
        }

        private void GridViewDataControl_OnCellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            // An unchanged value passes before any check, so committing a cell without changing it
            // is never flagged as a duplicate.
            if (Equals(e.NewValue, e.OldValue)) return;

            // A null value, or one whose text is empty, such as a cell cleared to "", is rejected
            // with EmptyField.
            if (e.NewValue == null || string.IsNullOrEmpty(e.NewValue.ToString()))
            {
                e.IsValid = false;
                e.ErrorMessage = Strings.EmptyField;
                return;
            }

            var vmEnums = ((DataControl)sender).ItemsSource as ObservableCollection<EnumerationViewModel>;

            // If the grid's source is not an ObservableCollection of EnumerationViewModel, the
            // duplicate checks are skipped and the value is accepted.
            if (vmEnums == null) return;

            // Enum Update
            if (e.Cell.Column.UniqueName == "EnumValue")
            {
                // The EnumValue column is checked against every row's EnumValue, including rows
                // not being edited.
                if (vmEnums.Any(item => item.EnumValue.Equals(e.NewValue)))
                {
                    e.IsValid = false;
                    e.ErrorMessage = Strings.DuplicateValue;
                    return;
                }
            }

            // string update
            else if (vmEnums.Any(item => item.Name.Equals(e.NewValue)))
            {
                // Every other column is compared with each row's Name, so if a row is already
                // named "Green", typing "Green" elsewhere fails with DuplicateValue.
                e.IsValid = false;
                e.ErrorMessage = Strings.DuplicateValue;
            }
        }

        private void GridViewDataControl_OnCellEndEdit(object sender, GridViewCellEditEndedEventArgs e)
        {
            this.cellEditing = false;
        }

        private void GridViewDataControl_OnPreparingCellForEdit(object sender, GridViewPreparingCellForEditEventArgs e)
        {
            this.cellEditing = true;
        }
    }
}
