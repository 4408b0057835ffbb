using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Systems.Commands
{
    /// <summary>
    /// Defines the manage offline password result.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class ManageSystemOfflinePasswordResult : ManagePasswordResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether IsManagePasswordInComplete
        /// </summary>
        /// <value><c>true</c> if this instance is manage password in complete; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsManagePasswordInComplete { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is new password.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is new password; otherwise, <c>false</c>.
        /// </value>
        public bool IsNewPassword { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is clear password.
        /// </summary>
        /// <value><c>true</c> if this instance is clear password; otherwise, <c>false</c>.</value>
        public bool IsClearPassword { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this instance is modify password.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is modify password; otherwise, <c>false</c>.
        /// </value>
        public bool IsModifyPassword { get; set; }


        /// <summary>
        /// Gets or sets the keys for files with changed content
        /// </summary>
        /// <value>The keys of the changed content.</value>
        [DataMember]
        public IList<Int64> Keys { get; set; }

        /// <summary>
        /// Gets or sets the keys for filters with changed content
        /// </summary>
        /// <value>The keys of the changed content.</value>
        [DataMember]
        public IList<Int64> FilterContentKeys { get; set; }



        /// <summary>
        /// Gets or sets a value indicating whether this instance is aborted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is aborted; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsAborted { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageSystemOfflinePasswordResult"/> class.
        /// </summary>
        public ManageSystemOfflinePasswordResult()
        {
            // Both key lists start out empty, so callers never see null after construction.
            // IsNewPassword, IsClearPassword and IsModifyPassword have no DataMember attribute and
            // are not serialized.
            Keys = new List<Int64>();
            FilterContentKeys = new List<Int64>();
        }

    }
}
