/*
 * A console command that asks a VJC tool slot which genies are on one page or on all pages of a
 * VJC project, then prints how each genie matches that page's project facets. Execute finds the
 * project and pages through the data provider, sends a CollectGenieInfo command over a slot, and
 * passes the PageGenieResult to FormatResult. FormatResult pairs every genie with a facet through
 * BuildLinkInfo. It prints each facet with the genies linked to it, then the facets that no genie
 * matched. RelinkGenies also calls BuildLinkInfo, so both commands use the same matching order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Project.KernelCommands
{
    /// <summary>
    /// MEF exports the class as a Command, which lets the command host import it along with the
    /// other commands.
    /// </summary>
    [Export(typeof (Command))]
    public class PageInfo : Command
    {
        public override string GroupName
        {
            get { return "Vjc"; }
        }

        public override Prerequisite Condition
        {
            // Both flags are needed because Execute reads projects from the data provider and runs
            // a command on a tool slot of the management tool.
            get { return Prerequisite.ManagementToolAvailable | Prerequisite.DataProvider; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo(
                "Collect information on the specified page or all pages in specified project.",
                new List<string>
                {
                    "<project> Name of the VJC project who's pages to query",
                    "<page>    Name of the page to query. If not specified all pages in the project are queried"
                });
        }

        /// <summary>
        /// Completion positions are counted including the command word, so a count of 2 completes
        /// the project and 3 completes the page, looked up from the project at index 1.
        /// </summary>
        public override ICompletion GetCompletion(IList<string> currents)
        {
            IDataProvider dataProvider = SvcExecutionContext.Current.DataProvider;
            if (currents.Count == 2)
            {
                List<string> projects = dataProvider.All<VjcProject>().Select(p => p.Identifier).ToList();

                return new CompletionList(projects);
            }
            if (currents.Count == 3)
            {
                VjcProject project = dataProvider.All<VjcProject>().FirstOrDefault(p => p.Identifier.Equals(currents[1], StringComparison.OrdinalIgnoreCase));
                if (project != null)
                {
                    // The empty first entry lets completion leave out the optional page argument,
                    // and Execute then queries every page.
                    List<string> pages = new List<string> {string.Empty};
                    pages.AddRange(project.Pages.Select(p => p.Identifier));

                    return new CompletionList(pages);
                }
            }

            return null;
        }

        public override bool Execute(string[] args)
        {
            // Only the project argument is required. A missing project argument, an unknown
            // project or an unknown page prints a message and returns false before any slot is
            // requested.
            if (args.Length < 1)
            {
                WriteLine("Please provide project name");

                return false;
            }
            IDataProvider dataProvider = SvcExecutionContext.Current.DataProvider;

            // Names match without regard to case, and the first matching project wins.
            VjcProject project = dataProvider.All<VjcProject>().FirstOrDefault(p => p.Identifier.Equals(args[0], StringComparison.OrdinalIgnoreCase));
            if (project == null)
            {
                WriteLine("Project '{0}' not found", args[0]);
                return false;
            }

            List<string> pages;
            if (args.Length >= 2)
            {
                Page page = project.Pages.FirstOrDefault(p => p.Identifier.Equals(args[1], StringComparison.OrdinalIgnoreCase));
                if (page == null)
                {
                    WriteLine("Page '{0}' not found", args[1]);
                    return false;
                }
                // The page's stored identifier is sent, not the typed argument, so the casing
                // matches the project data.
                pages = new List<string> {page.Identifier};
            }
            else
            {
                pages = project.Pages.Select(p => p.Identifier).ToList();
            }

            ToolSlot slot = VjcToolConnector.TryGetNewSlot(false, false, false);
            // The tool gets the project's generated content and includes along with the page
            // names, and reports the genies found on those pages.
            var infoCommand = new CollectGenieInfo
            {
                ProjectName = project.Identifier,
                Pages = pages,
                Content = project.Generated,
                Includes = project.Includes.Select(inc => inc.ToIncludeInfo(false)).ToList()
            };

            ToolCommandResultBase infoResult = slot.Execute(infoCommand);
            var result = infoResult as PageGenieResult;
            // A result that reports success but is not a PageGenieResult is still treated as an
            // error. The error text is added only when a result came back at all.
            if (result == null || !infoResult.HasSucceeded)
            {
                Write("Error running VM command.");
                if (infoResult != null)
                {
                    Write(" Error: {0}", infoResult.Error);
                }

                // Ends the error line that the Write calls started.
                WriteLine(string.Empty);
                return false;
            }

            FormatResult(project, result);

            return true;
        }

        private void FormatResult(VjcProject project, PageGenieResult infos)
        {
            foreach (PageGenieInfo info in infos.PageGenieInfo)
            {
                // Each reported page is looked up in the project by name without regard to case.
                // Every facet on that page is cast to GenieProjectFacet.
                List<GenieProjectFacet> projectFacets = project.Pages.First(p => p.Identifier.Equals(info.PageName, StringComparison.OrdinalIgnoreCase)).ProjectFacets.Cast<GenieProjectFacet>().ToList();
                List<GenieLink> links = BuildLinkInfo(projectFacets, info);

                WriteLine(string.Empty);
                // For example, a page with 5 genies and 3 facets prints its name followed by "5
                // genies, 3 facets".
                WriteLine("{0} - {1} genies, {2} facets", info.PageName, info.GenieInfo.Count, projectFacets.Count);
                WriteLine("------------------------------------------------");

                // Links whose genie matched no facet share a null key, so they print together
                // under PF:<Not Found>.
                IEnumerable<IGrouping<GenieProjectFacet, GenieLink>> facetGroups = links.GroupBy(l => l.Facet);
                foreach (IGrouping<GenieProjectFacet, GenieLink> grp in facetGroups)
                {
                    if (grp.Key == null)
                    {
                        WriteLine("PF:<Not Found>");
                    }
                    else
                    {
                        string instanceName = grp.Key.InstanceFacet == null ? "<NULL>" : grp.Key.InstanceFacet.InstanceIdentifier;
                        // The placeholders are numbered out of order, so the columns print as
                        // facet reference, animation numbers, state, generated name and then
                        // instance facet name.
                        WriteLine("PF:{0, -30} ANs:{2, -6} S:{4, -8} G:{1, -15} I:{3, -10}",
                            new InstanceReference(grp.Key.Identifier, grp.Key.TemplateIdentifier, grp.Key.EquipmentName),
                            grp.Key.GeneratedInstanceIdentifier, string.Join(",", grp.Key.AnimationObjects),
                            instanceName, grp.Key.AssignmentState);
                    }

                    foreach (GenieLink link in grp)
                    {
                        // Each genie line shows the genie's reference, its animation number, how
                        // its facet was found and its type reference.
                        WriteLine(" - {0, -30} AN:{1, -6} L:{3, -8} T:{2}", link.Genie.Reference, link.GenieAn, link.Genie.TypeReference, link.FoundBy);
                    }
                }

                // Except removes every facet that some link found, which leaves the facets that no
                // genie on the page points at. The null facets of unmatched links have no effect
                // here.
                foreach (GenieProjectFacet facet in projectFacets.Except(links.Select(l => l.Facet)))
                {
                    string instanceName = facet.InstanceFacet == null ? "<NULL>" : facet.InstanceFacet.InstanceIdentifier;
                    WriteLine("PF:{0, -30} ANs:{2, -6} S:{4, -8} G:{1, -15} I:{3, -10}",
                        new InstanceReference(facet.Identifier, facet.TemplateIdentifier, facet.EquipmentName),
                        facet.GeneratedInstanceIdentifier, string.Join(",", facet.AnimationObjects),
                        instanceName, facet.AssignmentState);
                }
                WriteLine("================================================");
            }
        }

        /// <summary>
        /// Each genie of the page is keyed by its animation number and becomes one GenieLink. The
        /// facet is searched for in three steps, and FoundBy records which step succeeded. Only
        /// facets that have an instance facet can match in any step.
        /// </summary>
        internal static List<GenieLink> BuildLinkInfo(List<GenieProjectFacet> facets, PageGenieInfo info)
        {
            var links = new List<GenieLink>();
            foreach (KeyValuePair<short, InstanceInfo> genie in info.GenieInfo)
            {
                // The first step compares the genie's instance and template names with the facet's
                // generated instance identifier and template identifier.
                GenieProjectFacet facet = facets.FirstOrDefault(f => f.GeneratedInstanceIdentifier == genie.Value.Reference.InstanceName && f.TemplateIdentifier == genie.Value.Reference.TemplateName && f.InstanceFacet != null);
                FindMethod method = FindMethod.GeneratedName;
                if (facet == null)
                {
                    //search on name
                    method = FindMethod.InstanceFacetName;
                    // The second step compares the genie's instance name with the instance facet's
                    // identifier instead of the generated name, still requiring the same template.
                    facet = facets.FirstOrDefault(f => f.InstanceFacet != null && (f.InstanceFacet.InstanceIdentifier == genie.Value.Reference.InstanceName && f.TemplateIdentifier == genie.Value.Reference.TemplateName));
                }
                if (facet == null)
                {
                    method = FindMethod.AnimationNumber;
                    // The last step looks for any facet whose animation objects already hold the
                    // genie's number. For example, a genie keyed 12 matches a facet listing [7,
                    // 12] when both name checks fail.
                    facet = facets.FirstOrDefault(f => f.AnimationObjects.Contains(genie.Key) && f.InstanceFacet != null);
                }
                if (facet == null)
                {
                    // When no step matched, the link keeps a null facet and FoundBy is None.
                    method = FindMethod.None;
                }

                // One link is added for every genie, matched or not, so the number of links equals
                // the number of genie entries.
                links.Add(new GenieLink
                {
                    Facet = facet,
                    GenieAn = genie.Key,
                    Genie = genie.Value,
                    FoundBy = method
                });
            }

            return links;
        }
    }
}
