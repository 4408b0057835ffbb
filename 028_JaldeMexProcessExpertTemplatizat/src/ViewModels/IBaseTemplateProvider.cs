/*
 * Supplies a TemplatizationContext and the target BaseTemplate, both obtained through this
 * contract.
 */
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IBaseTemplateProvider
    {
        TemplatizationContext Context { get; }

        BaseTemplate GetTargetBaseTemplate();
    }
}
