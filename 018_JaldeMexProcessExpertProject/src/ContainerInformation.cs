/*
 * Plain data-contract record describing a container. It holds the container's identifier and
 * state, identifier-validity results, a path list with a selected path type, facets, application
 * instances, target facet keys and several flags. It does not derive from Entity, so nothing
 * raises PropertyChanged and every setter simply stores the value. Reference-typed members are
 * null until assigned. The lists are stored by reference, so later changes to a list passed in are
 * visible here.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentails;
using JaldeMex.ProcessExpert.Application;


namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name = "ContainerInformation", Namespace = "JaldeMex.ProcessExpert.Project")]
    public class ContainerInformation
    {
        private string _identifier;
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get
            {
                return this._identifier;
            }
            set
            {
                // The identifier is stored as given, with no check that it is non-empty, and
                // IsIdentifierValid is not recomputed when it changes.
                this._identifier = value;
            }
        }
        private ContainerState _containerstate;
        [DataMember(Name = "ContainerState")]
        public ContainerState ContainerState
        {
            get
            {
                return this._containerstate;
            }
            set
            {
                this._containerstate = value;
            }
        }
        private bool _issytemmodifiedcontainername;
        /// <summary>
        /// The Name argument fixes the wire name with the spelling shown, so renaming the property
        /// alone keeps serialized messages compatible, but editing Name does not.
        /// </summary>
        [DataMember(Name = "IsSytemModifiedContainerName")]
        public bool IsSytemModifiedContainerName
        {
            get
            {
                return this._issytemmodifiedcontainername;
            }
            set
            {
                this._issytemmodifiedcontainername = value;
            }
        }
        private bool _isidentifiervalid;
        [DataMember(Name = "IsIdentifierValid")]
        public bool IsIdentifierValid
        {
            get
            {
                return this._isidentifiervalid;
            }
            set
            {
                // This flag is kept separately from IdentifierValidityErrorMessage, and nothing
                // here keeps the flag and the message consistent with each other.
                this._isidentifiervalid = value;
            }
        }
        private string _identifiervalidityerrormessage;
        [DataMember(Name = "IdentifierValidityErrorMessage")]
        public string IdentifierValidityErrorMessage
        {
            get
            {
                return this._identifiervalidityerrormessage;
            }
            set
            {
                this._identifiervalidityerrormessage = value;
            }
        }
        private List<string> _pathlist;
        [DataMember(Name = "PathList")]
        public List<string> PathList
        {
            get
            {
                return this._pathlist;
            }
            set
            {
                // The setter stores the caller's list itself, not a copy, and HidePathList is a
                // separate flag that does not clear it.
                this._pathlist = value;
            }
        }
        private string _selectedpathtype;
        [DataMember(Name = "SelectedPathType")]
        public string SelectedPathType
        {
            get
            {
                return this._selectedpathtype;
            }
            set
            {
                this._selectedpathtype = value;
            }
        }
        private List<InstanceFacet> _facets;
        [DataMember(Name = "Facets")]
        public List<InstanceFacet> Facets
        {
            get
            {
                return this._facets;
            }
            // Facets and TargetFacetKeys are independent lists, and nothing here ties the keys to
            // the facet objects held in Facets.
            set
            {
                this._facets = value;
            }
        }
        private List<ApplicationInstance> _instances;
        [DataMember(Name = "Instances")]
        public List<ApplicationInstance> Instances
        {
            get
            {
                return this._instances;
            }
            set
            {
                // This list holds ApplicationInstance objects directly rather than keys, so
                // serializing this record serializes each instance along with it.
                this._instances = value;
            }
        }
        private List<long> _targetfacetkeys;
        [DataMember(Name = "TargetFacetKeys")]
        public List<long> TargetFacetKeys
        {
            get
            {
                return this._targetfacetkeys;
            }
            set
            {
                this._targetfacetkeys = value;
            }
        }
        private bool _hidepathlist;
        [DataMember(Name = "HidePathList")]
        public bool HidePathList
        {
            get
            {
                return this._hidepathlist;
            }
            set
            {
                this._hidepathlist = value;
            }
        }
        private bool _isblankcontainername;
        [DataMember(Name = "IsBlankContainerName")]
        public bool IsBlankContainerName
        {
            get
            {
                return this._isblankcontainername;
            }
            set
            {
                this._isblankcontainername = value;
            }
        }
        /// <summary>
        /// All the bool flags default to false when they are unset or omitted from a message,
        /// because no constructor or field initializer sets them.
        /// </summary>
        private bool _hasonlyfacets;
        [DataMember(Name = "HasOnlyFacets")]
        public bool HasOnlyFacets
        {
            get
            {
                return this._hasonlyfacets;
            }
            set
            {
                this._hasonlyfacets = value;
            }
        }
    }
}
