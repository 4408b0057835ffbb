using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public partial class ListBaseTemplate
    {
        /// <summary>
        /// The reference now points at this template: the row shows its identifier.
        /// </summary>
        private void TemplateChanged(BaseTemplate target)
        {
            this.BaseTemplate = target;
            this.identifier = target.Identifier;
            this.RaiseViewModelPropertyChanged("Identifier");
        }
    }
}
