/*
 * Explicit values from 0 to 3, with Custom at 0 as the default.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public enum UpdateStateStrategy
    {
        Custom = 0,
        Approved = 1,
        Deprecated =2,
        Obsolete = 3
    }
}
