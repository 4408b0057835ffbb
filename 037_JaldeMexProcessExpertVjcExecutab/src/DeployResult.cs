/*
 * Extends the shared Result type with a list of validation results, serialized under its own
 * contract name and namespace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    [DataContract(Name = "DeployResult", Namespace = "JaldeMex.ProcessExpert.Vjc.Executable")]
    public class DeployResult : Result
    {
        /// <summary>
        /// Null unless assigned; the property hands out this same list, so adding to it changes the
        /// result.
        /// </summary>
        private List<ValidationResult> _validationresults;

        /// <summary>
        /// List of validation results
        /// </summary>
        [DataMember(Name = "ValidationResults")]
        public List<ValidationResult> ValidationResults
        {
            get { return _validationresults; }
            set { _validationresults = value; }
        }
    }
}
