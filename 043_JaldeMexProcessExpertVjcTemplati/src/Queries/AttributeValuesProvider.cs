using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    /// <summary>
    /// Represents the <see cref="AttributeValuesProvider"/> class that provides values for Attributes.
    /// </summary>
    [DataContract(Name = "AttributeValuesProvider", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class AttributeValuesProvider : AttributeHandlerValueProvider
    {
    }
}
