/*
 * Update-result node for a parent template; it sets its state message after the base constructor
 * creates an empty child list.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Domain.Update
{
    public class UpdateTemplatesParentInfoViewModel : BaseUpdateTemplateInfoViewModel
    {
		public UpdateTemplatesParentInfoViewModel(object model, string stateMessage) : base(model)
		{
            StateMessage = stateMessage;
        }
    }
}
