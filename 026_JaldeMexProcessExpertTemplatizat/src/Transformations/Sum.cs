/*
 * Declares a globally persisted transform with an identifier input named Items and an identifier
 * output named Result, both created by the internal constructor. The class holds no summing logic
 * of its own.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
    /// <summary>
    /// Sum element in a list. 
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transformations")]
    public class Sum : Transform
    {
        internal Sum()
        {
            CreateArgument(DirectionType.Input, CanonicalType.Identifier, "Items");
            CreateArgument(DirectionType.Output, CanonicalType.Identifier, "Result");
        }
    }
}
