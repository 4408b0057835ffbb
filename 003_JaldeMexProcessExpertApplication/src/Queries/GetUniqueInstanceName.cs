/*
 * Declares a data-contract query on QueryInfo whose only argument is a template identifier string.
 */
namespace JaldeMex.ProcessExpert.Application.Queries {
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "GetUniqueInstanceName", Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
    public class GetUniqueInstanceName : QueryInfo {

        /// <summary>
        /// Stored as given, with no check for null or empty values; it serializes under the name
        /// TemplateIdentifier.
        /// </summary>
        private string _templateidentifier;

        [DataMember(Name = "TemplateIdentifier")]
        public string TemplateIdentifier {
            get {
                return _templateidentifier;
            }
            set {
                _templateidentifier = value;
            }
        }

        public override Result Execute() {
            throw new NotImplementedException("Not implemented");
        }
    }
}
