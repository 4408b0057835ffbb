namespace JaldeMex.ProcessExpert.Dashboard.Source.Controls
{
    using System.Windows;
    using JaldeMex.ProcessExpert.Dashboard.Source.Interface;

    /// <summary>
    /// The console's dialog frame: a window that shows a view as its content; the view's close
    /// command closes it through IClosable.
    /// </summary>
    public class DialogWindow : Window, IClosable
    {
    }
}
