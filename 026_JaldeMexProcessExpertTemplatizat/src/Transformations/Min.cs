using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Transformations
{
    /// <summary>
    /// Takes the min value of a list, the input should be and integer or real list
    /// and the output is an integer or real value.    
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transformations")]
    public class Min : Transform
    {
        /// <summary>
        /// The output is named "Min", not "Out". Bindings must use this name.
        /// </summary>
        internal Min()
        {
            CreateArgument(DirectionType.Input, CanonicalType.Identifier, "In");
            CreateArgument(DirectionType.Output, CanonicalType.Identifier, "Min");
        }
    }
}
