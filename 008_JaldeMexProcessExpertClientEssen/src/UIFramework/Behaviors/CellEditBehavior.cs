using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Behaviors
{
    /// <summary>
    /// Attached behavior for CellEditBehavior
    /// </summary>
    public static class CellEditBehavior
    {

        /// <summary>
        /// Attached dependency property CellEditBehavior
        /// </summary>
        public static readonly DependencyProperty CellEditBehaviorProperty =
            DependencyProperty.RegisterAttached("CellEditBehavior",
            typeof(bool),
            typeof(CellEditBehavior),
            new PropertyMetadata(false, OnCellEditChanged));

        /// <summary>
        /// Turning the value on binds the cell's BeginEditing to DataContext.BeginEditing; turning
        /// it off does not remove the binding.
        /// </summary>
        private static void OnCellEditChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var element = (FrameworkElement)dependencyObject;

            //Applies only to DataContext which is a subclass of IViewModel
            if (!(element.DataContext is IViewModel))
            {
                return;
            }

            //create Binding for BeginEditing property
            var beginEditBinding = new Binding
            {
                Path = new PropertyPath("DataContext.BeginEditing"),
                Mode = BindingMode.OneWay,
                Source = dependencyObject
            };

            BindingOperations.SetBinding(element, CellBeginEditingBehavior.BeginEditingProperty, beginEditBinding);
        }

        /// <summary>
        /// SetCellEditBehavior method for property CellEditBehaviorProperty
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static void SetCellEditBehavior(DependencyObject element, bool value)
        {
            element.SetValue(CellEditBehaviorProperty, value);
        }


        /// <summary>
        /// GetCellEditBehavior method for the propery CellEditBehaviorProperty
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [AttachedPropertyBrowsableForType(typeof(FrameworkElement))]
        public static bool GetCellEditBehavior(DependencyObject element)
        {
            return (bool)element.GetValue(CellEditBehaviorProperty);
        }
    }
}
