/*
 * Serializable import result that collects validation results in a list created at construction
 * and exposes AddResult for appending to it.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class ImportResult : Result
    {
        public ImportResult()
        {
            ValidationResults = new List<ValidationResult>();
        }

        [DataMember]
        public IList<ValidationResult> ValidationResults { get; private set; }

        #region Methods

        /// <summary>
        /// Appends the entry as given; null and duplicate entries are not filtered out.
        /// </summary>
        public void AddResult(ValidationResult result)
        {
            ValidationResults.Add(result);
        }

        #endregion
    }
}
