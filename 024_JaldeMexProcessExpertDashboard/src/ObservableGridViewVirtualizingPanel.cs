/*
 * Extends the Telerik grid virtualizing panel to raise ChildrenChanged on every arrange pass while
 * IsVirtualizing is true.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.Dashboard
{
    public class ObservableGridViewVirtualizingPanel : GridViewVirtualizingPanel
    {
        public bool IsVirtualizing { get; set; }
        public event EventHandler ChildrenChanged;

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (IsVirtualizing)
            {
                // The event fires before base.ArrangeOverride, so handlers run ahead of this
                // pass's arrangement.
                OnChildrenChanged();
            }
            return base.ArrangeOverride(finalSize);
        }

        private void OnChildrenChanged()
        {
            if (ChildrenChanged != null)
            {
                ChildrenChanged(this, new EventArgs());
            }
        }
    }
}
