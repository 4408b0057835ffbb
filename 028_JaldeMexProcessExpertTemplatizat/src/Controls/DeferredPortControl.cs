/*
 * Graph port control that widens itself to fit its alias text. It subscribes to its view model's
 * PropertyChanged on Loaded and unsubscribes on Unloaded. An Alias change reads the alias from
 * whichever of three deferred view model types is the DataContext, while each key release inside a
 * TextBox uses that box's current text. Either path measures the text in Arial at size 11 and
 * reapplies the port style with a width of 52 plus the measured width and a height of 21. Left
 * clicks are taken over to toggle or replace the graph selection.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls.Localization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using yWorks.Geometry;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    /// <summary>
    /// Port used in VM
    /// </summary>
    public class DeferredPortControl : GraphPortControl
    {
        /// <summary>
        /// Base size before the alias width is added; only Width grows with the text.
        /// </summary>
        private readonly SizeD defaultSize = new SizeD(52, 21);
        private readonly string fontFamily = "Arial";
        private readonly int fontSize = 11;

        public DeferredPortControl(YBaseGraph graph)
          : base(graph)
        {
            IsOverlappingEffectDisable = true;

         
            StyleKey = "DeferredPortControlStyle";

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                (DataContext as ViewModelBase).PropertyChanged -= OnPropertyChanged;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Ctrl+click on a selected port deselects it. Any other click selects it, and without
            // Ctrl every other graph item is unselected first, so Ctrl adds to the selection while
            // a plain click replaces it.
            if (ItemSelected && Keyboard.Modifiers == ModifierKeys.Control)
            {
                ItemSelected = false;
            }
            else
            {
                if (Keyboard.Modifiers != ModifierKeys.Control)
                {
                    var editor = (YBaseGraph)BaseGraph;
                    editor.SelectionManager.UnselectAllGraphItems(false, false, true);
                }

                ItemSelected = true;
            }
            // Marking the event handled keeps the click from bubbling to parent elements.
            e.Handled = true;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModelBase).PropertyChanged += OnPropertyChanged;

            // Focus is taken only when the graph's ContentLoaded flag is already set.
            if (((YBaseGraph)BaseGraph).ContentManager.ContentLoaded)
            {
                Focus();
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Alias")
            {
                UpdateDeferredPortStyle(GetAliasValue());
            }
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            // Key releases inside an inner TextBox resize the port from the text as typed, without
            // waiting for an Alias change notification.
            var textBox = e.OriginalSource as System.Windows.Controls.TextBox;
            if (textBox != null)
            {
                UpdateDeferredPortStyle(textBox.Text);
            }

            base.OnPreviewKeyUp(e);
        }

        private void UpdateDeferredPortStyle(string alias)
        {
            YPortBase portBase = ((YBaseGraph)BaseGraph).GraphItemsMapper.GetPortBase(Item);
            // Nothing is resized when the mapper has no port base for this item.
            if (portBase != null)
            {
                PortControlStyleBase portControlStyleBase = Item.Style as PortControlStyleBase;
                // Example: an alias measuring 30 wide gives a size of 82 by 21, and a null alias
                // keeps 52 by 21.
                SizeD sizeD = new SizeD(defaultSize.Width + GetTextLength(alias), defaultSize.Height);
                portBase.ApplyPortStyle(portControlStyleBase, sizeD);
            }
        }

        private double GetTextLength(string text)
        {
            double final = 0;
            if (text != null)
            {
                FormattedText formattedText = new FormattedText(text,
                                                                CultureInfo.CurrentCulture,
                                                                FlowDirection.LeftToRight,
                                                                new Typeface(fontFamily),
                                                                fontSize,
                                                                Brushes.Black);
                final = formattedText.Width;
            }

            return final;
        }

        private string GetAliasValue()
        {
            // Any other DataContext type yields an empty alias, which measures zero and leaves the
            // port at its default width.
            string aliasValue = string.Empty;
            var obj = DataContext;

            var literalPort = obj as GraphDeferredParameterViewModel;
            if (literalPort != null)
            {
                aliasValue = literalPort.Alias;
            }
            else
            {
                var deferredPort = obj as GraphDeferredPortViewModel;
                if (deferredPort != null)
                {
                    aliasValue = deferredPort.Alias;
                }
                else
                {
                    var deferredSelection = obj as GraphDeferredSelectionViewModel;
                    if (deferredSelection != null)
                        aliasValue = deferredSelection.Alias;
                    else
                        aliasValue = string.Empty;
                }
            }

            return aliasValue;
        }

    }
}
