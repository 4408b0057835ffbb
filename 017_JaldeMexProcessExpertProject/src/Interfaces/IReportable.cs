namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using System.Collections.Generic;
    using FoundationEssentials.Reporting;

    /// <summary>
    /// Interface for objects which can be the target of report
    /// </summary>
    public interface IReportable
    {
        /// <summary>
        /// Gets the project record
        /// </summary>
        /// <returns>A project record</returns>
        BaseProjectRecord GetProjectRecord();

        /// <summary>
        /// Gets the participant report
        /// </summary>
        /// <returns>List of participant strings</returns>
        List<string> GetParticipantReport();
    }

    /// <summary>
    /// Interface for supervision tags instance
    /// </summary>
    public interface ISupervisionReportable : IReportable
    {
        /// <summary>
        /// Gets the supervision tags
        /// </summary>
        /// <returns>List of supervision tags strings</returns>
        List<string> GetSupervisionTags();
    }
}
