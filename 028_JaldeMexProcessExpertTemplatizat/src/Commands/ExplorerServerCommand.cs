using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// The ExplorerServerCommand class.
    /// </summary>
    public abstract class ExplorerServerCommand : ServerCommand
    {
        /// <summary>
        /// Gets the Context.
        /// </summary>
        /// <value>
        ///Context. 
        /// </value>
        public new TemplateExplorerContext Context
        {
            // This cast throws if the base context is not a TemplateExplorerContext, so subclasses
            // must only be bound where that context is in use.
            get { return (TemplateExplorerContext) base.Context; }
        }
    }
}
