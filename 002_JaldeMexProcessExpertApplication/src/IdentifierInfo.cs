using JaldeMex.ProcessExpert.Instantiation.Transient;
using System;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Identifier info
    /// </summary>
    public class IdentifierInfo
    {
        /// <summary>
        /// Gets or sets the target folder in which this identifier can be imported
        /// </summary>
        /// <value>
        /// The target folder identifier.
        /// </value>
        public Int64 TargetFolderKey { get; set; }
        
        /// <summary>
        /// Gets or sets the import result-protocol.
        /// </summary>
        /// <value>
        /// The import result: elements were created, updated, or are unchanged.
        /// </value>
        public ImportResult ImportResult { get; set; }

        /// <summary>
        /// Gets or sets the import action: 
        /// </summary>
        /// <value>
        /// The Action: Create, update, or unchanged
        /// </value>
        public string Action { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IdentifierInfo" /> is instance.
        /// </summary>
        /// <value>
        ///   <c>true</c> if instance; otherwise, <c>false</c>.
        /// </value>
        public bool Instance { get; set; }

        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        /// <value>
        /// The template.
        /// </value>
        public string Template { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the row count.
        /// </summary>
        /// <value>
        /// The row count.
        /// </value>
        public int RowCount { get; set; }

    }
}
