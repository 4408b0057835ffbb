/*
 * Declares a globally persisted transform whose internal constructor creates only one argument, an
 * identifier output named Count. Unlike the other transforms, it declares no input argument.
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
    public class IfCount : Transform
    {
        internal IfCount()
        {
            CreateArgument(DirectionType.Output, CanonicalType.Identifier, "Count");
        }
    }
}
