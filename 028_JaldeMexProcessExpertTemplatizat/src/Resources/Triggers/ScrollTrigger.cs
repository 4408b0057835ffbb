using System.Windows;
using System.Windows.Interactivity;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.Utilities;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Triggers
{
    /// <summary>
    /// The scroll trigger
    /// </summary>
    public class ScrollTrigger : TriggerBase<FrameworkElement>
    {
        private Grid hookedGrid;

        #region Overridden methods

        /// <summary>
        /// Called after the trigger is attached to an AssociatedObject.
        /// </summary>
        protected override void OnAttached()
        {
            base.AssociatedObject.Loaded += OnAssociatedObjectLoaded;
            base.AssociatedObject.Unloaded += OnAssociatedObjectUnLoaded;
        }

        /// <summary>
        /// Called when the trigger is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        protected override void OnDetaching()
        {
            base.AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
            base.AssociatedObject.Unloaded -= OnAssociatedObjectUnLoaded;
            base.OnDetaching();
        }

        /// <summary>
        /// Occured when the associated object loaded
        /// </summary>
        protected void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            // Scroll bars are found in the graph's first Grid, so hooking has to wait until the
            // visual tree is loaded.
            YGraphTemplatizationControl yGraphTemplatizationControl = GetGraph();
            if (yGraphTemplatizationControl != null)
            {
                // Only direct children of that Grid are searched; scroll bars nested deeper are
                // not hooked.
                Grid yGraphGrid = VisualTreeHelperEx.FindVisualChild<Grid>(yGraphTemplatizationControl);
                hookedGrid = yGraphGrid;

                foreach (object scrollBar in yGraphGrid.Children)
                {
                    ScrollBar sb = scrollBar as ScrollBar;
                    if (sb != null)
                        sb.ValueChanged += OnScrollValueChanged;
                }
            }
        }


        /// <summary>
        /// Occured when the associated object unloaded
        /// </summary>
        protected void OnAssociatedObjectUnLoaded(object sender, RoutedEventArgs e)
        {
            // Uses the grid found at load time to unhook the same handlers so the graph's scroll bars
            // do not keep this trigger alive.
            Grid yGraphGrid = hookedGrid;
            if (yGraphGrid != null)
            {
                hookedGrid = null;

                foreach (object scrollBar in yGraphGrid.Children)
                {
                    ScrollBar sb = scrollBar as ScrollBar;
                    if (sb != null)
                        sb.ValueChanged -= OnScrollValueChanged;
                }
            }
        }

        /// <summary>
        /// Actions run on every scroll change when no graph is found; otherwise they are skipped
        /// while the graph reports IsScrolling.
        /// </summary>
        private void OnScrollValueChanged(object sender, RoutedEventArgs e)
        {
            YGraphTemplatizationControl yGraphTemplatizationControl = GetGraph();

            if (yGraphTemplatizationControl == null)
            {
                InvokeActions(e.OriginalSource);
                return;
            }

            if (!yGraphTemplatizationControl.IsScrolling)
            {
                InvokeActions(e.OriginalSource);
            }
        }

        /// <summary>
        /// Returns the YGraph from the decorator
        /// </summary>
        /// <returns></returns>
        private YGraphTemplatizationControl GetGraph()
        {
            // Null when the associated object is not inside a YGraphTemplatizationControl.
            YGraphTemplatizationControl yGraphTemplatizationControl = null;

            // we start the visual tree walk from the decorator and we search for the YGraph in the parents
            for (DependencyObject o = AssociatedObject; o != null; o = VisualTreeHelper.GetParent(o))
            {
                if (o is YGraphTemplatizationControl)
                {
                    yGraphTemplatizationControl = o as YGraphTemplatizationControl;
                    break;
                }
            }
            return yGraphTemplatizationControl;
        }

        #endregion Overridden methods
    }
}
