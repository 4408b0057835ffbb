/*
 * Gives AttributeValuesProvider its own serialized contract name without adding any members or
 * behavior to its base.
 */
namespace JaldeMex.ProcessExpert.Templatization.Queries
{
	using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

    [DataContract( Name = "AttributeValuesProvider", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries" )]
    public class AttributeValuesProvider : AttributeHandlerValueProvider
    {
    }
}
