using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.RepositoryCache;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// reports result.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class PrintReportResult : AccessContentResult
    {
        /// <summary>
        /// Path of the report
        /// </summary>
        [DataMember]
        public List<string> ReportPaths { get; set; }
    }

    /// <summary>
    /// A command which generates the reports for selected project / pages.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class PrintReport : AccessContent
    {
        #region Properties

        /// <summary>
        /// Project name
        /// </summary>
        [DataMember]
        public string ProjectIdentifier { get; set; }

        /// <summary>
        /// List of page identifiers
        /// </summary>
        [DataMember]
        public IList<string> PageIdentifiers { get; set; }

        /// <summary>
        /// Information about the external projects coming with the active project.
        /// </summary>
        [DataMember]
        public IList<IncludeInfo> Includes { get; set; }

        #endregion

        #region Command execute

        /// <summary>
        /// Execute the command 
        /// </summary>
        /// <returns>Report Command Result</returns>
        protected override ToolCommandResultBase Execute()
        {
            // We read the participants content.If it has been modified, we also cache it to
            // be sure that all pages are on the participant.
            Behavior = Behavior.Cache;

            // Success is always reported; failed pages show only as missing report paths.
            PrintReportResult result = new PrintReportResult()
                {
                    HasSucceeded = true,
                    ReportPaths = new List<string>(),
                };

            // The include projects are extracted locally before linking, so their pages exist for
            // printing.
            ProjectContent.ExtractLocally(Connector, Includes);

            VjcSession.Installed.LinkContent(LocalPath, ProjectIdentifier, false);

            // A null page list throws here, before any page is printed.
            foreach (string pageName in PageIdentifiers)
            {
                try
                {
                    string report = VjcSession.Installed.PrintPage(ProjectIdentifier, pageName);
                    // Empty report paths are left out of the result.
                    if (!string.IsNullOrEmpty(report))
                    {
                        result.ReportPaths.Add(report);
                    }
                }
                catch (System.Exception ex)
                {
                    // Log the error. Keep going until all pages are done.
                    Connector.Logger.Trace(CultureInfo.InvariantCulture, ex.Message);
                }
            }

            return result;
        }

        #endregion
    }
}
