/*
 * A control with no logic of its own that exposes two dependency properties for its template or
 * bindings: IsFiltered, false by default, and Description, an empty string by default.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class GraphNodeHeader : Control
    {
        /// <summary>
        /// Being a dependency property, IsFiltered can be bound or styled; the false default
        /// applies until a value is set.
        /// </summary>
        public static readonly DependencyProperty IsFilteredProperty =
          DependencyProperty.Register("IsFiltered", typeof(Boolean), typeof(GraphNodeHeader), new UIPropertyMetadata(false));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(String), typeof(GraphNodeHeader), new UIPropertyMetadata(String.Empty));

        public bool IsFiltered
        {
            get { return (bool)GetValue(IsFilteredProperty); }
            set { SetValue(IsFilteredProperty, value); }
        }

        public String Description
        {
            get { return (String)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }
    }
}
