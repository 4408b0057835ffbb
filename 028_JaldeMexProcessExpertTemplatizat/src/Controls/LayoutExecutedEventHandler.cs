/*
 * Event delegate with an object sender and a LayoutExecutedEventArgs payload.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public delegate void LayoutExecutedEventHandler(object sender, LayoutExecutedEventArgs e);
}
