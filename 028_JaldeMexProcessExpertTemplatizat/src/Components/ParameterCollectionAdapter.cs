using System.Collections.Specialized;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    /// <summary>
    /// Collection adapter creating the parameter item view models
    /// </summary>
    public class ParameterCollectionAdapter : CollectionAdapter<Entity, ParameterItemViewModel>
    {
        private readonly ParametersViewModel parametersViewModel;

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="enumerable"></param>
        /// <param name="parametersViewModel"></param>
        public ParameterCollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, ParametersViewModel parametersViewModel)
            : base(frame, enumerable)
        {
            this.parametersViewModel = parametersViewModel;
            // Initialize is called only after parametersViewModel is set; with a null value no
            // items are generated.
            Initialize();
        }

        /// <summary>
        /// Initliialize the CollectionAdapter, must be overrided. Use it to start the Collection generation.
        /// </summary>
        protected sealed override void Initialize()
        {
            if (parametersViewModel != null)
            {
                base.Initialize();
            }
        }

        /// <summary>
        /// Creates the ParameterItemViewModel depending on the type of Parameter
        /// </summary>
        /// <param name="model">Parameter</param>
        /// <returns>new ParameterItemViewModel</returns>
        protected override ParameterItemViewModel CreateViewModel(object model)
        {
            // Checks run in order category, parameter, deferred parameter; any other entity gives
            // null.
            var category = model as Category;
            if (category != null)
            {
                return new ParameterCategoryViewModel(category, Context.ViewFrame, parametersViewModel);
            }

            var parameter = model as Parameter;
            if (parameter != null)
            {
                return new ParameterChildViewModel(parameter, Context.ViewFrame, parametersViewModel);
            }

            var deferredParameter = model as DeferredParameter;
            if (deferredParameter != null)
            {
                return new DeferredParameterChildViewModel(deferredParameter, Context.ViewFrame, parametersViewModel);
            }
            return null;
        }
    }
}
