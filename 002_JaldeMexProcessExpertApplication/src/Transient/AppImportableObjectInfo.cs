/*
 * Holds what an application import found in a source file, for passing across a data-contract
 * boundary: the folder, instance and workspace records it read, the file path and whether that
 * path is relative, and an error text.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class AppImportableObjectInfo
    {
        /// <summary>
        /// Starts all three lists empty so callers can add to them without a null check.
        /// FolderRecords has a private setter, so outside code can fill it but not replace it.
        /// </summary>
        public AppImportableObjectInfo()
        {
            FolderRecords = new List<FolderInfo>();
            InstanceRecords = new List<ApplicationInstanceInfo>();
            WorkSpaceRecords = new List<AssetWorkspaceInfo>();
        }

        [DataMember]
        public bool IsRelativePath { get; set; }

        [DataMember]
        public string ActualFilepath { get; set; }

        [DataMember]
        public List<FolderInfo> FolderRecords { get; private set; }

        [DataMember]
        public List<ApplicationInstanceInfo> InstanceRecords { get; set; }

        [DataMember]
        public List<AssetWorkspaceInfo> WorkSpaceRecords { get; set; }

        [DataMember]
        public string ErrorString { get; set; }
    }
}
