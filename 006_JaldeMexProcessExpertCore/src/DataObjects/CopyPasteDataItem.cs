/*
 * A data contract describing one copy-and-paste item by two numeric keys and six strings: its own
 * key, identifier, version, full path, type, owning system name, that system's key and domain.
 * Every property is a plain stored value with no checks or cross-field rules. Nothing here ties
 * SystemKey to System or Key to Identifier.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "CopyPasteDataItem", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public partial class CopyPasteDataItem
    {
        /// <summary>
        /// A long, so an unset key reads as zero; nothing here marks zero as invalid.
        /// </summary>
        private long _key;
        private string _identifier;
        /// <summary>
        /// The version is held as text and never parsed.
        /// </summary>
        private string _version;
        private string _fullpath;
        private string _type;
        private string _system;
        private long _systemkey;
        private string _domain;


        [DataMember(Name = "Key")]
        public long Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }
        [DataMember(Name = "Version")]
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }
        [DataMember(Name = "FullPath")]
        public string FullPath
        {
            get
            {
                return _fullpath;
            }
            set
            {
                _fullpath = value;
            }
        }
        [DataMember(Name = "Type")]
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        /// <summary>
        /// A property named System hides the System namespace inside this class. Code added to this
        /// class must therefore reach framework types through the global:: prefix or through using
        /// directives.
        /// </summary>
        [DataMember(Name = "System")]
        public string System
        {
            get
            {
                return _system;
            }
            set
            {
                _system = value;
            }
        }
        [DataMember(Name = "SystemKey")]
        public long SystemKey
        {
            get
            {
                return _systemkey;
            }
            set
            {
                _systemkey = value;
            }
        }
        [DataMember(Name = "Domain")]
        public string Domain
        {
            get
            {
                return _domain;
            }
            set
            {
                _domain = value;
            }
        }
       
    }
}
