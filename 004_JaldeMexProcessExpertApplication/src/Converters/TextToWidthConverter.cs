/*
 * Computes a pixel width for link-editor connector columns from the longest connector path in a
 * bound collection. Convert picks destination or source paths based on the first connector.
 * GetSize then measures the chosen path with GDI+ in 11pt Arial, clamps the result and adds fixed
 * widths chosen by the converter parameter string. Empty or missing input gives width 0, and so
 * does an unknown parameter string.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Converters
{
    public class TextToWidthConverter : IValueConverter
    {
        /// <summary>
        /// These are caps for the measured text. A lone connector may be wider than one of several,
        /// because several connectors also reserve room for the expand/collapse button.
        /// </summary>
        private const int MaxWidthWhenSingleConnector = 150;
        private const int MaxWidthWhenMultipleConnector = 130;
        private const int LineBetweenConnectorAndPortWidth = 30;
        private const int ExpandCollapseButtonWidth = 24;
        private const string ConnectorGridId = "MainGridd";
        private const string InvisibleColumnId = "InVisibleColumn";
        private const string ConnectorWithToggleButton = "VisibleConnector";
        private const string FontFamily="Arial";
        private const int FontSize = 11;
        private const int MinSize = 50;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            float size = 0;
            var connectors = value as ObservableCollection<LinksEditorGraphConnectorViewModel>;
            if (parameter == null || connectors == null || connectors.Count == 0)
                size = 0;
            else
            {
                string connectorsLongestText = string.Empty;
                // The first connector decides for the whole collection whether destination or
                // source paths are measured.
                var areDestinationConnectors = connectors.First().IsDestinationConnector;
                if (connectors.Count == 1)
                {
                    if (areDestinationConnectors) connectorsLongestText = connectors.First().DestinationFullPath;
                    else connectorsLongestText = connectors.First().SourceFullPath;
                    size = GetSize(size, connectorsLongestText, parameter.ToString(), MaxWidthWhenSingleConnector, 0);
                }
                else
                {
                    // With several connectors only the longest path by character count is
                    // measured, which is not always the widest when rendered.
                    if (areDestinationConnectors) connectorsLongestText = connectors.OrderByDescending(binding => binding.DestinationFullPath.Length).First().DestinationFullPath;
                    else connectorsLongestText = connectors.OrderByDescending(binding => binding.SourceFullPath.Length).First().SourceFullPath;
                    size = GetSize(size, connectorsLongestText, parameter.ToString(), MaxWidthWhenMultipleConnector, ExpandCollapseButtonWidth);
                }
            }
            return size;
        }

        private float GetSize(float size, string longestText, string parameter, int maxSize, int expandCollapseWidth)
        {
            using (var g = Graphics.FromImage(new Bitmap(1, 1)))
            {
                // The text is measured with its last character removed. The 1x1 bitmap only
                // supplies a Graphics context for measuring.
                size = g.MeasureString(longestText.Remove(longestText.Length - 1), new Font(FontFamily, FontSize,
                                                            System.Drawing.FontStyle.Regular, GraphicsUnit.Point)).Width;
            }
            // Example: a measured width of 200 with several connectors clamps to 130, and
            // InvisibleColumnId then returns 130 + 30 + 24 = 184. A measured width of 40 is raised
            // to 50.
            if (size > maxSize)
                size = maxSize;
            else if (size <= MinSize) size = MinSize;
            float sizeToReturn = 0;
            if (parameter == ConnectorGridId)
            {
                sizeToReturn = size;
            }
            else if (parameter == InvisibleColumnId)
            {
                sizeToReturn = size + LineBetweenConnectorAndPortWidth + expandCollapseWidth;
            }
            else if (parameter == ConnectorWithToggleButton)
            {
                sizeToReturn = size + expandCollapseWidth;
            }
            else
                sizeToReturn = 0;
            return sizeToReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
