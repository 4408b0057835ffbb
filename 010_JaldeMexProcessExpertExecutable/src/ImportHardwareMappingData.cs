using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// One imported hardware mapping row with its validation state. Only members marked DataMember
    /// are serialized, so KeyID, IsUpdated, ProjectFacetExists, HardwareExists, ProjectFacetDetail
    /// and HardwareData stay local to the process that fills them and arrive at their defaults on
    /// the other side of a serialization boundary.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class ImportHardwareMappingData
    {
        /// <summary>
        /// Gets or sets KeyID.
        /// </summary>
        /// <value>
        /// The KeyID.
        /// </value>
        public int KeyID { get; set; }
        /// <summary>
        /// Gets or sets the HW template.
        /// </summary>
        /// <value>
        ///  The HW template.
        /// </value>
        [DataMember]
        public string HardwareTemplate { get; set; }

        /// <summary>
        ///  Gets or sets the facetInstance interface.
        /// </summary>
        /// <value>
        /// The HW mapping IF.
        /// </value>
        [DataMember]
        public string HardwareMappingIf { get; set; }

        /// <summary>
        /// Gets or sets the type of the HW mapping.
        /// </summary>
        /// <value>
        /// The type of the HW mapping.
        /// </value>
        [DataMember]
        public string HardwareMappingType { get; set; }

        /// <summary>
        /// Gets or sets the project facetInstance instance.
        /// </summary>
        /// <value>
        /// The project Instance.
        /// </value>
        [DataMember]
        public string ProjectFacetInstance { get; set; }

        /// <summary>
        /// Gets or sets the project facetInstance.
        /// </summary>
        /// <value>
        /// The project instance.
        /// </value>
        [DataMember]
        public string ProjectFacet { get; set; }

        /// <summary>
        /// Gets or sets the type of the project facetInstance.
        /// </summary>
        /// <value>
        ///  The type of the project facetInstance.
        /// </value>
        [DataMember]
        public string ProjectFacetType { get; set; }

        /// <summary>
        /// Gets or sets the facetInstance interface.
        /// </summary>
        /// <value>
        /// The facetInstance interface.
        /// </value>
        [DataMember]
        public string FacetInterface { get; set; }

        /// <summary>
        /// Gets or sets the type of the facetInstance interface.
        /// </summary>
        /// <value>
        /// The type of the facetInstance interface.
        /// </value>
        [DataMember]
        public string FacetInterfaceType { get; set; }

        /// <summary>
        /// Gets or sets the failed reason.
        /// </summary>
        /// <value>
        /// The failed reason.
        /// </value>
        [DataMember]
        public string FailedReason { get; set; }

        /// <summary>
        /// Gets or sets the executable instance id.
        /// </summary>
        /// <value>
        /// The execuatble instance ID.
        /// </value>
        [DataMember]
        public string ExecutableId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is duplicate.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is duplicate; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsDuplicate { get; set; }

        /// <summary>
        /// Gets or sets the valid or invalid.
        /// </summary>
        /// <value>
        /// The valid or invalid.
        /// </value>
        [DataMember]
        public ValidOrInvalid ValidOrInvalid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is updated.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is updated; otherwise, <c>false</c>.
        /// </value>
        public bool IsUpdated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the mapping  is compatible .
        /// </summary>
        /// <value>
        ///  Flag indicating  the mapping  is compatible or not.
        /// </value>
        [DataMember]
        public bool IsCompatible { get; set; }

        /// <summary>
        /// Gets or sets the mapped instance.
        /// </summary>
        /// <value>
        /// The mapped instance.
        /// </value>
        [DataMember]
        public string HardwareInstance { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [project facetInstance exists].
        /// </summary>
        /// <value>
        /// <c>true</c> if [project facetInstance exists]; otherwise, <c>false</c>.
        /// </value>
        public bool ProjectFacetExists { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Hardware exists].
        /// </summary>
        /// <value>
        /// <c>true</c> if [Hardware exists]; otherwise, <c>false</c>.
        /// </value>
        public bool HardwareExists { get; set; }

        /// <summary>
        /// Gets or sets the project facetInstance detail.
        /// </summary>
        /// <value>
        /// The project facetInstance detail.
        /// </value>
        public KeyValuePair<AssignmentInterface, ProjectFacet> ProjectFacetDetail { get; set; }
        /// <summary>
        /// Gets or sets the transient hardware data.
        /// </summary>
        /// <value>
        /// The transient hardware data.
        /// </value>
        public HardwareData HardwareData { get; set; }
    }
}
