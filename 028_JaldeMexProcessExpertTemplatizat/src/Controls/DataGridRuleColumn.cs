/*
 * DataGrid template column that builds each cell's element in code from its Binding string. The
 * value "Identifier" gives a ValidatedElement bound to the whole row item, any other non-empty
 * value gives a CheckBox bound to that path on the row, and a null or empty Binding gives no
 * element. ContentStyle is applied to whichever element is made, while MouseOverColumn is only
 * stored here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class DataGridRuleColumn : DataGridTemplateColumn
    {
        /// <summary>
        /// Binding is a plain string path rather than a WPF BindingBase, so it can be compared with
        /// "Identifier" and used to build a new Binding for each cell.
        /// </summary>
        public static readonly DependencyProperty BindingProperty = DependencyProperty.Register("Binding",
                                                                        typeof(string),
                                                                        typeof(DataGridRuleColumn),
                                                                        new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ContentStyleProperty = DependencyProperty.Register("ContentStyle",
                                                                        typeof(Style),
                                                                        typeof(DataGridRuleColumn),
                                                                        new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty MouseOverColumnProperty = DependencyProperty.Register("MouseOverColumn",
                                                                        typeof(bool),
                                                                        typeof(DataGridRuleColumn),
                                                                        new FrameworkPropertyMetadata(false));
        public string Binding
        {
            get { return (string)this.GetValue(BindingProperty); }
            set { this.SetValue(BindingProperty, value); }
        }

        public Style ContentStyle
        {
            get { return (Style)this.GetValue(ContentStyleProperty); }
            set { this.SetValue(ContentStyleProperty, value); }
        }

        public bool MouseOverColumn
        {
            get { return (bool)this.GetValue(MouseOverColumnProperty); }
            set { this.SetValue(MouseOverColumnProperty, value); }
        }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            // The comparison is exact and case-sensitive, so "identifier" falls through and
            // produces a CheckBox.
            if (Binding == "Identifier")
            {
                return GenerateHeaderCellElement(dataItem);
            }
            else
                if (!string.IsNullOrEmpty(Binding))
                {
                    return GenerateValueCellElement(dataItem);
                }

            // When Binding is null or empty, the cell is left without content.
            return null;
        }

        private FrameworkElement GenerateValueCellElement(object dataItem)
        {
            var content = new CheckBox
            {
                Style = ContentStyle
            };

            // The row item is the Source and Binding is the path, so with Binding "Rule1" the
            // CheckBox's DataContext becomes dataItem.Rule1, one-way, and bindings inside
            // ContentStyle resolve against that value.
            content.SetBinding(FrameworkElement.DataContextProperty, new Binding(Binding)
            {
                Source = dataItem,
                Mode = BindingMode.OneWay
            });

            return content;
        }

        private FrameworkElement GenerateHeaderCellElement(object dataItem)
        {
            var content = new ValidatedElement
            {
                Style = ContentStyle
            };

            // No path is given, so the DataContext is the row item itself.
            content.SetBinding(FrameworkElement.DataContextProperty, new Binding
            {
                Source = dataItem,
                Mode = BindingMode.OneWay
            });

            return content;
        }
    }
}
