/*
 * Fetches the audit provider's last recorded operation for EntityKey and returns it as a
 * LastActionSummaryResult. CanExecute does the lookup and caches the summary in ActionSummary, so
 * it must run successfully before Execute. Execute reuses that cached summary and joins the
 * detailed message from its base text and six extension fields.
 */
namespace JaldeMex.ProcessExpert.Core.Commands
{
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core.Source.DataObjects;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class GetLastActionSummary : StaticTargetCommand
    {
        [DataMember]
        public string EntityKey { get; set; }

        /// <summary>
        /// Set only by RetrieveLastActionSummary; Execute needs it to be non-null.
        /// </summary>
        private ILastActionSummary ActionSummary { get; set; }

        public override Result Execute()
        {
            // The detailed text is split across a base field and six extensions. String
            // concatenation treats null parts as empty, so "abc" with all extensions null gives
            // "abc".
            var detailedMessage = this.ActionSummary.DetailedMessage + this.ActionSummary.DetailedMessageExtension1 + this.ActionSummary.DetailedMessageExtension2 + this.ActionSummary.DetailedMessageExtension3 + this.ActionSummary.DetailedMessageExtension4 + this.ActionSummary.DetailedMessageExtension5 + this.ActionSummary.DetailedMessageExtension6;
            return new LastActionSummaryResult(this.ActionSummary.Severity, this.ActionSummary.EntityKey, this.ActionSummary.Message, detailedMessage, this.ActionSummary.LastAction);
        }

        public override bool CanExecute()
        {
            // A null summary, meaning no recorded operation for the key, makes the command not
            // executable. A non-null one is kept for Execute.
            return this.RetrieveLastActionSummary() != null;
        }

        public override void Initialize()
        {
        }

        private ILastActionSummary RetrieveLastActionSummary()
        {
            this.ActionSummary = SvcExecutionContext.Current.AuditProvider.GetLastOperation(this.EntityKey);
            return this.ActionSummary;
        }
    }
}
