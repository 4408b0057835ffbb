namespace JaldeMex.ProcessExpert.Core.Queries
{
    using System;
    using System.Runtime.Serialization;

	/// <summary>
	/// Type of Logical Operator 
	/// </summary>
	public enum LogicalOperator
    {
        /// <summary>
        /// The AND logical operator.
        /// </summary>
        [EnumMember]
        And,

        /// <summary>
        /// The OR logical operator.
        /// </summary>
        [EnumMember]
        Or
    }
}
