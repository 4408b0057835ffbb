using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    /// <summary>
    /// This class attempts to compute the width of cell it uses the font name and font size for
    /// computing the width of the string
    /// </summary>
    public class TextToWidthConverter : IValueConverter
    {
        /// <summary>
        /// maxWidth when single connector is maximum 150
        /// </summary>
        private const int MaxWidthWhenSingleConnector = 150;

        /// <summary>
        /// maxWidth when more then one connector
        /// because there will be expand collapse button max width will be 130 to accomodate button also
        /// </summary>
        private const int MaxWidthWhenMultipleConnector = 130;

        /// <summary>
        /// Line between two connector
        /// </summary>
        private const int LineBetweenConnectorAndPortWidth = 30;

        /// <summary>
        /// Expand and collapse button Width
        /// </summary>
        private const int ExpandCollapseButtonWidth = 24;

        /// <summary>
        /// Main grid connector id
        /// </summary>
        private const string ConnectorGridId = "MainGridd";

        /// <summary>
        /// Grid id where only line between the connector is present
        /// </summary>
        private const string InvisibleColumnId = "InVisibleColumn";

        /// <summary>
        /// This is assign when there are multiple connector and need to add expand collapse button also
        /// </summary>
        private const string ConnectorWithToggleButton = "VisibleConnector";

        /// <summary>
        /// name of the font
        /// </summary>
        private const string FontFamily = "Arial";

        /// <summary>
        /// size of the string
        /// </summary>
        private const int FontSize = 11;

        /// <summary>
        /// disaply minimum connector width
        /// </summary>
        private const int MinSize = 50;

        /// <summary>
        /// This method attmepts to convert string to their required width it uses the graphic
        /// method to compute the width of the string by providing font name and font size.on the basis of the width
        /// thye it changes as per the parameter
        /// </summary>
        /// <param name="value">
        /// gets the dependency binding it can source path collection or destination path collection on the basis
        /// of their dependency count
        /// </param>
        /// <param name="targetType">
        /// target acccount will be width to be change
        /// </param>
        /// <param name="parameter">
        /// parameter assign on binding to indicate the grid name on the basis of the grid name it decides the width
        /// </param>
        /// <param name="culture">
        /// culture info of the device
        /// </param>
        /// <returns>
        /// returns the width of the grid or cell on the basis of the parameter
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Zero is returned while the bindings are not ready, so the column collapses instead
            // of throwing.
            var finalSize = 0.0f;

            // A value that is not this collection type gives null here, and is treated as not
            // ready.
            var bindings = value as ObservableCollection<GraphConnectorViewModel>;

            // An empty collection also means there is no text to measure yet.
            if (parameter == null || bindings == null || bindings.Count == 0)
            {
                // first stage of bindings when these are not initialized
                finalSize = 0.0f;
            }
            else
            {
                var longestText = string.Empty;

                // gets either destination or source collection
                var isDestination = bindings.First().IsDestinationConnector;
                // A single connector has no expand/collapse button, so it gets the wider 150 cap
                // and no button width.
                if (bindings.Count == 1)
                {
                    // gets single destination or source full path
                    // call function for getting the size
                    longestText = isDestination ? bindings.First().DestinationFullPath : bindings.First().SourceFullPath;
                    // The incoming finalSize is always overwritten inside GetSize, so passing it
                    // only satisfies the signature.
                    finalSize = this.GetSize(finalSize, longestText, parameter.ToString(), MaxWidthWhenSingleConnector, 0);
                }
                else
                {
                    // retrieves the longest path
                    longestText = isDestination ? bindings.OrderByDescending(binding => binding.DestinationFullPath.Length).First().DestinationFullPath
                    : bindings.OrderByDescending(binding => binding.SourceFullPath.Length).First().SourceFullPath;

                    // call function for getting the size
                    finalSize = this.GetSize(finalSize, longestText, parameter.ToString(), MaxWidthWhenMultipleConnector, ExpandCollapseButtonWidth);
                }
            }

            // The width is returned as a float; WPF converts it for a double target through the
            // binding.
            return finalSize;
        }

        /// <summary>
        /// This is utility function to change the width on the basis of the parameter
        /// it uses the graphics for measuring the string width and gives size of the cell or grid
        /// </summary>
        /// <param name="size">
        /// triggered by parameter
        /// </param>
        /// <param name="longestText">
        /// full path of the string
        /// </param>
        /// <param name="parameter">
        /// grid name
        /// </param>
        /// <param name="maxSize">
        /// maximum size allowed to grid
        /// </param>
        /// <param name="expandCollapseWidth">
        /// more then one connector the button for expand and collapse button is provided
        /// </param>
        private float GetSize(float size, string longestText, string parameter, int maxSize, int expandCollapseWidth)
        {
            // creats the instance to graphics so as to perform the action for measureing the
            // text lengh and provide it the name and font style
            using (Graphics gfx = Graphics.FromImage(new Bitmap(1, 1)))
            {
                // assign the longest only added becuause in converter some length doesnt match the
                // so we remove the last cause the size to update exactlly
                size = gfx.MeasureString(longestText.Remove(longestText.Length - 1), new Font(FontFamily, FontSize, FontStyle.Regular, GraphicsUnit.Point)).Width;
            }

            // chaneg the size on the basis of the parameter
            // If size is greater than the maximum size allowed assign the max size
            if (size > maxSize)
            {
                // Clamping keeps the column within 50 to maxSize before any extras are added. For
                // example, text measuring 200 with multiple connectors becomes 130, and text
                // measuring 20 becomes 50.
                size = maxSize;
            }
            else if (size <= MinSize)
            {
                // if size is smaller than minimum display size gives to cell some minimum size
                size = MinSize;
            }

            // Any parameter other than the three grid ids gives zero width.
            var finalsize = 0.0f;

            // assign the size as per the grid or cell if it is main grid assign simply the size of the cel
            // i need to get this because port is on opposite direction to display this properly
            // it is added if double click happens connector line is add with some space

             // grid
            if (parameter == ConnectorGridId)
            {
                // The main grid gets only the clamped text width.
                finalsize = size;
            }
            // line between the connector
            else if (parameter == InvisibleColumnId)
            {
                // The invisible column adds the 30 wide connector line and the button width. With
                // multiple connectors and text clamped to 130, this gives 130 + 30 + 24 = 184.
                finalsize = size + LineBetweenConnectorAndPortWidth + expandCollapseWidth;
            }

             // cell
            else if (parameter == ConnectorWithToggleButton)
            {
                // The toggle cell adds only the button width, so 130 + 24 = 154 with multiple
                // connectors, or the bare size with a single connector.
                finalsize = size + expandCollapseWidth;
            }
            else
            {
                // Unknown grid names collapse to zero rather than guess a width.
                finalsize = 0.0f;
            }

            // Measuring drops the last character of the path, so a one-character path is measured
            // as an empty string and then lifted to the 50 minimum. An empty path makes Remove
            // throw.
            return finalsize;
        }

        /// <summary>
        /// This is counter part of the convert if convert goes to model but not used
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
