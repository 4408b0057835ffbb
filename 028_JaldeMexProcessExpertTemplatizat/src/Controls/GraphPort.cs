using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class GraphPort : PortEditor
    {
        #region Dependency Properties

        /// <summary>
        /// Registered with a Style type and a null default.
        /// </summary>
        public static readonly DependencyProperty PathStyleProperty =
            DependencyProperty.Register("PathStyle", typeof(Style), typeof(GraphPort), new FrameworkPropertyMetadata(null));

        #endregion

        #region Properties

        public double PathStyle
        {
            get { return (double)GetValue(PathStyleProperty); }
            set { SetValue(PathStyleProperty, value); }
        }

        /// <summary>
        /// The port context is always the current DataContext, so it changes whenever DataContext
        /// changes.
        /// </summary>
        public override object PortContext
        {
            get { return DataContext; }
        }

        #endregion
    }

}
