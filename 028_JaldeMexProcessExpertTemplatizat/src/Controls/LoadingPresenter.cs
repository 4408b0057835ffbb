/*
 * A control that swallows mouse input through its base class and exposes a Message string, null by
 * default, for its template to show.
 */
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class LoadingPresenter : MouseHandledControl
    {
        public static readonly DependencyProperty MessageProperty =
          DependencyProperty.Register("Message", typeof(string), typeof(LoadingPresenter), 
          new FrameworkPropertyMetadata(null));

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
    }
}
