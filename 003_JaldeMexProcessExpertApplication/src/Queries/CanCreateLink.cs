/*
 * Defines CanCreateLinkArgs, a serializable holder for a source instance, a source interface, a
 * list of destination InstanceInterfaceInformaion entries and a NewLink flag. It also defines the
 * CanCreateLink query type, which declares no members of its own. The argument class only stores
 * values: no property checks its input or supplies a default.
 */
namespace JaldeMex.ProcessExpert.Application.Queries {
    using JaldeMex.ProcessExpert.Application.Source.Queries.Arguments;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Instantiation;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Name = "CanCreateLinkArgs", Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
    public class CanCreateLinkArgs {

        /// <summary>
        /// Null until assigned, and still null after deserialization when no Destination member is
        /// present, so readers must allow for it.
        /// </summary>
        private List<InstanceInterfaceInformaion> _destination;
        private Instance _sourceinstance;
        private InstanceInterface _sourceinterface;
        /// <summary>
        /// Defaults to false when never set or when absent from the serialized data.
        /// </summary>
        private bool _newlink;

        [DataMember(Name = "Destination")]
        public List<InstanceInterfaceInformaion> Destination {
            get {
                return _destination;
            }
            set {
                _destination = value;
            }
        }

        [DataMember(Name = "SourceInstance")]
        public Instance SourceInstance {
            get {
                return _sourceinstance;
            }
            set {
                _sourceinstance = value;
            }
        }

        [DataMember(Name = "SourceInterface")]
        public InstanceInterface SourceInterface {
            get {
                return _sourceinterface;
            }
            set {
                _sourceinterface = value;
            }
        }

        [DataMember(Name = "NewLink")]
        public bool NewLink {
            get {
                return _newlink;
            }
            set {
                _newlink = value;
            }
        }
    }

    [DataContract(Name = "CanCreateLink", Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
    public class CanCreateLink : QueryInfo {
        public override Result Execute() {
            throw new NotImplementedException("Not implemented");
        }
    }
}
