using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Templatization.Events
{
    /// <summary>
    /// Published after templates are deleted. The list is never null.
    /// </summary>
    public class TemplateDeletedEvent : IMessage
    {
        /// <summary>
        /// Gets the deleted templates
        /// </summary>
        /// <value>The category templates.</value>
        public IList<BaseTemplate> Templates { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateDeletedEvent" /> class.
        /// </summary>
        public TemplateDeletedEvent()
        {
            Templates = new List<BaseTemplate>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateDeletedEvent" /> class.
        /// </summary>
        public TemplateDeletedEvent(IList<BaseTemplate> templates)
        {
            // A null argument becomes an empty list, so subscribers can iterate without checking.
            Templates = templates ?? new List<BaseTemplate>();
        }
    }
}
