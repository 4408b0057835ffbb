// Stands in for the outside WPF control suite (its property grid), written from the project's callers:
// a property grid that keeps its item and its property definitions.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace Telerik.Windows.Controls
{
    /// <summary>Shows the properties of <see cref="Item"/>, one per property definition.</summary>
    public class RadPropertyGrid : Control
    {
        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register(
            "Item", typeof(object), typeof(RadPropertyGrid), new PropertyMetadata(null));

        public static readonly DependencyProperty PropertyDefinitionsProperty = DependencyProperty.Register(
            "PropertyDefinitions", typeof(PropertyDefinitionCollection), typeof(RadPropertyGrid), new PropertyMetadata(null));

        public RadPropertyGrid()
        {
            // The definitions start empty and stay so until callers add some, and setting Item
            // adds none; the library by default generates a definition for each public property of
            // the item.
            PropertyDefinitions = new PropertyDefinitionCollection();
        }

        public object Item { get { return GetValue(ItemProperty); } set { SetValue(ItemProperty, value); } }

        public PropertyDefinitionCollection PropertyDefinitions
        {
            get { return (PropertyDefinitionCollection)GetValue(PropertyDefinitionsProperty); }
            set { SetValue(PropertyDefinitionsProperty, value); }
        }
    }
}

namespace Telerik.Windows.Controls.Data.PropertyGrid
{
    /// <summary>One row of a property grid: what it binds to and how it is labelled and edited.</summary>
    public class PropertyDefinition : DependencyObject
    {
        public static readonly DependencyProperty DisplayNameProperty = Register("DisplayName", typeof(string), null);
        public static readonly DependencyProperty GroupNameProperty = Register("GroupName", typeof(string), null);
        public static readonly DependencyProperty DescriptionProperty = Register("Description", typeof(string), null);
        public static readonly DependencyProperty IsReadOnlyProperty = Register("IsReadOnly", typeof(bool), false);
        public static readonly DependencyProperty VisibilityProperty = Register("Visibility", typeof(Visibility), Visibility.Visible);
        public static readonly DependencyProperty EditorTemplateProperty = Register("EditorTemplate", typeof(DataTemplate), null);

        private static DependencyProperty Register(string name, System.Type type, object defaultValue)
        {
            return DependencyProperty.Register(name, type, typeof(PropertyDefinition), new PropertyMetadata(defaultValue));
        }

        public Binding Binding { get; set; }

        public string DisplayName { get { return (string)GetValue(DisplayNameProperty); } set { SetValue(DisplayNameProperty, value); } }

        public string GroupName { get { return (string)GetValue(GroupNameProperty); } set { SetValue(GroupNameProperty, value); } }

        public string Description { get { return (string)GetValue(DescriptionProperty); } set { SetValue(DescriptionProperty, value); } }

        public bool IsReadOnly { get { return (bool)GetValue(IsReadOnlyProperty); } set { SetValue(IsReadOnlyProperty, value); } }

        public Visibility Visibility { get { return (Visibility)GetValue(VisibilityProperty); } set { SetValue(VisibilityProperty, value); } }

        public DataTemplate EditorTemplate { get { return (DataTemplate)GetValue(EditorTemplateProperty); } set { SetValue(EditorTemplateProperty, value); } }
    }

    public class PropertyDefinitionCollection : System.Collections.ObjectModel.ObservableCollection<PropertyDefinition>
    {
    }
}
