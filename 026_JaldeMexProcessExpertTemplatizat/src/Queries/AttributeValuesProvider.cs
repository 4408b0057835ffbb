/*
 * Command bound to property changes on Root in the studio environment that returns the candidate
 * values for its Template's Attribute by delegating to Domain.GetAttributeValues.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [CommandBinding(typeof(Root), CommandTriggers.PropertyChanged, CommandInvokingEnvironments.STUDIO, "Templatization")]
    public class AttributeValuesProvider : AttributeHandlerValueProvider
    {
        public override IEnumerable<string> Handle()
        {
            return Domain.GetAttributeValues(Template, Attribute);
        }
    }
}
