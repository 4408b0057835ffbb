/*
 * Administrator-only interactive console command in the "Vjc" group that creates empty pages in a
 * named project from a CSV file. Execute looks up the project by name, reads a path from the
 * console and checks it. CreateBulkPages then reads page name and description rows and handles
 * each inside one TransactionRecord. A row with an empty or already used name is reported to the
 * console and through NotificationHelper, and is skipped. Invalid identifiers are reported per
 * page, without stopping the remaining rows.
 */
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Core.Helper;

namespace JaldeMex.ProcessExpert.Vjc.Project.Source.KernelCommands
{
    /// <summary>
    /// MultiplePageCreator.
    /// </summary>    
    [KernelCommandPermission(Allow = (TerminalUserRoles.Administrator))]
    [Export(typeof(FoundationEssentials.KernelCommands.Command))]
    public class MultiplePageCreator : Command
    {
        /// <summary>
        /// Gets the group name.
        /// </summary>
        public override string GroupName
        {
            get { return "Vjc"; }
        }

        /// <summary>
        /// Gets the condition.
        /// </summary>
        public override Prerequisite Condition
        {
            get { return Prerequisite.Interactive | Prerequisite.Workspace; }
        }

        /// <summary>
        /// Gets the command completion
        /// </summary>
        /// <param name="currents"></param>
        public override ICompletion GetCompletion(IList<string> currents)
        {
            // Project identifiers are offered only when exactly two tokens are present; otherwise
            // there is no completion.
            if (currents.Count == 2)
            {
                var dataProvider = FoundationEssentials.Services.SvcExecutionContext.Current.DataProvider;
                var projects = dataProvider.All<VjcProject>().Select(p => p.Identifier).ToList();

                return new CompletionList(projects);
            }

            return null;
        }

        /// <summary>
        /// Executes the specified arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public override bool Execute(string[] args)
        {
            bool isSuccess = true;

            // Only args[0] is used. Just a missing argument or an unknown project makes Execute
            // return false; later file or page failures still return true.
            if (args.Length < 1)
            {
                this.WriteLine("Please provide project name");
                isSuccess = false;
            }
            else
            {
                var dataProvider = FoundationEssentials.Services.SvcExecutionContext.Current.DataProvider;
                // Matches the first project whose identifier equals the argument, ignoring case.
                var vjcProject = dataProvider.All<VjcProject>().FirstOrDefault(p => p.Identifier.Equals(args[0], StringComparison.OrdinalIgnoreCase));

                if (vjcProject == null)
                {
                    this.WriteLine("Project '{0}' not found", args[0]);
                    isSuccess = false;
                }
                else
                {
                    this.WriteLine("Please enter the file name and the path as below. ");
                    this.WriteLine("C:\\Users\\Public\\Desktop\\demo.csv or C:\\\\Users\\\\Public\\\\Desktop\\\\demo.csv .");
                    // The path comes from the console reader, not from args. A null line fails
                    // Path.HasExtension and is reported as an invalid file.
                    string path = this.Reader.ReadLine();
                    
                    if (ValidatePathAndTemplate(path))
                    {
                        CreateBulkPages(path, vjcProject);
                    }
                }
            }

            return isSuccess;
        }
        #region Helper Methods

        /// <summary>
        /// Validates the path.
        /// </summary>
        /// <param name="fullpath"></param>
        private bool ValidatePathAndTemplate(string fullpath)
        {
            bool isValid = true;
            // The extension test is case-sensitive, so "demo.CSV" is rejected.
            if (!Path.HasExtension(fullpath) || Path.GetExtension(fullpath) != ".csv")
            {
                this.WriteColorLine("Orange", "Enter a valid file.");
                isValid = false;
            }
            else if (!File.Exists(fullpath))
            {
                this.WriteColorLine("Orange", string.Format(CultureInfo.CurrentCulture, "The entered file does not exist in the given location. Entered path is: {0}.", Path.GetFullPath(fullpath)));
                isValid = false;
            }
            else
            {
                try
                {
                    var invalidMessage = string.Empty;
                    // The CSV content check reports its reason through the ref message. An
                    // IOException, such as a locked file, is turned into a console message.
                    isValid = VjcProjectHelper.ValidatePageCsvFile(fullpath, ref invalidMessage);
                    if (!isValid)
                    {
                        this.WriteColorLine("Orange", invalidMessage);
                    }
                }
                catch (IOException)
                {
                    this.WriteColorLine("Orange", "The entered file is being used by another process");
                    isValid = false;
                }
            }

            return isValid;
        }

        private void CreateBulkPages(string path, VjcProject project)
        {
            try
            {
                // All pages share one transaction. Complete is set only after every row is
                // processed, so an exception escaping the loop leaves it incomplete.
                using (TransactionRecord t = new TransactionRecord("Create", "Multiple Pages", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", "Create", "Pages"), "Page"))
                {
                    // The CSV is read again here, and an IOException at this point is caught
                    // below.
                    List<PageInformation> pageInformationsList = VjcProjectHelper.GetPagesInformationFromCsvFile(path);
     
                    foreach (var pageInformation in pageInformationsList)
                    {
                        PageCreationStages(pageInformation, project);
                    }
                    t.Complete = true;
                }
            }
            catch (IOException)
            {
                this.WriteColorLine("Orange", "The entered file is being used by another process");                
            }
        }

        /// <summary>
        /// Page creation stages. 
        /// </summary>
        /// <param name="pageInformation"></param>
        /// <param name="project"></param>
        private void PageCreationStages(PageInformation pageInformation, VjcProject project)
        {
            // IsNullOrEmpty lets a whitespace-only name through to the duplicate check and
            // creation.
            if (string.IsNullOrEmpty(pageInformation.PageName))
            {
                NotificationHelper.SendNotification("Create", string.Empty, "Page not created as name is not specified.", "Page");
                this.WriteColorLine("Orange", "Page not created as name is not specified.");
            }
            else
            {
                // The duplicate check compares against the project's existing pages, ignoring
                // case.
                var checkForObjectNameExistance = project.Pages.FirstOrDefault(x => x.Identifier.Equals(pageInformation.PageName, StringComparison.OrdinalIgnoreCase));
                if (checkForObjectNameExistance != null)
                {
                    NotificationHelper.SendNotification("Create", pageInformation.PageName, string.Format("{0} cannot be created as it already exists", pageInformation.PageName), "Page");
                    this.WriteColorLine("Orange", string.Format("{0} cannot be created as it already exists", pageInformation.PageName));
                }
                else
                {
                    CreatePage(pageInformation, project);
                }
            }
        }

        private void CreatePage(PageInformation pageInformation, VjcProject project)
        {
            try
            {
                VjcProjectHelper.CreatePage(pageInformation, project);
                this.WriteLine(string.Format("{0} is successfully created.", pageInformation.PageName));
            }
            catch (IdentifierNotValidException)
            {
                // Only IdentifierNotValidException is handled here, so any other creation failure
                // propagates out of the loop.
                this.WriteColorLine("Orange", "The required page cannot be created because it contains special characters. Only ! as first character and _ are allowed.");
            }
        }
        #endregion Helper Methods

        public override HelpInfo Help()
        {
            return new HelpInfo("Create empty Pages from csv input file");
        }      
    }
}
