/*
 * Transformation kinds are numbered List, 0, to Undefined, 7, then the solver's counts from 8 to
 * 10, followed by two aliases.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
    /// <summary>
    /// Type of the transformation done by ContextConnector
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
	public enum TransformationType
	{
		/// <summary>
        /// List Transformation combines multiple values into one value as a list of comma-separated strings.
		/// </summary>
		[EnumMember]
		List,

		/// <summary>
        /// Sum Transformation type produces the sum of the values of parameters.
		/// </summary>
		[EnumMember]
		Sum,

		/// <summary>
        /// Max Transformation type produces the maximum value of the values of parameters.
		/// </summary>
		[EnumMember]
		Max,

		/// <summary>
        /// Min Transformation type does the minimum value of the values of parameters.
		/// </summary>
		[EnumMember]
		Min,

		/// <summary>
        /// Concatenation transformation concat all the strings of elements of same type together with out seperator.
		/// </summary>
		[EnumMember]
		Concat,

		/// <summary>
        /// Produces the number of values that match the specified parameter
		/// </summary>
		[EnumMember]
		ElemCount,

		/// <summary>
        /// Produces a count of values that match the specified parameter and are TRUE.
		/// </summary>
		[EnumMember]
		IfCount,

		/// <summary>
		/// Undefined.
		/// </summary>
		[EnumMember]
		Undefined,

		// Transformations the solver's interface parameters compute.
		[EnumMember]
		InstanceCount,

		/// <summary>
		/// InstanceCount is 8, InterfaceCount 9 and InputlessInterface 10, following Undefined's 7
		/// in declaration order.
		/// </summary>
		[EnumMember]
		InterfaceCount,

		[EnumMember]
		InputlessInterface,

		// Other names the parts give the same transformations.
		None = Undefined,
		/// <summary>
		/// None equals Undefined, 7, and Vectorization equals List, 0, which is also
		/// default(TransformationType), so an unset value reads as List, not Undefined.
		/// </summary>
		Vectorization = List
	}
}
