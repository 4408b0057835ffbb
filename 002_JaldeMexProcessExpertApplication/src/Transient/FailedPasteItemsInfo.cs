/*
 * Extends ResultSummary with the copy-paste items that could not be pasted, exposed as a data
 * contract.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class FailedPasteItemsInfo : ResultSummary
    {
        /// <summary>
        /// Starts the list empty; its setter is private, so callers add failed items instead of
        /// replacing the list.
        /// </summary>
        public FailedPasteItemsInfo()
        {
            FailedPasteItems = new List<CopyPasteDataItem>();
        }

        [DataMember]
        public List<CopyPasteDataItem> FailedPasteItems
        {
            get;
            private set;
        }
    }
}
