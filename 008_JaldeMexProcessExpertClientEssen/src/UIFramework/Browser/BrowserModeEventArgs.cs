using System.Windows;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser
{
    /// <summary>
    /// The Event arg.
    /// </summary>
    public class BrowserModeEventArgs : RoutedEventArgs
    {
         /// <summary>
        /// Gets or sets the browser items control mode.
        /// </summary>
        public BrowserItemsControlMode BrowserItemsControlMode { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserModeEventArgs"/> class.
        /// </summary>
        /// <param name="routed">The routed.</param>
        public BrowserModeEventArgs(RoutedEvent routed)
            : base(routed)
        {
            
        }
    }
}
