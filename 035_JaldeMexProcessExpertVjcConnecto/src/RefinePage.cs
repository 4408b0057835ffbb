using System.Security.Permissions;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Tools;
using System.Runtime.Serialization;
using PageManagement = JaldeMex.ProcessExpert.Vjc.Tools.PageManagement;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Encapsulates all information need for a Refine Page operation.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class RefinePage : RefineBase
    {
        /// <summary>
        /// Backing field that keeps RefreshCacheRequired in step with the base class RefreshCache.
        /// </summary>
        private bool refreshCache;

        /// <summary>
        /// Gets or sets a value indicating whether the refine page needs to update the cache.
        /// </summary>
        [DataMember]
        public bool RefreshCacheRequired
        {
            get
            {
                return this.refreshCache;
            }

            set
            {
                this.refreshCache = value;
                // Setting this property also sets the base class RefreshCache, so both always hold
                // the same value.
                this.RefreshCache = value;
            }
        }

        /// <summary>
        /// Gets or sets the page name.
        /// </summary>
        [DataMember]
        public string PageName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Project is controlled by an old version of Citect
        /// and needs an upgrade step.
        /// </summary>
        [DataMember]
        public bool IsProjectUpgradeRequired { get; set; }

        /// <summary>
        /// Contains the session property name for the refine page args.
        /// </summary>
        public const string PageSessionProperty = "Page";

        /// <summary>
        /// Execute the refine page operation on the controlled project.
        /// </summary>
        /// <param name="vjcProject">The Vjc project instance.</param>
        /// <param name="timer">Elapsed time logger.</param>
        protected override void ProcessProject(VjcProject vjcProject, StopwatchLogger timer)
        {
            // Page DBF files are cleared before the page is opened so the page is built from fresh
            // data.
            PageManagement.ClearPageDbfFiles(vjcProject);
            var page = new Page(vjcProject, this.PageName);
            page.EnsureOpen();
            // Stored under "Page" followed by the page name, so several open pages each keep their
            // own entry.
            this.Connector.SetSessionProperty(PageSessionProperty + this.PageName, page);
            // The timer may be null, and then only the timing log is skipped.
            if (timer != null)
            {
                timer.Elapsed("Vjc tool opened '{0}'", this.PageName);
            }
        }

        /// <summary>
        /// Configures the vjc tool main window.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void ConfigureWindowsPosition()
        {
            // The true argument is passed for the page-editing layout of the window.
            VmCommandsHelper.ConfigureWindowsPosition(this.Connector, true, this.IsProjectUpgradeRequired);
        }
    }
}
