/*
 * Modal dialog that shows a detail text and a part list from which a save location is chosen. The
 * constructor fills in the detail, hooks list selection so the chosen item is scrolled into view,
 * and puts keyboard focus on Cancel. Result stays Cancel unless the OK handler runs before
 * OnDialogClosed.
 */
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    ///     Dialog to provide an interface to choose a destination to import a work area part
    /// </summary>
    public partial class SaveLocationDialog : BaseModalDialog, ICommonDialog
    {
        private MessageBoxResult result = MessageBoxResult.Cancel;

        public string CommandHeader
        {
            get { return Strings.SelectTemplateLocation; }
        }

        public IList<object> AssociatedTargets { get; set; }

        public override MessageBoxResult Result
        {
            get { return result; }
        }

        public SaveLocationDialog(string detail)
        {
            InitializeComponent();
            PartDetail.Text = detail;
            PartList.SelectionChanged += SelectionChanged;
            CancelButton.Focus();
        }

        /// <summary>
        /// Only newly added items matter here. A change that just deselects leaves AddedItems
        /// empty, so nothing scrolls. When several items are added at once, only the first is
        /// scrolled to.
        /// </summary>
        private void SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            if (e.AddedItems.Any())
            {
                PartList.ScrollIntoViewAsync(e.AddedItems[0], null);
            }
        }

        private void WindowOk(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.OK;
            OnDialogClosed();
        }

        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            OnDialogClosed();
        }
    }
}
