/*
 * Gives a view model typed access to the templatization context behind its frame. It also serves
 * IContextualizedObjectWithValidation by forwarding Validate and Purge to the base class's
 * ValidateObject and RemoveValidationErrors.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    public class ViewModelBaseWithContext : JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ViewModelBase, IContextualizedObjectWithValidation
    {

        public TemplatizationContext Context
        {
            get
            {
                // Casts the frame to IContextProvider and its ContextInfo to
                // TemplatizationContext; either cast throws InvalidCastException on another type.
                return (TemplatizationContext)((IContextProvider)((ViewModelBase)this).Frame).ContextInfo;
            }
        }

        public ViewModelBaseWithContext(IViewFrame frame)
          : base(frame)
        {

        }

        public ViewModelBaseWithContext(object model, IViewFrame frame)
          : base(model, frame)
        {

        }

        public void Validate(Result commandResult, string propertyName)
        {
            this.ValidateObject(commandResult, propertyName);
        }

        public void Purge(string propertyName)
        {
            this.RemoveValidationErrors(propertyName);
        }
    }
}
