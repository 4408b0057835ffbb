/*
 * Fault contract derived from ServerInternalFault that reports content catalog conflicts as a list
 * of conflict items, serialized under the member name Conflicts.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// ContentCatalogConflict, Public Class
    /// </summary>
    [DataContract(Name = "ContentCatalogConflict", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    /// <summary>
    /// ContentCatalogConflict
    /// </summary>
    public class ContentCatalogConflict : ServerInternalFault
    {
        /// <summary>
        /// Never initialized here, so it stays null unless the sender assigns a list. Readers
        /// should handle both null and empty. Duplicate items are neither filtered nor ordered.
        /// </summary>
        private System.Collections.Generic.List<ContentCatalogConflictItem> _conflicts;

        #region Public Properties
        /// <summary>
        /// Conflicts
        /// </summary>
        [DataMember(Name = "Conflicts")]
        public System.Collections.Generic.List<ContentCatalogConflictItem> Conflicts { get { return _conflicts; } set { _conflicts = value; } }

        #endregion
    }
}
