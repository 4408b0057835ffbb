/*
 * Exposes a RuleType named Always and the underlying model object.
 */
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IRulableViewModel
    {
        RuleType Always { get; }
        object Model { get; }
    }
}
