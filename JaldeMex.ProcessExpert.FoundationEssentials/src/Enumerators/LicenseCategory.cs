/*
 * Names the kinds of licence granted; Undefined is the zero default.
 */
namespace JaldeMex.ProcessExpert.FoundationEssentials.Enumerators
{
    public enum LicenseCategory
    {
        Undefined,
        Development,
        Demonstration,
        Evaluation
    }
}
