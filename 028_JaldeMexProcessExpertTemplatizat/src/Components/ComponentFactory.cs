/*
 * Gives each component its own view-model factory, built during construction from the host's
 * templatization extensions that match the component's runtime type.
 */
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public abstract class ComponentFactory : Component
    {

        public IViewModelFactory ViewModelFactory { get; set; }

        protected ComponentFactory(object model, PackageContext context)
            : base(model,context)
        {
        }

        protected override void OnInitialize()
        {
            InitializeFactories();
        }

        private void InitializeFactories()
        {
            // Runs inside the base constructor, so ViewModelFactory is set before derived
            // constructor bodies run.
            ViewModelFactory = OnInitializeFactories();
        }

        protected virtual ViewModelFactory OnInitializeFactories()
        {
            const string STAGE = "Templatization";
            // Extensions must have the templatization stage and a frame content type that passes
            // IsClassOrSubclass against the concrete runtime type; only those providing a
            // view-model factory extension contribute.
            return new ViewModelFactory(ClientContext.Instance.Host.AppExtension.GetExtensions(e => e.Stage == STAGE && e.FrameContentType != null && e.FrameContentType.IsClassOrSubclass(GetType())).OfType<IViewModelFactoryExtensionProvider>().Select(viewModelFactoryExtensionProvider => viewModelFactoryExtensionProvider.ViewModelFactoryExtension).ToList());
        }
    }
}
