namespace JaldeMex.ProcessExpert
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The header panel of a tab control: the tab headers side by side; those that no longer fit
    /// are left out (the control's drop-down lists every tab).
    /// </summary>
    public class VirtualizingTabPanel : Panel
    {
        protected override Size MeasureOverride(Size availableSize)
        {
            double width = 0, height = 0;
            foreach (UIElement child in InternalChildren)
            {
                child.Measure(new Size(double.PositiveInfinity, availableSize.Height));
                width += child.DesiredSize.Width;
                height = Math.Max(height, child.DesiredSize.Height);
            }

            return new Size(double.IsInfinity(availableSize.Width) ? width : Math.Min(width, availableSize.Width), height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            double x = 0;
            foreach (UIElement child in InternalChildren)
            {
                var width = child.DesiredSize.Width;
                if (x + width > finalSize.Width)
                {
                    // Out of room: the header is given no space.
                    child.Arrange(new Rect(x, 0, 0, 0));
                    continue;
                }

                child.Arrange(new Rect(x, 0, width, finalSize.Height));
                x += width;
            }

            return finalSize;
        }
    }
}
