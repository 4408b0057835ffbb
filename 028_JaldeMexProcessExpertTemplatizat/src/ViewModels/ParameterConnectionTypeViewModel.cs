/*
 * Validates a parameter connection value with the base rules, underscores allowed, then clears any
 * AttributeValue errors when the value names one of the wizard's supported system parameters.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class ParameterConnectionTypeViewModel : ConnectionTypePropertyViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterConnectionTypeViewModel"/> class.
        /// </summary>
        /// <param name="frame">IViewFrame</param>
        public ParameterConnectionTypeViewModel(IViewFrame frame)
            : base(frame)
        {
        }

        /// <summary>
        /// Validates the attribute value.
        /// </summary>
        /// <param name="attributeValue">The attribute value.</param>
        public override void ValidateAttributeValue(string attributeValue, bool allowUnderscore = true)
        {
            // Passes true whatever the caller gave, so underscores are always accepted; any base
            // errors recorded here may be lifted below.
            base.ValidateAttributeValue(attributeValue, true);

            WizardConfigureElementVariableViewModel varVM = GetVariableViewModel();

            if (varVM != null)
            {
                // A supported system parameter is accepted even when the base format check failed.
                if (varVM.WizardConfigureElementViewModel.SupportedSystemParameters.Contains(attributeValue))
                {
                    if (this.HasErrors)
                    {
                        this.RemoveErrors("AttributeValue");
                    }
                }
            }
        }
    }
}
