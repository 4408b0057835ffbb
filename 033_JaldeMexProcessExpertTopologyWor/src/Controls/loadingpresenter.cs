/*
 * Defines a control with a bindable Message string. Because it inherits MouseHandledControl, mouse
 * down, move and up events are marked handled on it and stop bubbling further.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Controls
{
    using System.Windows;

    public class LoadingPresenter : MouseHandledControl
    {
		#region Fields

        /// <summary>
        /// The default is null, so no message shows until one is set or bound.
        /// </summary>
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register(
                "Message",
                typeof(string),
                typeof(LoadingPresenter),
                new FrameworkPropertyMetadata(null));
		#endregion

		#region Properties

        public string Message
        {
            get
            {
                return (string)this.GetValue(MessageProperty);
            }

            set
            {
                this.SetValue(MessageProperty, value);
            }
        }
		#endregion
    }
}
