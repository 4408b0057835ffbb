/*
 * Update-result node for a child template; it sets its state message after the base constructor
 * creates an empty child list.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Domain.Update
{
    public class UpdateTemplatesChildInfoViewModel : BaseUpdateTemplateInfoViewModel
    {
		public UpdateTemplatesChildInfoViewModel(object model, string stateMessage) : base(model)
		{
            StateMessage = stateMessage;
        }
    }
}
