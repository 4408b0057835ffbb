namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Vjc.Common;

    public partial class SavePageResult
    {
        internal SavePageResult(IDictionary<InstanceReference, IList<short>> facets)
            : this(new Dictionary<InstanceReference, IList<short>>(facets))
        {
        }

        /// <summary>
        /// Gets or sets the files the save modified, by file name: the path of each.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public Dictionary<string, string> FilesModified { get; set; }

        /// <summary>
        /// Gets or sets the key of the page saved.
        /// </summary>
        public long PageKey { get; set; }
    }
}
