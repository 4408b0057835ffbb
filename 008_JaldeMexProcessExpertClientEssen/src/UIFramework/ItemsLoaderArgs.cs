/*
 * Wraps a ManualResetEvent given at construction; the private setter keeps callers from replacing
 * it.
 */
using System.Threading;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class ItemsLoaderArgs
    {
        public ItemsLoaderArgs(ManualResetEvent cancelEvent)
        {
            CancelEvent = cancelEvent;
        }

        public ManualResetEvent CancelEvent { get; private set; }
    }
}
