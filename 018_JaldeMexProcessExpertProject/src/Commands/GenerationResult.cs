/*
 * Result of a generation run: a list of validation results plus two separate completion flags, one
 * for analyze errors and one for errors in general.
 */
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    #region Result_Classes
    [DataContract(Name = "GenerationResult", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class GenerationResult : Result
    {
        /// <summary>
        /// Not initialized here, so it is null unless the producer assigns a list.
        /// </summary>
        private List<ValidationResult> _validationresults;
        private bool _completedwithanalyzeerrors;
        private bool _completedwitherrors;

        #region Class_Properties
        [DataMember(Name="ValidationResults")]
        public List<ValidationResult> ValidationResults
        {
            get { return _validationresults; }
            set { _validationresults = value; }
        }
        [DataMember(Name="CompletedWithAnalyzeErrors")]
        public bool CompletedWithAnalyzeErrors
        {
            get { return _completedwithanalyzeerrors; }
            set { _completedwithanalyzeerrors = value; }
        }
        /// <summary>
        /// Set independently of CompletedWithAnalyzeErrors; both flags read false by default when
        /// neither is assigned or sent.
        /// </summary>
        [DataMember(Name = "CompletedWithErrors")]
        public bool CompletedWithErrors
        {
            get { return _completedwitherrors; }
            set { _completedwitherrors = value; }
        }
        #endregion Class_Properties 
    }
    #endregion Result_Classes
}
