/*
 * Checks the text of Address-bound text boxes in a property grid when they lose focus. A key press
 * inside a text box whose Text binding resolves to a source property named Address hooks a
 * one-shot LostFocus handler. When focus leaves, that handler parses the text as an integer, shows
 * either the address hint or the parsed number as the tooltip, and then unhooks itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class BoardPropertiesGrid : BasePropertyGrid
    {
        public BoardPropertiesGrid()
        {
            PreviewKeyDown += BoardPropertiesGridPreviewKeyDown;
        }

        /// <summary>
        /// True for anything int.TryParse accepts, such as "42" or "-3"; false for "", "1.5" or
        /// "99999999999", which overflows Int32.
        /// </summary>
        private static bool ValidBoardAddress(string address)
        {
            int value;
            if (int.TryParse(address, out value))
                return true;
            return false;
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = (TextBox)sender;
            if (textBox != null)
            {
                if (!ValidBoardAddress(textBox.Text))
                {
                    textBox.ToolTip = VjcTextResources.AddressTooltip;
                    // A zero-length selection at the end of the text leaves the caret after the
                    // last character.
                    textBox.Select(textBox.Text.Length, 0);
                }
                else
                {
                    textBox.ToolTip = System.Convert.ToInt32(textBox.Text);
                }
                textBox.LostFocus -= OnLostFocus;
            }
        }

        private void BoardPropertiesGridPreviewKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            var propertyGrid = (BasePropertyGrid)sender;
            var eventElement = (FrameworkElement)keyEventArgs.OriginalSource;
            var bindingExpression = eventElement.GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression != null && 
                string.Equals(bindingExpression.ResolvedSourcePropertyName, "Address"))
            {
                eventElement.LostFocus += OnLostFocus;
            }
        }
    }
}
