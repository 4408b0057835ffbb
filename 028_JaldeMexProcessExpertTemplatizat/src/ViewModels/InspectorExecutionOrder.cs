/*
 * None is 0 and therefore the default, AtoB is 1 and BtoA is 2.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public enum InspectorExecutionOrder
    {
        None = 0,
        AtoB = 1,
        BtoA = 2
    }
}
