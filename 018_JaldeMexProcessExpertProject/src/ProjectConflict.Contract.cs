/*
 * Describes one project conflict as a serializable row: an identifier, a projects string, the
 * import and file versions as text, and an IsSelected flag. The versions are strings, so any
 * comparison between ImportVersion and FileVersion must happen elsewhere. Nothing here parses or
 * checks them.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name="ProjectConflict",Namespace="JaldeMex.ProcessExpert.Project")]
    public class ProjectConflict
    {
        private
        string _identifier;
        /// <summary>
        /// This is a single string rather than a list, so if there are several projects the sender
        /// must pack them into it.
        /// </summary>
        string _projects;
        string _importversion;
        string _fileversion;
        bool _isselected;
    
        [DataMember(Name="Identifier")]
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
    
        [DataMember(Name="Projects")]
        public string Projects
        {
            get
            {
                return _projects;
            }
            set
            {
                _projects = value;
            }
        }
    
        [DataMember(Name="ImportVersion")]
        public string ImportVersion
        {
            get
            {
                return _importversion;
            }
            set
            {
                _importversion = value;
            }
        }
    
        [DataMember(Name="FileVersion")]
        public string FileVersion
        {
            get
            {
                return _fileversion;
            }
            set
            {
                _fileversion = value;
            }
        }
    
        /// <summary>
        /// Defaults to false, so a conflict reads as not selected until a sender sets it.
        /// </summary>
        [DataMember(Name="IsSelected")]
        public bool IsSelected
        {
            get
            {
                return _isselected;
            }
            set
            {
                _isselected = value;
            }
        }
    }
}
