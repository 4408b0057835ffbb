/*
 * Data contract that names one project file for download: the content it belongs to (name, type
 * and numeric key), the owning system, and the file name.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Transient")]
    public class DownloadProjectFile
    {
        [DataMember]
        public string ContentName { get; set; }

        [DataMember]
        public string ContentType { get; set; }

        [DataMember]
        public long ContentKey { get; set; }

        [DataMember]
        public string System { get; set; }

        [DataMember]
        public string FileName { get; set; }
    }
}
