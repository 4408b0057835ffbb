using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Result of the Import Empty Pages command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class PageImportSummaryResult : Result
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public PageImportSummaryResult()
        {
            // Summary is created here and never replaced, so the Add methods below never meet a
            // null summary.
            this.Summary = new Summary();
        }

        /// <summary>
        /// Gets the summary.
        /// </summary>
        /// <value>
        /// The summary.
        /// </value>
        [DataMember]
        public Summary Summary { get; private set; }

        /// <summary>
        /// Adds the informatory messages.
        /// </summary>
        /// <param name="messages">The messages.</param>
        public void AddInformatoryMessages(List<string> messages)
        {
            this.Summary.AddInformatoryMessages(messages);
        }

        /// <summary>
        /// Adds the warning messages.
        /// </summary>
        /// <param name="warnings">The warnings.</param>
        public void AddWarningMessages(List<string> warnings)
        {
            this.Summary.AddWarningMessages(warnings);
        }

        /// <summary>
        /// Adds the error messages.
        /// </summary>
        /// <param name="errors">The errors.</param>
        public void AddErrorMessages(List<string> errors)
        {
            this.Summary.AddErrorMessages(errors);
        }
    }
}
