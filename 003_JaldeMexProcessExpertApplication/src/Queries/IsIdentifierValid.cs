/*
 * Declares a data-contract query on QueryInfo that carries three arguments: an instance
 * identifier, a template identifier and a target Folder. The properties are plain stores, so
 * nothing here rejects null or empty input.
 */
namespace JaldeMex.ProcessExpert.Application.Queries {
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Instantiation;
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "IsIdentifierValid", Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
    public class IsIdentifierValid : QueryInfo {

        /// <summary>
        /// Both identifiers default to null; the two strings are independent, and nothing here ties
        /// one to the other.
        /// </summary>
        private string _instanceidentifier;
        private string _templateidentifier;
        /// <summary>
        /// Holds a Folder object, not a key string, so a Folder is serialized along with the query
        /// under the name TargetFolder.
        /// </summary>
        private Folder _targetfolder;

        [DataMember(Name = "InstanceIdentifier")]
        public string InstanceIdentifier {
            get {
                return _instanceidentifier;
            }
            set {
                _instanceidentifier = value;
            }
        }

        [DataMember(Name = "TemplateIdentifier")]
        public string TemplateIdentifier {
            get {
                return _templateidentifier;
            }
            set {
                _templateidentifier = value;
            }
        }

        [DataMember(Name = "TargetFolder")]
        public Folder TargetFolder {
            get {
                return _targetfolder;
            }
            set {
                _targetfolder = value;
            }
        }

        public override Result Execute() {
            throw new NotImplementedException("Not implemented");
        }
    }
}
