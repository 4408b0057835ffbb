/*
 * Answers a query for the values of one attribute of a template by passing the Template and
 * Attribute inherited from AttributeHandlerValueProvider to Domain.GetAttributeValues and
 * returning its sequence.
 */
namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    using System.Collections.Generic;

    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

    [CommandBinding(typeof(Root), CommandTriggers.Query, default(CommandInvokingEnvironments), "Templatization")]
    public class AttributeValuesProvider : AttributeHandlerValueProvider
    {
        public override IEnumerable<string> Handle()
        {
            return Domain.GetAttributeValues(this.Template, this.Attribute);
        }
    }
}
