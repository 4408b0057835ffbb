/*
 * Supplies a FacetCreationParameter from the Templatization wizard namespace through GetParameter.
 */
using JaldeMex.ProcessExpert.Templatization.Wizard;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.WizardViewModels
{
    public interface IFacetCreationParameterProvider
    {
        FacetCreationParameter GetParameter();
    }
}
