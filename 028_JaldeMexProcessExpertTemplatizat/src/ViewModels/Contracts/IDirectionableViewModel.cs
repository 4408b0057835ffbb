/*
 * Exposes a read-only DirectionType for view models that carry a direction.
 */
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IDirectionableViewModel
    {
        DirectionType Direction { get; }
    }
}
