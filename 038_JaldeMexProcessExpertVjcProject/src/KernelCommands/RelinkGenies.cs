/*
 * A console command that relinks the genies on VJC pages to the project's facets. It first
 * collects genie information from the tool and then sends a relink command back. Execute finds the
 * project and pages, and syncs the page list when no page is named. RelinkProjectGenies sends
 * CollectGenieInfo, builds update data with GenerateUpdateInfo, and sends a VmRelinkGenies command
 * on the same slot. GenerateUpdateInfo reuses PageInfo.BuildLinkInfo and changes the project's
 * facets in memory according to how each genie was matched. The map it builds for the tool holds
 * only the genies matched by animation number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using VmRelinkGenies = JaldeMex.ProcessExpert.Vjc.Connector.VmCommands.RelinkGenies;

namespace JaldeMex.ProcessExpert.Vjc.Project.KernelCommands
{
    /// <summary>
    /// MEF exports the class as a Command, which lets the command host import it.
    /// </summary>
    [Export(typeof (Command))]
    public class RelinkGenies : Command
    {
        public override string GroupName
        {
            get { return "Vjc"; }
        }

        public override Prerequisite Condition
        {
            // The data provider supplies the projects, and the management tool supplies the slot
            // that both tool commands run on.
            get { return Prerequisite.ManagementToolAvailable | Prerequisite.DataProvider; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo(
                "Relink any genies on a page to the project facets in PES.",
                new List<string>
                {
                    "<project> Name of the VJC project who's pages to relink",
                    "<page>    Name of the page to relink. If not specified all pages in the project are relinked"
                });
        }

        /// <summary>
        /// Completion works as in PageInfo: a count of 2 lists projects, and a count of 3 lists the
        /// pages of the project at index 1, with an empty entry that leaves the page out.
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
                    List<string> pages = new List<string> {string.Empty};
                    pages.AddRange(project.Pages.Select(p => p.Identifier));

                    return new CompletionList(pages);
                }
            }

            return null;
        }

        public override bool Execute(string[] args)
        {
            // A missing project argument, an unknown project or an unknown page returns false
            // before the project is synced or any slot is used.
            if (args.Length < 1)
            {
                WriteLine("Please provide project name");

                return false;
            }
            IDataProvider dataProvider = SvcExecutionContext.Current.DataProvider;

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
                pages = new List<string> {page.Identifier};
            }
            else
            {
                // The page list is captured before SyncPages so the change can be reported. Only
                // the all-pages path syncs. For example, [A, B] before and [B, C] after prints
                // removed [A] and added [C].
                List<string> syncPages = project.Pages.Select(p => p.Identifier).ToList();
                project.SyncPages();
                pages = project.Pages.Select(p => p.Identifier).ToList();
                Writer.WriteLine("Pages removed: [{0}]", string.Join(", ", syncPages.Except(pages)));
                Writer.WriteLine("Pages added:   [{0}]", string.Join(", ", pages.Except(syncPages)));
            }

            return RelinkProjectGenies(project, pages);
        }

        /// <summary>
        /// Runs two tool commands on one slot: the info command, whose result feeds
        /// GenerateUpdateInfo, and then the relink command. It returns false only when the info
        /// step fails, and true once the relink command has been sent. The pages should be
        /// identifiers of this project, because GenerateUpdateInfo looks up each reported page with
        /// First.
        /// </summary>
        public bool RelinkProjectGenies(VjcProject project, List<string> pages)
        {
            ToolSlot slot = VjcToolConnector.TryGetNewSlot(false, false, false);
            var infoCommand = new CollectGenieInfo
            {
                ProjectName = project.Identifier,
                Pages = pages,
                Content = project.Generated,
                Includes = project.Includes.Select(inc => inc.ToIncludeInfo(false)).ToList()
            };

            ToolCommandResultBase infoResult = slot.Execute(infoCommand);
            var result = infoResult as PageGenieResult;
            if (result == null || !infoResult.HasSucceeded)
            {
                Write("Error running VM command.");
                if (infoResult != null)
                {
                    Write(" Error: {0}", infoResult.Error);
                }

                WriteLine(string.Empty);
                return false;
            }

            // GenerateUpdateInfo changes facets on the project while it builds the map, so those
            // changes are made before the relink command is sent.
            List<PageAnUpdateInfo> updateInfos = GenerateUpdateInfo(project, result);

            // The relink command goes over the same slot as the info command, again with the
            // project's generated content and includes.
            ToolSlot updateSlot = slot;
            var updateCommand = new VmRelinkGenies
            {
                ProjectName = project.Identifier,
                PageUpdateObjects = updateInfos,
                Content = project.Generated,
                Includes = project.Includes.Select(inc => inc.ToIncludeInfo(false)).ToList()
            };

            updateSlot.Execute(updateCommand);

            return true;
        }

        private static List<PageAnUpdateInfo> GenerateUpdateInfo(VjcProject project, PageGenieResult infos)
        {
            // Every page the tool reported gets one PageAnUpdateInfo, even when its AnMap stays
            // empty.
            var updateInfos = new List<PageAnUpdateInfo>();
            foreach (PageGenieInfo pageInfo in infos.PageGenieInfo)
            {
                List<GenieProjectFacet> facets = project.Pages.First(p => p.Identifier.Equals(pageInfo.PageName, StringComparison.OrdinalIgnoreCase)).ProjectFacets.Cast<GenieProjectFacet>().ToList();
                List<GenieLink> links = PageInfo.BuildLinkInfo(facets, pageInfo);

                var pageUpdateInfo = new PageAnUpdateInfo
                {
                    PageName = pageInfo.PageName,
                    AnMap = new Dictionary<InstanceReference, List<short>>()
                };
                updateInfos.Add(pageUpdateInfo);
                // These genies matched only by animation number. BuildLinkInfo matches only facets
                // that have an instance facet, so InstanceFacet is not null here. The generated
                // name falls back to the instance identifier when the instance facet identifier is
                // empty.
                foreach (GenieLink link in links.Where(l => l.FoundBy == FindMethod.AnimationNumber))
                {
                    //reset the generated name
                    string generatedName = !string.IsNullOrEmpty(link.Facet.InstanceFacet.InstanceIdentifier) ? link.Facet.InstanceFacet.InstanceIdentifier : link.Facet.Instance.Identifier;
                    link.Facet.GeneratedInstanceIdentifier = generatedName;
                    var instRef = new InstanceReference(generatedName, link.Facet.TemplateIdentifier, link.Facet.EquipmentName);

                    List<short> ans;
                    // AnMap collects numbers under equal InstanceReference keys. For example,
                    // genies 12 and 14 on one facet give a single entry [12, 14] when their
                    // rebuilt references compare equal.
                    if (pageUpdateInfo.AnMap.TryGetValue(instRef, out ans))
                    {
                        ans.Add(link.GenieAn);
                    }
                    else
                    {
                        pageUpdateInfo.AnMap.Add(instRef, new List<short> {link.GenieAn});
                    }

                    link.Facet.MarkAsOutOfDate();
                }

                foreach (GenieLink link in links.Where(l => l.FoundBy == FindMethod.InstanceName))
                {
                    //reset the generated name
                    string generatedName = !string.IsNullOrEmpty(link.Facet.InstanceFacet.InstanceIdentifier) ? link.Facet.InstanceFacet.InstanceIdentifier : link.Facet.Instance.Identifier;
                    link.Facet.GeneratedInstanceIdentifier = generatedName;

                    //the animation numbers already point to the right facet, if an instance facet
                    //was renamed we need to mark it as out-of-date so the new name is used in the VJC
                    link.Facet.MarkAsOutOfDate();
                }

                foreach (GenieLink link in links.Where(l => l.FoundBy == FindMethod.InstanceFacetName))
                {
                    //reset the generated name
                    string generatedName = !string.IsNullOrEmpty(link.Facet.InstanceFacet.InstanceIdentifier) ? link.Facet.InstanceFacet.InstanceIdentifier : link.Facet.Instance.Identifier;
                    link.Facet.GeneratedInstanceIdentifier = generatedName;

                    // Only an Immutable facet takes the instance facet's identifier as its own and
                    // is marked out of date. Other facets matched this way only get a new
                    // generated name.
                    if (link.Facet.AssignmentState == AssignmentState.Immutable)
                    {
                        link.Facet.Identifier = link.Facet.InstanceFacet.InstanceIdentifier;
                        link.Facet.MarkAsOutOfDate();
                    }
                }

                // Every matched genie whose number the facet doesn't list yet is added to it, so a
                // number is never added twice. Links with a null facet are skipped.
                foreach (GenieLink link in links.Where(l => l.Facet != null).Where(l => !l.Facet.AnimationObjects.Contains(l.GenieAn)))
                {
                    link.Facet.AnimationObjects.Add(link.GenieAn);
                }
            }

            return updateInfos;
        }
    }
}
