namespace JaldeMex.ProcessExpert.Vjc.Project.KernelCommands
{
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data.Locking;
    using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationServices;
    using JaldeMex.ProcessExpert.Project;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// Only administrators may run this command.
    /// </summary>
    [Export(typeof(Command))]
    [KernelCommandPermission(Allow = TerminalUserRoles.Administrator)]
    public class RefreshPage : Command
    {
        /// <summary>
        /// Gets the name of the group the command belongs to.
        /// </summary>
        /// <value>The name of the group.</value>
        public override string GroupName
        {
            get { return "Vjc"; }
        }

        /// <summary>
        /// Gets the command execution requirements.
        /// </summary>
        public override Prerequisite Condition
        {
            get { return Prerequisite.User; }
        }

        /// <summary>
        /// Returns the command syntax and help information
        /// </summary>
        /// <returns>
        /// HelpInfo with command synthx and help information
        /// </returns>
        public override HelpInfo Help()
        {
            return new HelpInfo("Refresh specified page or all pages in specified project.",
                new List<string>() 
                 { 
                    "<project> Name of the VJC project who's pages to refresh", 
                    "<page>    Name of the page to refresh. If not specified all pages in the project are refreshed", 
                 });
        }

        /// <summary>
        /// Determines if one of the projects matching the input has the text of the first parameter
        /// </summary>
        /// <param name="currents">List containing the input</param>
        /// <returns>List of project names</returns>
        public override ICompletion GetCompletion(IList<string> currents)
        {
            var dataProvider = SvcExecutionContext.Current.DataProvider;
            if (currents.Count == 2)
            {
                var projects = dataProvider.All<VjcProject>();
                List<string> projectNames = projects.Select(p => p.Identifier).ToList();
                return new CompletionList(projectNames);
            }
            else if (currents.Count == 3)
            {
                // currents[1] is used as the project identifier. An unknown project gives no page
                // list.
                var project = dataProvider.All<VjcProject>().FirstOrDefault(p => p.Identifier.Equals(currents[1], StringComparison.OrdinalIgnoreCase));
                if (project != null)
                {
                    // The leading empty entry allows the page to be omitted, which refreshes all
                    // pages.
                    List<string> pages = new List<string>() { string.Empty };
                    pages.AddRange(project.Pages.Select(p => p.Identifier));
                    return new CompletionList(pages);
                } 
            }

            return null;
        }

        /// <summary>
        /// Method overridden for command execution
        /// </summary>
        /// <param name="args">input arguments</param>
        /// <returns>
        /// Return true if execution is successful
        /// </returns>
        public override bool Execute(string[] args)
        {
            if (args.Length < 1)
            {
                this.WriteLine("Please provide project name");
                return false;
            }

            var dataProvider = SvcExecutionContext.Current.DataProvider;
            var projects = dataProvider.All<VjcProject>();
            VjcProject project = projects.FirstOrDefault(p => p.Identifier.Equals(args[0], StringComparison.OrdinalIgnoreCase));
            if (project == null)
            {
                this.WriteLine("Project '{0}' not found", args[0]);
                return false;
            }

            List<string> ret = new List<string>();
            // Without a page argument, every page is refreshed, each in its own execution scope.
            if (args.Length < 2)
            {
                // Refresh all pages in the project
                RefreshProjectPages(project.Pages.Select(p => p.Key), ret);
                // Locks on all pages and on the project are released after the refresh, not per
                // page.
                ReleaseLocks(project.Pages, project);
                // The summary is printed only after all the work is done, including any collected
                // errors.
                ret.ForEach(s => this.WriteLine(s));

                return true;
            }

            // Refresh provided page
            Page page = project.Pages.FirstOrDefault(p => p.Identifier.Equals(args[1], StringComparison.OrdinalIgnoreCase));
            if (page == null)
            {
                this.WriteLine("Page '{0}' not found", args[1]);
                return false;
            }

            // A single page is refreshed in the current context, without the per-page scope or
            // error catching.
            RefreshPageFacets(page.Key, ret);
            ReleaseLocks(new List<Page>() { page }, project);
            ret.ForEach(s => this.WriteLine(s));

            return true;
        }

        /// <summary>
        /// Releases edit locks on the specified pages and project
        /// </summary>
        /// <param name="pages">Pages to release locks for</param>
        /// <param name="project">Project to release locks for</param>
        private static void ReleaseLocks(IEnumerable<Page> pages, VjcProject project)
        {
            foreach (Page page in pages)
            {
                page.ReleaseModificationLock(LockScope.Local);
            }

            project.ReleaseModificationLock(LockScope.Local);
        }

        /// <summary>
        /// Runs refresh on each page in the collection. This function wraps the call to RefreshPageFacets in a new execution context scope.
        /// </summary>
        /// <param name="pageKeys">The page keys.</param>
        /// <param name="summary">The summary.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch all exceptions")]
        internal static void RefreshProjectPages(IEnumerable<long> pageKeys, List<string> summary)
        {
            // The database is read once and reused for every page's scope.
            string database = SvcExecutionContext.Current.DataProvider.Database;
            foreach (var pageKey in pageKeys)
            {
                // Each page runs in its own try block, so a failing page adds an error line and
                // the loop continues.
                try
                {
                    // execute the refresh as a single 'request' so that the SvcExecutionScope is picked up
                    var refreshPages = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database, SvcExecutionContext.Current.Info);
                    // Running inside a new execution context scope means the refresh is picked up
                    // as a separate request.
                    refreshPages.ExecuteRequest(() => RefreshPageFacets(pageKey, summary));
                }
                catch (Exception ex)
                {
                    AddFormat(summary, "Error: {0}", ex.Message);
                }
                finally
                {
                    // Resources are released after every page, whether or not it succeeded.
                    PlatformServiceHub.Instance.ResourceManager.ReleaseAll();
                }
            }
        }

        /// <summary>
        /// This function runs the refreshing of the facets on the page. This is a separate function because we need to wrap it in a new execution context scope if run from RefreshProjectPages
        /// </summary>
        /// <param name="pageKey">The page key.</param>
        /// <param name="summary">The summary.</param>
        internal static void RefreshPageFacets(long pageKey, List<string> summary)
        {
            var dataProvider = SvcExecutionContext.Current.DataProvider;
            // The page is reopened by key so that it belongs to the current, possibly new, scope.
            Page page = dataProvider.Open<Page>(pageKey);

            AddFormat(summary, "Refreshing page '{0}'", page.Identifier);

            // The facets are captured before refinement so that facets deleted during it can still
            // be counted.
            List<ProjectFacet> oldFacets = page.ProjectFacets.ToList();

            // Starting and then saving refinement at once regenerates the page's facets.
            page.StartRefinement();
            page.SaveRefinement();

            // The edit session of the page's parent container is cleared after the save.
            ContainerEditSession.Clear(page.Parent.Key);
            SvcExecutionContext.Current.AuditProvider.Success();
            // New facets are counted from the current collection. Deleted ones are counted from
            // the earlier snapshot.
            AddFormat(summary, " - {0} created", page.ProjectFacets.Count(p => p.EntityState == Data.EntityState.NewRecord));
            AddFormat(summary, " - {0} deleted", oldFacets.Count(p => p.EntityState == Data.EntityState.RecordToDelete));
        }

        /// <summary>
        /// Adds the specified string and parameters to the specified array
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="format">The format.</param>
        /// <param name="parameters">The parameters.</param>
        private static void AddFormat(List<string> list, string format, params object[] parameters)
        {
            // The invariant culture keeps number formatting in the summary independent of the
            // machine locale.
            string str = string.Format(CultureInfo.InvariantCulture, format, parameters);
            list.Add(str);
        }
    }
}
