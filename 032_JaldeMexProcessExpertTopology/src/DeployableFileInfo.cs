/*
 * Carries a deployable file's path, identifier and selection flag as a plain data-contract object
 * with public setters. Unlike the entity types beside it, it has no base class, raises no change
 * notifications and does no validation, so null or empty values are stored as given.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ExecutableBaseContract;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "DeployableFileInfo")]
	public class DeployableFileInfo
    {
        private string _fullpath;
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

        private string _fileidentifier;
        [DataMember(Name = "FileIdentifier")]
        public string FileIdentifier
        {
            get
            {
                return _fileidentifier;
            }
            set
            {
                _fileidentifier = value;
            }
        }

        /// <summary>
        /// Defaults to false, so an instance whose selection was never set or never serialized
        /// counts as not selected.
        /// </summary>
        private bool _isfileselectedfordeployment;
        [DataMember(Name = "IsFileSelectedForDeployment")]
        public bool IsFileSelectedForDeployment
        {
            get
            {
                return _isfileselectedfordeployment;
            }
            set
            {
                _isfileselectedfordeployment = value;
            }
        }
    }
}
