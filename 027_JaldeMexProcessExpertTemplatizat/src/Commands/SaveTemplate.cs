/*
 * Carries a template save: the template as first sent, target locations, a new version,
 * identifier, description and state, and flags for save-as, rename, change and extend. It is sent
 * over Command<SaveTemplateResult>.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="SaveTemplate", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class SaveTemplate : Command<SaveTemplateResult>
	{
		#region Properties

        /// <summary>
        /// Locations are sent as Entity values here, while SaveTemplateResult returns them as Group
        /// values.
        /// </summary>
        [DataMember(Name = "Locations")]
		public List<Entity> Locations { get; set; }

        /// <summary>
        /// Null when unset; the template as the sender first had it, kept apart from the New
        /// members.
        /// </summary>
        [DataMember(Name = "Original")]
        public BaseTemplate Original { get; set; }

        /// <summary>
        /// A reference type, so it arrives null when the sender leaves it out.
        /// </summary>
        [DataMember(Name = "NewVersion")]
        public Version NewVersion { get; set; }

        [DataMember(Name = "NewIdentifier")]
        public string NewIdentifier { get; set; }

        [DataMember(Name = "NewChangeDescription")]
        public string NewChangeDescription { get; set; }

        /// <summary>
        /// New and old state travel together, so the receiver sees both ends of the state change.
        /// </summary>
        [DataMember(Name = "NewState")]
        public StateType NewState { get; set; }

        [DataMember(Name = "OldState")]
        public StateType OldState { get; set; }

        /// <summary>
        /// Every flag in this group is false when the sender leaves it out.
        /// </summary>
        [DataMember(Name = "IsSaveAs")]
        public bool IsSaveAs { get; set; }

        [DataMember(Name = "IsRenamed")]
        public bool IsRenamed { get; set; }

        [DataMember(Name = "IsTemplateModified")]
        public bool IsTemplateModified { get; set; }

        [DataMember(Name = "Extend")]
        public bool Extend { get; set; }

		#endregion
    }
}
