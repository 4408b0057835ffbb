using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// <para>The Viewmodel Factory implementation for aggregates corresponding
    /// to the creation of VJC templates </para>
    /// </summary>
    public class GenieTemplateCreationWizardViewmodelFactoryExtension : DisposableViewModelFactoryExtension
    {
        #region Implementation of IViewmodelFactoryExtension

        /// <summary>
        /// Method to create the Viewmodel.
        /// </summary>
        /// <param name="model">The model to pass to the Viewmodel factory.</param>
        /// <param name="view">The view frame.</param>
        /// <param name="uiContext">The UI context.</param>
        /// <param name="stateInfo">The <paramref name="stateInfo"/></param>
        /// <returns>The any UI specific object such as <see cref="UIElement"/>
        /// , <see cref="Type"/>(presenter/view), or <see cref="IViewModel"/>.</returns>
        public override object CreateViewModel(object model, IViewFrame view, object uiContext, IExtraConstructionStateInfo stateInfo)
        {
            // Returns null on the lite edition, so no Genie facet wizard page is created there.
            GenieFacetWizardPageViewModel wizViewmodel = null;
            // Create only when the installed product is not the lite edition.
            if (!BrandingResourceMapper.IsInstalledProductLite)
            {
                wizViewmodel = new GenieFacetWizardPageViewModel(view);
            }

            return wizViewmodel;
        }

        /// <summary>
        /// Determines whether the factory has any knowledge about this type.
        /// </summary>
        /// <param name="modelObjType">Type of the model obj.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can model type] the specified model type; otherwise, <c>false</c>.
        /// </returns>
        public override bool HasKnownBase(System.Type modelObjType)
        {
            // Claims every model type, so this factory is offered any aggregate the host presents.
            return true;
        }

        /// <summary>
        /// Determines whether the specified modelObjType is supported.
        /// </summary>
        /// <param name="modelObjType">Type of the model obj.</param>
        /// <returns>
        ///   <c>true</c> is supported; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsSupported(System.Type modelObjType)
        {
            // Every type is reported as supported, which matches HasKnownBase.
            return true;
        }

        /// <summary>
        /// Gets the view model factory extension meta object.
        /// </summary>
        /// <value>
        /// The Viewmodel Factory's meta object.
        /// </value>
        public IMetaExtension Metadata
        {
            get;
            set;
        }

        /// <summary>
        /// Resources function is used to define Templatization Wizard's resources.
        /// </summary>
        /// <returns>needed resource dictionary.</returns>
        public System.Windows.ResourceDictionary Resources()
        {
            // The path is relative to this assembly's resources; renaming or moving the XAML
            // breaks resource lookup.
            return new DefaultResourceProvider(
                GetType().Assembly,
                new[] { "\\Resources\\Base\\VjcTemplatizationResources.xaml" }).Resources();
        }

        #endregion Implementation of IViewmodelFactoryExtension
    }
}
