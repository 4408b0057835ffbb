using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Templatization.Events
{
    /// <summary>
    /// Published after templates are created. Compile is false unless a publisher sets it.
    /// </summary>
    public class TemplateCreatedEvent : IMessage
    {
        public TemplateCreatedEvent(TemplateAction action)
        {
            // This constructor starts with an empty, writable list that callers fill after
            // construction.
            Templates = new List<BaseTemplate>();
            Action = action;
        }

        /// <summary>
        /// Gets the created templates
        /// </summary>
        /// <value>The templates.</value>
        public IList<BaseTemplate> Templates { get; private set; }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        public TemplateAction Action { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [compile].
        /// </summary>
        /// <value><c>true</c> if [compile]; otherwise, <c>false</c>.</value>
        public bool Compile { get; set; }

        public TemplateCreatedEvent(IList<BaseTemplate> templates, TemplateAction action)
        {
            // A null argument becomes an empty list, so Templates is never null.
            Templates = templates ?? new List<BaseTemplate>();
            Action = action;
        }
    }
}
