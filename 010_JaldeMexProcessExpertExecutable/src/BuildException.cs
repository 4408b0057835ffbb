namespace JaldeMex.ProcessExpert.Executable
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

    /// <summary>
    /// Build Exception object.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
    [SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly", Justification = "Seriaziable implementation not required.")]
    [SuppressMessage("Microsoft.Design", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
    public class BuildException : ServerException
    {
        /// <summary>
        /// Gets the summary record of the exception.
        /// </summary>
        /// <value>The summary record of the exception.</value>
        public Summary SummaryRecord { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildException" /> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        public BuildException(string message)
            : base(message)
        {
            // Starts with an empty summary rather than null, so the fault built from this
            // exception always carries a Summary object the client can read.
            this.SummaryRecord = new Summary();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildException" /> class.
        /// </summary>
        /// <param name="message">The exception message.</param>
        /// <param name="summaryRecord">The summary record of the exception.</param>
        public BuildException(string message, Summary summaryRecord)
            : base(message)
        {
            // The summary is stored as given with no null check, so a null passed here reaches the
            // client as a null Summary in the BuildFault.
            this.SummaryRecord = summaryRecord;
        }

        /// <summary>
        /// Generates the fault object to be thrown to the client.
        /// </summary>
        /// <remarks>This method is necessary for the client/server communication mechanism of PE.</remarks>
        /// <returns>The genrated Fault object.</returns>
        public override ServerInternalFault GenerateFault()
        {
            // Converts the exception into the BuildFault data contract, because only data-contract
            // objects cross to the client; the message and summary are copied across, and the
            // summary reference is shared, not cloned.
            return new BuildFault { Message = this.Message, Summary = this.SummaryRecord };
        }
    }
}
