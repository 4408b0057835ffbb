using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Transient
{
    /// <summary>
    /// One downloadable project file, holding its content identity and the location it is written
    /// to on the engine machine.
    /// </summary>
    [DataContract(Name = "DownloadProjectFile", Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Transient")]
    public class DownloadProjectFile
    {
        private string _contentname;
        private string _contenttype;
        /// <summary>
        /// Defaults to zero when the field is not set or not received.
        /// </summary>
        private long _contentkey;
        private string _system;
        private string _filename;

        /// <summary>
        /// The file name of the Content property
        /// </summary>
        [DataMember(Name = "ContentName")]
        public string ContentName
        {
            get { return _contentname; }
            set { _contentname = value; }
        }

        /// <summary>
        /// The type of the Content property(VJC)
        /// </summary>
        [DataMember(Name = "ContentType")]
        public string ContentType
        {
            get { return _contenttype; }
            set { _contenttype = value; }
        }

        /// <summary>
        /// Content key
        /// </summary>
        [DataMember(Name = "ContentKey")]
        public long ContentKey
        {
            get { return _contentkey; }
            set { _contentkey = value; }
        }

        /// <summary>
        /// Name of the ExecutableSet with which the Content file is mapped/associated
        /// </summary>
        [DataMember(Name = "System")]
        public string System
        {
            get { return _system; }
            set { _system = value; }
        }

        /// <summary>
        /// destination location on engine machine
        /// </summary>
        [DataMember(Name = "FileName")]
        public string FileName
        {
            get { return _filename; }
            set { _filename = value; }
        }
    }
}
