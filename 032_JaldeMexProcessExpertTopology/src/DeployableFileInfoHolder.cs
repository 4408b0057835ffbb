/*
 * Serializable holder that pairs a file's category and name with its list of DeployableFileInfo
 * content entries and an IsSubProjectInclude flag; all are auto-properties, so the list is null
 * until assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "DeployableFileInfoHolder", Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class DeployableFileInfoHolder
    {
				[DataMember(Name = "FileCategory")]
        public string FileCategory { get; set; }

				[DataMember(Name = "FileName")]
        public string FileName { get; set; }

				[DataMember(Name = "DeployableFileContent")]
        public List<DeployableFileInfo> DeployableFileContent { get; set; }

				[DataMember(Name = "IsSubProjectInclude")]
        public bool IsSubProjectInclude { get; set; }

    }
}
