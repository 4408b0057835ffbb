using JaldeMex.ProcessExpert.Templatization.Source.Transient;
using JaldeMex.ProcessExpert.Templatization.Wizard;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Wizard
{
    /// <summary>
    /// Represents the <see cref="VjcGenieFacetCreationParameter"/> class associated to the Vjc's Genie Model.
    /// </summary>
    [DataContract(Name = "VjcGenieFacetCreationParameter", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Wizard")]
    public class VjcGenieFacetCreationParameter : FacetCreationParameter
    {
        #region Private Properties

        /// <summary>
        /// Holds the composite name
        /// </summary>
        private string _geniecomposite;

        /// <summary>
        /// Holds the list of associated Genies
        /// </summary>
        private List<WizardGenieFacetTransient> _geniefacets;
        #endregion

        #region Accessors

        /// <summary>
        /// Represents the composite name
        /// </summary>
        [DataMember(Name = "GenieComposite")]
        public string GenieComposite
        {
            get
            {
                // Null until set; this is a plain transfer field with no validation.
                return _geniecomposite;
            }
            set
            {
                // Stored as given without a change event, because this is a wizard parameter
                // rather than a tracked entity.
                _geniecomposite = value;
            }
        }

        /// <summary>
        /// Represents associated Genie Entity used in the Wizards.
        /// </summary>
        [DataMember(Name = "GenieFacets")]
        public List<WizardGenieFacetTransient> GenieFacets
        {
            // Null unless assigned or deserialized; callers must check before enumerating.
            get { return _geniefacets; }
            // The list reference is shared with the caller, so later changes to that list show
            // through here.
            set { _geniefacets = value; }
        }
        #endregion
    }

    #region WizardGenieFacetTransient

    /// <summary>
    /// Represents the <see cref="WizardGenieFacetTransient"/> class associated to the Vjc's Genie Model.
    /// </summary>
    [DataContract(Name = "WizardGenieFacetTransient", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Wizard")]
    public class WizardGenieFacetTransient
    {
        #region Private Members

        /// <summary>
        /// Represents identifier for a Genie.
        /// </summary>
        private string _identifier;

        /// <summary>
        /// Represents the Associated Genie
        /// </summary>
        private string _associatedgenie;

        /// <summary>
        /// Represents the Associated Genie's Path
        /// </summary>
        private string _associatedgeniepath;

        /// <summary>
        /// Represents the Content ID
        /// </summary>
        private long _contentid;

        /// <summary>
        /// Represents the Library Name
        /// </summary>
        private string _libraryname;

        /// <summary>
        /// Represents the equipmentparameter string.
        /// </summary>
        private string _equipmentparameter;

        /// <summary>
        /// Represents the clusterparameter string.
        /// </summary>
        private string _clusterparameter;

        /// <summary>
        /// Represents the version of genie
        /// </summary>
        private Version _version;

        /// <summary>
        /// Represents the Description for the Facet
        /// </summary>
        private string _description;

        /// <summary>
        /// Holds the Configured VariableGroup Transient Informations
        /// </summary>
        private List<ConfiguredElementGroupInformation> _configuredvariablegroupelements;

        #endregion

        #region Accessors

        /// <summary>
        /// Represents the Indentifier for the Genie
        /// </summary>
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get
            {
                // Plain transfer object; null until set, with no validation or notification.
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }

        /// <summary>
        /// Represents the Associated Genie
        /// </summary>
        [DataMember(Name = "AssociatedGenie")]
        public string AssociatedGenie
        {
            get
            {
                return _associatedgenie;
            }
            set
            {
                _associatedgenie = value;
            }
        }

        /// <summary>
        /// Represents the Associated Genie's Path
        /// </summary>
        [DataMember(Name = "AssociatedGeniePath")]
        public string AssociatedGeniePath
        {
            get
            {
                return _associatedgeniepath;
            }
            set
            {
                _associatedgeniepath = value;
            }
        }

        /// <summary>
        /// Represents the ContentId for the Genie
        /// </summary>
        [DataMember(Name = "ContentId")]
        public long ContentId
        {
            get
            {
                // Defaults to zero when unset, so zero cannot be told apart from a missing id.
                return _contentid;
            }
            set
            {
                _contentid = value;
            }
        }

        /// <summary>
        /// Represents the Library Name
        /// </summary>
        [DataMember(Name = "LibraryName")]
        public string LibraryName
        {
            get
            {
                // Null unless set; nothing here checks it against AssociatedGeniePath.
                return _libraryname;
            }
            set
            {
                _libraryname = value;
            }
        }

        /// <summary>
        /// Represents the Equipment Parameter
        /// </summary>
        [DataMember(Name = "EquipmentParameter")]
        public string EquipmentParameter
        {
            get
            {
                // Stored as a single string, not a GenieParameter; its format is not checked here.
                return _equipmentparameter;
            }
            set
            {
                _equipmentparameter = value;
            }
        }

        /// <summary>
        /// Represents the Cluster Parameter
        /// </summary>
        [DataMember(Name = "ClusterParameter")]
        public string ClusterParameter
        {
            get
            {
                // Kept separately from EquipmentParameter; either may be null.
                return _clusterparameter;
            }
            set
            {
                _clusterparameter = value;
            }
        }

        /// <summary>
        /// Represents the version of the Genie
        /// </summary>
        [DataMember(Name = "Version")]
        public Version Version
        {
            get
            {
                // Null when unset; System.Version is compared by component, not as text.
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        /// <summary>
        /// Represents the Description for the Facet
        /// </summary>
        [DataMember(Name = "Description")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Represents the Configured VariableGroup Transient Informations
        /// </summary>
        [DataMember(Name = "ConfiguredVariableGroupElements")]
        public List<ConfiguredElementGroupInformation> ConfiguredVariableGroupElements
        {
            get
            {
                // Same element type as VjcDataFacetCreationParameter, but a separate list per
                // genie; null unless assigned.
                return _configuredvariablegroupelements;
            }
            set
            {
                _configuredvariablegroupelements = value;
            }
        } 
        #endregion
    }
    #endregion
}
