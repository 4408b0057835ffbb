/*
 * Fixed layout sizes for data grids, property grid fields, tree nodes, headers and work frames,
 * plus one small tolerance value; HeaderGridLengthHeight wraps HeaderHeight as a WPF GridLength.
 */
using System.Windows;

namespace JaldeMex.ProcessExpert.CommonResources
{
    /// <summary>
    /// Common dimensions and tolerance used across the user interface.
    /// </summary>
    public static class Dimensions
    {
        #region Constants

        //Maximum initial data grid height
        public const double MaxInitialDataGridHeightWorkspace = 263.0;

        public const double RadPropertyGridFieldHeight = 21.0;

        public const double MinNodeInnerContentWidth = 500.0;
        public const double MinNodeInnerContentHeight = 50.0;
        public const double WorkFrameContentHeaderHeight = 46.0;

        public const double Tolerance = 0.000001;

        public const double WorkFrameTitleHeight = 29.0;

        public const double WorkspaceTabHeight = 25.0;

        public const double NodeWidth = 190.0;

        public const double NodeHeight = 24.0;
        public const double HeaderHeight = 22.0;
        public const double Border = 12.0;
        /// <summary>
        /// Static readonly rather than const because C# allows const only for built-in types and
        /// GridLength is a struct; it is built from HeaderHeight, so both stay equal at 22.
        /// </summary>
        public static readonly GridLength HeaderGridLengthHeight = new GridLength(HeaderHeight);

        #endregion
    }
}
