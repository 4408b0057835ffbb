/*
 * Command that copies IsEnableAnalysis onto its target project's analysis flag and reports
 * success.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class EnableProjectAnalysis : StaticTargetCommand
    {
        [DataMember]
        public bool IsEnableAnalysis { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// The flag is assigned directly with no validation, and success is returned unless the
        /// cast to Project throws.
        /// </summary>
        public override Result Execute()
        {
            ((Project) Target).IsEnableAnalysis = IsEnableAnalysis;
            return new Result{IsSuccess = true};
        }

        public override void Initialize()
        {
            // Do nothing.
        }
    }
}
