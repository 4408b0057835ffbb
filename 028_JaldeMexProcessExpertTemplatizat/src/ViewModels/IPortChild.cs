/*
 * Rulable port child that exposes its GraphPortViewModel, port-A and selection flags, and a
 * cardinality callback. The cardinality is passed as uint, so it cannot be negative.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IPortChild : IRulableViewModel
    {
        GraphPortViewModel GraphPortViewModel { get; }

        bool IsPortA { get; }

        bool IsSelected { get; }

        void OnCardinalityChanged(uint cardinality);
    }
}
