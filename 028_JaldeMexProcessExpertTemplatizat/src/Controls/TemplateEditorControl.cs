/*
 * Control that records every RadPaneGroup among its descendants on first load. When Tag becomes
 * null or its text is "True", it removes those panes through DockingBehavior.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Controls.Docking.Behaviors;
using Telerik.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class TemplateEditorControl : Control
    {
        private readonly List<RadPaneGroup> radPaneGroups = new List<RadPaneGroup>();

        public TemplateEditorControl()
        {
            Loaded += TemplateEditorControlLoaded;
        }

        private void TemplateEditorControlLoaded(object sender, RoutedEventArgs e)
        {
            radPaneGroups.AddRange(this.ChildrenOfType<RadPaneGroup>());
            // Unsubscribing means the groups are collected only on the first Loaded, so later
            // reloads add no duplicates.
            Loaded -= TemplateEditorControlLoaded;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property.Name == "Tag")
            {
                if (Tag == null || Tag.ToString() == "True")
                {
                    DockingBehavior.RemovePanes(radPaneGroups);
                    // The list is cleared afterwards, so a second qualifying Tag change removes
                    // nothing again.
                    radPaneGroups.Clear();
                }
            }
            
            base.OnPropertyChanged(e);
        }

    }
}
