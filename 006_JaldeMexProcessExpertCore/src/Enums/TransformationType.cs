using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Defines transformation types
    /// </summary>
    [DataContract(Name = "TransformationType", Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
    public enum TransformationType
    {
        /// <summary>
        /// The list
        /// </summary>
        [EnumMember]
        List,
        
        /// <summary>
        /// The sum
        /// </summary>
        [EnumMember]
        Sum,
        
        /// <summary>
        /// The max
        /// </summary>
        [EnumMember]
        Max,
        
        /// <summary>
        /// The min
        /// </summary>
        [EnumMember]
        Min,
        
        /// <summary>
        /// The concat
        /// </summary>
        [EnumMember]
        Concat,
        
        /// <summary>
        /// The elem count
        /// </summary>
        [EnumMember]
        ElemCount,
        
        /// <summary>
        /// The if count
        /// </summary>
        [EnumMember]
        IfCount,
        
        /// <summary>
        /// The undefined
        /// </summary>
        [EnumMember]
        Undefined
    }
}
