/*
 * Port editor that adds a double PathStyle dependency property and reports its own DataContext as
 * its port context.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class GraphPort : PortEditor
    {
        #region Dependency Properties

        /// <summary>
        /// Registered with a double type and a zero default.
        /// </summary>
        public static readonly DependencyProperty PathStyleProperty =
            DependencyProperty.Register("PathStyle", typeof(double), typeof(GraphPort), new FrameworkPropertyMetadata(0.0));

        #endregion

        #region Properties

        public double PathStyle
        {
            get { return (double)GetValue(PathStyleProperty); }
            set { SetValue(PathStyleProperty, value); }
        }

        /// <summary>
        /// Whatever DataContext holds, including null, is returned, so the port context follows the
        /// data bound to the control.
        /// </summary>
        public override object PortContext
        {
            get { return DataContext; }
        }

        #endregion
    }

}
