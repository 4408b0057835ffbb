/*
 * Wizard tree item that groups element variables; it passes name, type, parent and frame to
 * WizardItemViewModel unchanged and sets IsConnectionTypeHidden to true when constructed.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class WizardConfigureElementVariableGroupViewModel : WizardItemViewModel
    {
        #region Constructors and destructors

        public WizardConfigureElementVariableGroupViewModel(string name, string type, WizardItemViewModel parent, IViewFrame frame)
            : base(name, type, parent, frame)
        {
            IsConnectionTypeHidden = true;
        }

        #endregion
    }
}
