/*
 * Exposes a busy flag that callers can both read and set.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public interface IIsBusy
    {
        bool IsBusy { get; set; }
    }
}
