/*
 * Declares a globally persisted transform with one identifier input, In, and one identifier
 * output, Out. The internal constructor creates both, input first, and the class holds no counting
 * logic of its own.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
    /// <summary>
    /// Returns the elements number of a list on output
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transformations")]
    public class ElemCount : Transform
    {
        internal ElemCount()
        {
            CreateArgument(DirectionType.Input, CanonicalType.Identifier, "In");            
            CreateArgument(DirectionType.Output, CanonicalType.Identifier, "Out");
        }
    }
}
