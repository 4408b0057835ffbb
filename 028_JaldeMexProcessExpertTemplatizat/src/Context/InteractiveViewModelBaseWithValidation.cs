/*
 * Adds validation entry points to an interactive view model. Validate passes a command result and
 * a property name to the base ValidateObject, Purge removes that property's validation errors, and
 * Context casts the frame's ContextInfo to TemplatizationContext.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    public abstract class InteractiveViewModelBaseWithValidation : InteractiveViewModelBase, IContextualizedObjectWithValidation
    {
        protected InteractiveViewModelBaseWithValidation(object model, IViewFrame frame)
            : base(model ,frame)
        {

        }

        protected InteractiveViewModelBaseWithValidation(IViewFrame frame)
            : base(frame)
        {

        }

        /// <summary>
        /// The templatization context of the view model's frame.
        /// </summary>
        public TemplatizationContext Context => (TemplatizationContext)Frame.ContextInfo;

        public void Validate(Result commandResult, string propertyName)
        {
            ValidateObject(commandResult, propertyName);
        }

        /// <summary>
        /// Only the named property's errors are cleared; other properties keep theirs.
        /// </summary>
        public void Purge(string propertyName)
        {
            RemoveValidationErrors(propertyName);
        }
    }
}
