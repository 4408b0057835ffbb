/*
 * Code-behind for a modal dialog that reports a result back to its caller. Invoked stores the
 * chosen MessageBoxResult and then closes the dialog, while WindowCancel closes it without
 * changing the result. Result exposes the stored value, which stays Cancel unless Invoked ran
 * first.
 */
using System.Windows;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using Strings = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// Interaction logic for item not found dialog.
    /// </summary>
    public partial class ItemNotFoundDialog : BaseModalDialog, IModalDialogFeedback, ICommonDialog, IBaseDialog, IModalDialog
    {
        /// <summary>
        /// Defaults to Cancel, so closing by any route other than Invoked reports Cancel.
        /// </summary>
        private MessageBoxResult itemNotFoundDialogResult = MessageBoxResult.Cancel;
        public string CommandHeader
        {
            get
            {
                return Strings.LxxItemNotFound;
            }
        }
        public IList<object> AssociatedTargets { get; set; }

        #region Constructors

        public ItemNotFoundDialog()
        {
            InitializeComponent();
            // Focus is placed on SkipButton right after the XAML loads.
            SkipButton.Focus();
        }

        #endregion

        #region IModalDialogFeedback Members
        public void Invoked(MessageBoxResult result)
        {
            // The result is stored before OnDialogClosed runs, so Result already holds the chosen
            // value by the time the close happens.
            itemNotFoundDialogResult = result;
            OnDialogClosed();
        }

        #endregion


        /// <summary>
        /// Overrides the base Result so that callers read the value stored by Invoked.
        /// </summary>
        public override MessageBoxResult Result
        {
            get
            {
                return itemNotFoundDialogResult;
            }
        }

        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            OnDialogClosed();
        }
    }
}
