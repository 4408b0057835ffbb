/*
 * Describes one folder and its contents as a data contract for import. It holds the folder's
 * identifier, action, description and location, its nested subfolders and instance records, and
 * validity details.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class FolderInfo
    {
        /// <summary>
        /// Both collections start empty and have private setters, so a tree is built by adding to
        /// them.
        /// </summary>
        public FolderInfo()
        {
            SubfolderInfo = new List<FolderInfo>();
            InstanceRecords = new List<ApplicationInstanceInfo>();
        }

        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public bool IsValidAction { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Location { get; set; }

        /// <summary>
        /// Recursive: each subfolder is itself a FolderInfo with its own subfolders and instances.
        /// </summary>
        [DataMember]
        public IList<FolderInfo> SubfolderInfo { get; private set; }

        [DataMember]
        public IList<ApplicationInstanceInfo> InstanceRecords { get; private set; }

        [DataMember]
        public Validity FolderValidity { get; set; }

        /// <summary>
        /// Mark a row whose cell count differed from its header count, and the row count read with
        /// it.
        /// </summary>
        [DataMember]
        public bool IsRowItemNotMatching { get; set; }

        [DataMember]
        public int RowItemCount { get; set; }

        /// <summary>
        /// These separate a parent folder missing from the import data from one missing in the
        /// system.
        /// </summary>
        [DataMember]
        public bool ParentFolderNotExists { get; set; }

        [DataMember]
        public bool ParentFolderNotExistsInSystem { get; set; }
    }
}
