using JaldeMex.ProcessExpert.Templatization.Source.Transient;
using JaldeMex.ProcessExpert.Templatization.Wizard;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Wizard
{
    /// <summary>
    /// Represents the <see cref="VjcDataFacetCreationParameter"/> for the Vjc templatization.
    /// </summary>
    [DataContract(Name = "VjcDataFacetCreationParameter", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Wizard")]
    public class VjcDataFacetCreationParameter : FacetCreationParameter
    {
        #region Private Properties

        /// <summary>
        /// Holds the Configured VariableGroup Transient Informations
        /// </summary>
        private List<ConfiguredElementGroupInformation> _configuredvariablegroupelements;
        #endregion

        #region Accessor

        /// <summary>
        /// Represents the Configured VariableGroup Transient Informations
        /// </summary>
        [DataMember(Name = "ConfiguredVariableGroupElements")]
        public List<ConfiguredElementGroupInformation> ConfiguredVariableGroupElements
        {
            get
            {
                // Null unless assigned or deserialized; no empty list is created.
                return _configuredvariablegroupelements;
            }
            set
            {
                // Stores the caller's list by reference with no change notification, unlike the
                // entity properties.
                _configuredvariablegroupelements = value;
            }
        }
        #endregion
    }
}
