using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Result of provided versioning and location information for save
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class SaveTemplateInformationResult
    {
        /// <summary>
        /// Indicates if the base template provided is used (either explicitly or implicitly) by another element of the system.
        /// </summary>
        [DataMember]
        public bool IsUsed { get; private set; }
        
        /// <summary>
        /// Version options available for save.
        /// </summary>
        [DataMember]
        public List<Version> Versions { get; private set; }
       
        /// <summary>
        /// Available locations where the provided base template can be saved.        
        /// </summary>
        [DataMember]
        public IList<object> Locations { get; private set; }

        /// <summary>
        /// Create a new SaveTemplateInformationResult object.
        /// </summary>
        /// <param name="isUsed">Indicates if provided base template is being used.</param>
        /// <param name="versions">Version options available for save.</param>
        /// <param name="locations">Available locations where the provided base template can be saved.</param>
        public SaveTemplateInformationResult(bool isUsed, List<Version> versions, IEnumerable<Group> locations)
        {
            IsUsed = isUsed;
            Versions = versions;
            // Null locations leave Locations null, so a caller can tell "not loaded" apart from an
            // empty list.
            if (locations != null)
            {
                // Copied into a list of object so it serializes as a plain collection that does
                // not depend on the Group type.
                Locations = new List<object>(locations);
            }            
        }
    }
}
