using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
    /// <summary>
    /// Takes the max value of a list, the input should be and integer or real list
    /// and the output is an integer or real value.    
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transformations")]
    public class Max : Transform
    {
        /// <summary>
        /// The output is named "Max", not "Out". Bindings must use this name.
        /// </summary>
        internal Max()
        {
            CreateArgument(DirectionType.Input, CanonicalType.Identifier, "In");
            CreateArgument(DirectionType.Output, CanonicalType.Identifier, "Max");
        }
    }
}
