namespace JaldeMex.ProcessExpert.TopologyWorkArea.Controls
{
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Marks mouse down, move and up as handled and skips the base handlers, so these events stop
    /// bubbling past this control.
    /// </summary>
    public class MouseHandledControl : Control
    {
        /// <summary>
        /// Handles the <see cref="E:MouseDown" /> event.
        /// </summary>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Handles the <see cref="E:MouseMove" /> event.
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Handles the <see cref="E:MouseUp" /> event.
        /// </summary>
        /// <param name="e">The <see cref="MouseButtonEventArgs" /> instance containing the event data.</param>
        protected override void OnMouseUp(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
