using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Source.Transient;
using JaldeMex.ProcessExpert.Templatization.Wizard;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Wizard
{
    /// <summary>
    /// Provider for the VJC Templatization Wizard 
    /// </summary>
    [ServerExtensionProvider("VjcWizardExtensionProvider",
        "Wizard", "Unity", typeof(TemplatizationWizard))]
    public class VjcWizardExtensionProvider : IServerExtensionProvider
    {
        #region Implementation of IServerExtensionProvider

        /// <summary>
        /// Returns the concrete extension object for the wizard.
        /// </summary>
        public IServerExtension GetExtension()
        {
            // The provider holds no state, so every call builds a fresh
            // VjcTemplatizationWizardExtension and no two callers share an instance through it.
            return new VjcTemplatizationWizardExtension();
        }

        #endregion
    }

    /// <summary>
    /// Class to define the Data facet creation parameter.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Wizard")]
    public class VjcDataFacetCreationParameter : FacetCreationParameter
    {
        /// <summary>
        /// List of configured variable group elements of the facet creation parameters
        /// </summary>
        [DataMember]
        public IList<ConfiguredElementGroupInformation> ConfiguredVariableGroupElements { get; set; }
    }

    /// <summary>
    /// Class to define the Genie facet creation parameter.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Wizard")]
    public class VjcGenieFacetCreationParameter : FacetCreationParameter
    {
        /// <summary>
        /// The composite to which the Genie facet should be added
        /// </summary>
        [DataMember]
        public string GenieComposite { get; set; }

        /// <summary>
        /// List of transient Genie facets.
        /// </summary>
        [DataMember]
        public List<WizardGenieFacetTransient> GenieFacets { get; set; }
    }
}
