/*
 * Declares a globally persisted transform with three identifier arguments: inputs In and In.1 and
 * output Out. The internal constructor creates them in that order, and the class holds no
 * concatenation logic of its own.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
    /// <summary>
    /// Concatenates the content of two lists
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transformations")]
    public class Concat : Transform
    {
        internal Concat()
        {
            CreateArgument(DirectionType.Input, CanonicalType.Identifier, "In");
            CreateArgument(DirectionType.Input, CanonicalType.Identifier, "In.1");
            CreateArgument(DirectionType.Output, CanonicalType.Identifier, "Out");
        }        
    }
}
