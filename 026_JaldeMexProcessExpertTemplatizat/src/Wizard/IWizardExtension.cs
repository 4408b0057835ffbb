// IWizardExtension: a server extension that adds its facet to the templates the templatization
// wizard composes (TemplatizationWizard asks each in registration order).
namespace JaldeMex.ProcessExpert.Templatization.Wizard
{
    using System.Collections.Generic;

    public interface IWizardExtension
    {
        /// <summary>The facet this extension creates from the parameters, or null.</summary>
        Template CreateFacet(FacetCommonParameter commonParameter, IList<FacetCreationParameter> parameters);

        /// <summary>What CreateFacet would include, or null.</summary>
        TemplateCompositionItem GetCompositionSummary(FacetCommonParameter commonParameter, IList<FacetCreationParameter> parameters);
    }
}
