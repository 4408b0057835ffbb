/*
 * Command that carries page style changes as three separate lists of PageStyleSettingTransient
 * (created, modified and deleted), plus a path to a zipped set of page styles, all as
 * data-contract members. The lists are independent: any of them may be null or empty, and nothing
 * here checks that an item appears in only one list. As a StaticTargetCommand it overrides
 * Execute, CanExecute and Initialize, and Initialize does nothing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    [DataContract(
        Name = "SavePageStyles", 
        Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class SavePageStyles : StaticTargetCommand
    {
        /// <summary>
        /// Each list is null until set, since no constructor or initializer creates it.
        /// </summary>
        private List<PageStyleSettingTransient> _createdpagestylesettings; 
        private List<PageStyleSettingTransient> _modifiedpagestylesettings; 
        /// <summary>
        /// Deleted entries use the same type as the other two lists, so a whole setting object, not
        /// just a key, is sent for each delete.
        /// </summary>
        private List<PageStyleSettingTransient> _deletedpagestyles; 
        
        /// <summary>
        /// Only the path string is stored and serialized; the zipped contents are not part of this
        /// command.
        /// </summary>
        private string _pagestyleszippedpath;

        [DataMember(Name = "CreatedPageStyleSettings")]
        public List<PageStyleSettingTransient> CreatedPageStyleSettings
        {
            get { return _createdpagestylesettings; }
            set { _createdpagestylesettings = value; }
        }

        [DataMember(Name = "ModifiedPageStyleSettings")]
        public List<PageStyleSettingTransient> ModifiedPageStyleSettings
        {
            get { return _modifiedpagestylesettings; }
            set { _modifiedpagestylesettings = value; }
        }

        [DataMember(Name = "DeletedPageStyles")]
        public List<PageStyleSettingTransient> DeletedPageStyles
        {
            get { return _deletedpagestyles; }
            set { _deletedpagestyles = value; }
        }



        [DataMember(Name = "PageStylesZippedPath")]
        public string PageStylesZippedPath
        {
            get { return _pagestyleszippedpath; }
            set { _pagestyleszippedpath = value; }
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override Boolean CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
