/*
 * Carries one Handled flag that callers set and read.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    public class GlobalFaultSuppression
    {
        public bool Handled { get; set; }
    }
}
