using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
    /// <summary>
    /// list transformations: 
    /// It saves the content of a list element in string 
    /// a series of string could be separated using a semi column".".
    /// the type can be used at input side or output side.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type List.")]
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transformations")]
    public class List : Transform
    {
        /// <summary>
        /// Argument names here differ from the other transforms ("List" and "Output"), and
        /// persisted bindings depend on these exact strings.
        /// </summary>
        internal List()
        {
            CreateArgument(DirectionType.Input, CanonicalType.Identifier, "List");
            CreateArgument(DirectionType.Output, CanonicalType.Identifier, "Output");            
        }
    }
}
