using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// Position of one item in a result set. ItemIndex is -1 when the item is not found, and
    /// TotalCount is then left at 0.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class GetQueryIndexResult : Result
    {
        /// <summary>
        /// Gets or sets the index of the item in result set
        /// </summary>
        [DataMember]
        public int ItemIndex { get; set; }

        /// <summary>
        /// Gets or sets total item count in result set
        /// </summary>
        [DataMember]
        public int TotalCount { get; set; }
    }
}
