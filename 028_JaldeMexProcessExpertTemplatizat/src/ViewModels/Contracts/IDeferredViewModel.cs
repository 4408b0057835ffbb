/*
 * Deferred view model with an alias, a left-side flag, an availability flag, a RuleType and a
 * settable target. OnDeferrableStateChange receives a boolean availability value.
 */
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IDeferredViewModel 
    {
        string Alias { get; }
        bool IsLeftSide { get; }
        bool IsAvailable { get; }
        RuleType Always { get; }
        object Target { get; set; }

        void OnDeferrableStateChange(bool available);

    }
}
