/*
 * Result of an import that adds only a list of validation results to the base Result type.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    #region Result_Classes
    
    [DataContract(Name = "ImportResult", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class ImportResult : Result
    {
        /// <summary>
        /// Null until assigned; a null list and an empty list are distinct states to a reader.
        /// </summary>
        private List<ValidationResult> _validationresults;

        #region Class_Properties
        [DataMember(Name="ValidationResults")]
        public List<ValidationResult> ValidationResults
        {
            get { return _validationresults; }
            set { _validationresults = value; }
        }
        #endregion Class_Properties 
    }
    #endregion Result_Classes
}
