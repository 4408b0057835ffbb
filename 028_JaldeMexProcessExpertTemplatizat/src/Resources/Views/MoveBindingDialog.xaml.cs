/*
 * Modal dialog for choosing where a binding is moved. Its result starts as Cancel and turns to OK
 * only in the OK handler. Both handlers then call OnDialogClosed, so whoever shows the dialog
 * reads Result after it closes to tell a confirm from a dismiss.
 */
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    ///     Dialog to provide an interface to choose a destination to move a binding
    /// </summary>
    public partial class MoveBindingDialog : BaseModalDialog, ICommonDialog
    {
        /// <summary>
        /// The Cancel default covers any close that never passes through the OK handler.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.Cancel;

        public MoveBindingDialog()
        {
            InitializeComponent();
        }

        public string CommandHeader
        {
            get { return CommonResources.Resources.TextResources.MoveBinding; }
        }

        public IList<object> AssociatedTargets { get; set; }

        private void WindowOk(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.OK;
            OnDialogClosed();
        }

        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            OnDialogClosed();
        }

        public override MessageBoxResult Result
        {
            get { return result; }
        }
    }
}
