/*
 * Console command that finds global include projects sharing an identifier, compared
 * case-insensitively, and lets the user keep one version of each once they type yes. Each choice
 * deletes the other versions right away in SelectInclude. ApplySelections then visits every
 * system's VjcProjects and swaps each matching include for the kept content, counting the rewrites
 * in projectReferenceUpdateCount. Cancelling a group with x leaves that group untouched and out of
 * the rewrite.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Vjc.Repository.Utilities;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Vjc.Repository.Source.KernelCommands
{
    [Export(typeof(Command))]
    public class RepairIncludes : Command
    {
        /// <summary>
        /// Incremented once per project and identifier whose include was replaced; Execute prints
        /// it after ApplySelections.
        /// </summary>
        private int projectReferenceUpdateCount;

        public override string GroupName
        {
            get { return "Vjc"; }
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.SolutionRequired; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Scan for certain problems in VJC include projects and repair them.");
        }

        public override bool Execute(string[] args)
        {
            // Find any duplicates.
            var duplicates = FindDuplicateIncludes();

            // Check for any duplicates.
            if (!duplicates.Any())
            {
                WriteLine("No duplicate includes were found.");
                return true;
            }

            WriteLine("The following duplicate include projects were found:");
            WriteLine("  {0}", string.Join("\n  ", duplicates.Select(grp => grp.Key)));
            WriteLine(string.Empty);

            WriteColorLine("#FFFFD5", "It is strongly recomended to back up your database before proceeding.");
            Write("Do you wish to normalize? (yes/no): ");

            var yesNo = Reader.ReadLine();
            WriteLine(yesNo);

            // Any answer other than yes, in any letter case, ends the command with success and
            // changes nothing.
            if (!yesNo.Equals("yes", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // Prompt the user to select the pre-ferred version of each duplicate.
            var selections = duplicates
                .Select(SelectInclude)
                .Where(inc => inc != null)
                .ToList();

            WriteLine(string.Empty);

            ApplySelections(selections);
            WriteLine("{0} project refernces were updated.", projectReferenceUpdateCount);

            return true;
        }

        private ProjectContentInfo SelectInclude(IGrouping<string, ProjectContentInfo> duplicate)
        {
            WriteLine(string.Empty);
            // A dash line as long as the identifier is printed above it, e.g. seven dashes for a
            // seven-character key.
            WriteLine(string.Empty.PadRight(duplicate.Key.Length, '-'));
            WriteLine(duplicate.Key);
            WriteLine("#  | Version | Size      | Description");
            WriteLine("---+---------+-----------+--------------------------------");

            // Display the projects to select from.
            var index = 0;
            // Rows are numbered from 0 in grouping order; after the loop, index equals the group
            // size, so valid choices run from 0 to index - 1, e.g. 0-2 for three versions.
            foreach (var info in duplicate)
            {
                WriteLine("{0, -3}| {1,-8}| {2,-10}| {3}", index, info.Content.Version, info.Size.GetBytesReadable(), info.Content.Description);
                index++;
            }

            while (true)
            {
                Write("Please select the right include project for '{0}' [0-{1} or x to cancel]:", duplicate.Key, index - 1);

                var selection = Reader.ReadLine();
                WriteLine(selection);

                // Only a lowercase x cancels; anything that does not parse or is out of range
                // prompts again.
                if (selection == "x")
                {
                    return null;
                }

                var selectedIndex = -1;
                if (!int.TryParse(selection, out selectedIndex) || selectedIndex < 0 || selectedIndex >= index)
                {
                    continue;
                }

                var selectedInfo = duplicate.ElementAt(selectedIndex);

                // Found it.
                // Now remove all other projects from the data store.
                for (var x = 0; x < index; x++)
                {
                    if (x == selectedIndex)
                    {
                        continue;
                    }

                    var content = (GlobalContent) duplicate.ElementAt(x).Content;

                    // Content without a parent first gets the Templatization base hierarchy for
                    // GlobalProjectContent attached, and only then is DeleteGlobalContent called.
                    if (content.Parent == null)
                    {
                        var baseHierarchy = DomainRoot.GetBaseHierarchy("Templatization", typeof(GlobalProjectContent));
                        DomainRoot.SetGlobalContentHierarchy(content, baseHierarchy);
                    }
                    
                    DomainRoot.DeleteGlobalContent(content);
                }

                return selectedInfo;
            }
        }

        private static IList<IGrouping<string, ProjectContentInfo>> FindDuplicateIncludes()
        {
            var dataStore = SvcExecutionContext.Current.DataProvider;

            // Groups every GlobalProjectContent in the current data provider by identifier,
            // ignoring case, and keeps only groups with two or more entries; ToList fixes the
            // result so the emptiness check and later enumerations see the same groups.
            var duplicates = dataStore.All<GlobalProjectContent>()
                .Select(c => new ProjectContentInfo(c))
                .GroupBy(inc => inc.Content.Identifier, StringComparer.OrdinalIgnoreCase)
                .Where(grp => grp.Count() > 1);

            return duplicates.ToList();
        }

        /// <summary>
        /// Update all the systems, after this the global include with the provided identifier will be unique
        /// across all systems.
        /// </summary>
        private void ApplySelections(IList<ProjectContentInfo> selections)
        {
            // Maps each identifier to the kept content's Key; identifiers are unique here because
            // each came from a distinct case-insensitive group.
            var selected = selections.ToDictionary(s => s.Content.Identifier, s => s.Content.Key, StringComparer.OrdinalIgnoreCase);

            // Go through all systems.
            var systems = PeSystem.All.Select(system => system.Namespace);
            // Each system gets its own execution context scope, so the inner overload reads that
            // system's DataProvider.
            foreach (var system in systems)
            {
                var scope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(system, SvcExecutionContext.Current.Info);
                scope.ExecuteRequest(() => ApplySelections(selected));
            }
        }

        private void ApplySelections(Dictionary<string, long> selected)
        {
            var dataStore = SvcExecutionContext.Current.DataProvider;

            var projects = dataStore.All<Project.VjcProject>();
            foreach (var project in projects)
            {
                ApplyToProject(project, selected);
            }
        }

        private void ApplyToProject(Project.VjcProject project, Dictionary<string, long> selected)
        {
            var dataStore = SvcExecutionContext.Current.DataProvider;

            foreach (var selection in selected)
            {
                // Check if this include has any duplicates that needs updating.
                if (!project.GlobalIncludes.Any(inc => inc.Content.Identifier.Equals(selection.Key, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                projectReferenceUpdateCount++;

                WriteLine("Updating '{0}/{1}' reference of '{2}'", dataStore.Database, project.Identifier, selection.Key);
                // The old include is removed by identifier, then the kept content is opened by its
                // Key and added back, so the project ends up with the selected version.
                project.RemoveIncludeProject(selection.Key);

                var content = dataStore.Open<GlobalProjectContent>(selection.Value);
                project.AddIncludes(new List<JaldeMex.ProcessExpert.Repository.Content> {content}, null);
            }
        }
    }
}
