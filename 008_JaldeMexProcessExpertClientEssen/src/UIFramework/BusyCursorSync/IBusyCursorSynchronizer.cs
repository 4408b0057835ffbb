/*
 * Subscribe returns a Guid that Unsubscribe later takes back; InvocationId and OnSynchronize are
 * settable per synchronizer.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BusyCursorSync
{
    using System;

    public interface IBusyCursorSynchronizer
    {
        Guid InvocationId { get; set; }

        Guid Subscribe(Action callback);

        void Unsubscribe(Guid subscriptionId);

        Action OnSynchronize { get; set; }
    }
}
