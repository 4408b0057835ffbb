/*
 * A grid that, on its first Load only, records the RadPaneGroup instances among its descendants
 * and then unhooks that handler. When its Tag changes to a value whose text is "True", it hands
 * the recorded groups to DockingBehavior.RemovePanes and empties the list, so a later "True"
 * passes an empty list.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Controls.Docking.Behaviors;
using Telerik.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class TemplateBrowserGrid : Grid
    {
        private readonly List<RadPaneGroup> radPandGroups = new List<RadPaneGroup>();

        public TemplateBrowserGrid()
        {
            Loaded += TemplateBrowserGridLoaded;
        }

        private void TemplateBrowserGridLoaded(object sender, RoutedEventArgs e)
        {
            radPandGroups.AddRange(this.ChildrenOfType<RadPaneGroup>());
            Loaded -= TemplateBrowserGridLoaded;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (Tag != null && e.Property.Name == "Tag" && Tag.ToString() == "True")
            {
                DockingBehavior.RemovePanes(radPandGroups);
                radPandGroups.Clear();
            }

            base.OnPropertyChanged(e);
        }
    }
}
