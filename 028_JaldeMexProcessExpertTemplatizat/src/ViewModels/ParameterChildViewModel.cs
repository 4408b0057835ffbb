using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The view model for a general 'child' of a 'Category'.
    /// </summary>
    public class ParameterChildViewModel : BaseParameterViewModel
    {
        /// <summary>
        /// Default constructor for the <see cref="ParameterChildViewModel"/> class.
        /// </summary>
        public ParameterChildViewModel(Parameter model, IViewFrame view, ParametersViewModel parametersViewModel)
            : base(model, view, parametersViewModel)
        {
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        public new Parameter Model
        {
            get
            {
                // Narrows the base Model to Parameter; the constructor only accepts a Parameter,
                // so the cast holds.
                return (Parameter)base.Model;
            }
        }  
    }
}
