/*
 * Carries a deployment outcome that extends the shared Result data contract with a serialized list
 * of project validation results, which callers fill one at a time through AddResult.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ptd = JaldeMex.ProcessExpert.Project;
using Fe = JaldeMex.ProcessExpert.FoundationEssentials;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable")]
    public class DeployResult : Fe.DataContracts.Result
    {
        public DeployResult()
        {
            // Starts the list empty so AddResult can append right away; the private setter leaves
            // this class as the only place that can replace it.
            ValidationResults = new List<Ptd.ValidationResult>();
        }

        [DataMember]
        public IList<Ptd.ValidationResult> ValidationResults
        {
            get;
            private set;
        }

        public void AddResult(Ptd.ValidationResult result)
        {
            ValidationResults.Add(result);
        }
    }
}
