using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel.Composition;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    /// <summary>
    /// Document settings result
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Queries")]
    public class DocumentSettingsResult
    {
        /// <summary>
        /// Gets or sets the bookmark page settings.
        /// </summary>
        /// <value>
        /// The bookmark page settings.
        /// </value>
        [DataMember]
        public IList<BookmarkPageSetting> BookmarkPageSettings { get; set; }
    }
}
