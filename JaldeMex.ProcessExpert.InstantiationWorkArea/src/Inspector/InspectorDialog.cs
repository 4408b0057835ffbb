namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Inspector
{
    using System.Windows.Controls;
    using System.Windows.Data;
    using JaldeMex.ProcessExpert.Controls;

    /// <summary>
    /// The instance inspector's dialog: it shows its view model's inspected item.
    /// </summary>
    public class InspectorDialog : BaseModalDialog
    {
        public InspectorDialog()
        {
            var content = new ContentPresenter();
            content.SetBinding(ContentPresenter.ContentProperty, new Binding("Target.Model"));
            Content = content;
        }
    }
}
