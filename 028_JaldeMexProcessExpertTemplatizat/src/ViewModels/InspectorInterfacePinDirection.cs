/*
 * Producer is 0 and therefore the default, and Consumer is 1.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public enum InspectorInterfacePinDirection
    {
        Producer,
        Consumer
    }
}
