/*
 * Exposes a settable flag marking that grid items are still loading.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public interface IIsGridItemsLoadProgress
    {
        bool IsItemsLoadInProgress { get; set; }
    }
}
