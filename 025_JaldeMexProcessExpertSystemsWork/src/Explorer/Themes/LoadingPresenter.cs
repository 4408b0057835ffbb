/*
 * Displays a loading indicator whose text comes from the Message dependency property, which
 * defaults to null. Mouse input on it is swallowed by MouseHandledControl.
 */
using System.Windows;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Themes
{
    public class LoadingPresenter : MouseHandledControl
    {
        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message", typeof(string), typeof(LoadingPresenter), new FrameworkPropertyMetadata(null));

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
    }
}
