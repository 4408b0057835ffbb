/*
 * Runs one page's editing session in a tool slot, from opening the page through saving it and,
 * when its dynamic-object table grows too large, moving it into a sub-project include. The
 * constructor refines the page in the tool, records the page's existing genie instances and the
 * parent's includes, and may first save other open sessions when a refresh is forced. Save then
 * runs, in order: CollectGenies, project facet update, SavePage, refresh flags for other client
 * sessions, build-data recording, and a merge of the modified files, optionally after relocating
 * pages. PasteGenie pushes any missing include into the tool and adds to the same two instance
 * dictionaries that Save passes to the facet update. IsModified, Save and PasteGenie serialize
 * their tool commands on one lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.ToolSlotManager;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Project.Events;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using ProjectState = JaldeMex.ProcessExpert.Vjc.Tools.ProjectState;
using PageUpdateInfo = JaldeMex.ProcessExpert.Vjc.Connector.VmCommands.PageUpdateInfo;
using ModifiedResult = JaldeMex.ProcessExpert.Vjc.Connector.VmCommands.ModifiedResult;
using Genie = JaldeMex.ProcessExpert.Vjc.Templatization.Genie;
using Facet = JaldeMex.ProcessExpert.Solver.Facet;
using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;

namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    /// <summary>
    /// Holds one open page's state in the tool; the constructor is internal, so sessions are
    /// created by the surrounding project code.
    /// </summary>
    public class PageEditSession
    {
        public readonly string EditingClientMachineName;
        public readonly long ParentKey;
        public readonly long PageKey;
        private readonly ToolSlot tool;
        /// <summary>
        /// Keyed by instance facet key, each entry holds a genie's parameter values as strings,
        /// captured when it was pasted; passed to every facet update in Save and Merge.
        /// </summary>
        private readonly Dictionary<long, Dictionary<string, string>> instanceInfos;
        /// <summary>
        /// Maps an instance reference (identifier, template, equipment name) to its instance facet
        /// key; seeded at open from the page's genie facets not marked for deletion and extended by
        /// PasteGenie.
        /// </summary>
        private readonly Dictionary<InstanceReference, long> instanceDictionary;
        /// <summary>
        /// Read from the tool on every access, so it reflects the tool's current display rather
        /// than a snapshot.
        /// </summary>
        public DisplayInfoMessage DisplayInfo
        {
            get { return tool.CurrentDisplay; }
        }
        public string Identifier { get; set; }
        /// <summary>
        /// Serializes IsModified, Save and PasteGenie so their tool command sequences on this
        /// session do not interleave.
        /// </summary>
        private readonly object commandSync = new object();
        /// <summary>
        /// Includes this session has already pushed to the tool with AddIncludes, so a later paste
        /// from the same catalog does not add them again.
        /// </summary>
        private readonly List<string> newlyAddedIncludes = new List<string>();
        /// <summary>
        /// Identifiers of the parent project's includes at open time; the initializer is replaced
        /// by the constructor's list.
        /// </summary>
        private readonly List<string> originalIncludes = new List<string>();

        internal PageEditSession(Page page, ToolSlot tool)
        {
            {
                this.tool = tool;
                Identifier = page.Identifier;
                PageKey = page.Key;
                ParentKey = page.Parent.Key;
                EditingClientMachineName = SvcExecutionContext.Current.Info.ClientMachineName;
                instanceInfos = new Dictionary<long, Dictionary<string, string>>();
                // An instance is keyed by its own identifier when that is non-empty, otherwise by
                // its generated identifier; ToDictionary throws if two facets produce the same
                // reference.
                instanceDictionary = page.ProjectFacets.OfType<GenieProjectFacet>().Where(s => !s.IsAssignmentToBeDeleted()).ToDictionary(facet => new InstanceReference(!string.IsNullOrEmpty(facet.InstanceFacet.InstanceIdentifier) ? facet.InstanceFacet.InstanceIdentifier : facet.GeneratedInstanceIdentifier, facet.TemplateIdentifier, facet.EquipmentName), facet => facet.InstanceFacet.Key);
                var stopwatch = new StopwatchLogger("PG-OPEN>");
                originalIncludes = page.Parent.Includes.Select(inc => inc.Identifier).ToList();
                // A page that was moved out lives in its include parent project; otherwise its
                // files come from the parent's generated content.
                var pageParent = (page.IncludeParentProject == null) ? page.Parent.Generated : page.IncludeParentProject;

                // Key for this page's refresh flag, the project identifier followed by the page
                // identifier, e.g. "P1" and "Main" give "P1Main"; Save writes the same key into
                // the other clients' sessions.
                string pgidentifier = string.Format("{0}{1}", page.Parent.Identifier, page.Identifier); //page identifier
                var clientSessionID = SvcExecutionContext.Current.Info.Session.SessionId;

                // The calling client's own session record, whose stored flags were written by
                // other clients' saves.
                var content = PlatformServiceHub.Instance.SessionManager.ActiveSessions.FirstOrDefault(c => c.SessionId == clientSessionID);

                bool forceRefreshRequired = VjcProjectHelper.IsForceRefreshRequired(page.Parent.Identifier, content,
                    pgidentifier);

                bool pageEditSessionDataExists;
                Type Type;
                // Whether the tool already holds a "PageEditSession" list; the returned type is
                // not used.
                pageEditSessionDataExists = tool.SessionDataExists("PageEditSession", out Type);

                // An upgrade is requested only on the first refinement in this tool (no session
                // list yet) when the client session carries an "AddLocalInclude" marker.
                bool isProjectUpgradeRequired = !pageEditSessionDataExists && content.ReadData("AddLocalInclude") != null;

                // The include that holds the page is left out of Includes, since it is sent as
                // Content; the other pages' and tag files are passed as excluded files.
                tool.Execute(new RefinePage()
                {
                    Content = pageParent,
                    ProjectName = pageParent.Identifier,
                    PageName = page.Identifier,
                    Includes = page.Parent.Includes.Where(inc => inc.Identifier != pageParent.Identifier).Select(inc => inc.ToIncludeInfo()).ToList(),
                    ExcludedFiles = new FilterMultipleFiles(GetExcludedFiles(page)),
                    IsProjectUpgradeRequired = isProjectUpgradeRequired,
                    RefreshCacheRequired = forceRefreshRequired
                });

                // On a forced refresh, every other listed session whose page is not modified is
                // saved first, then this page, so the refreshed refinement is written back.
                if (forceRefreshRequired && pageEditSessionDataExists)
                {
                    var sessionDataForPage = tool.GetSessionData<List<PageEditSession>>("PageEditSession");

                    if (sessionDataForPage.Any())
                    {
                        foreach (var pageeditsession in sessionDataForPage)
                        {
                            var page1 =
                                SvcExecutionContext.Current.DataProvider.Open<Page>(pageeditsession.PageKey);
                            if (!pageeditsession.IsModified())
                            {
                                page1.SaveRefinement(pageeditsession, false, true);
                            }
                        }
                    }
                    page.SaveRefinement(this, false, false);

                }

                // Clearing both flags after refining means the next open of this page does not
                // force a refresh again unless another client saves meanwhile.
                content.RemoveData(pgidentifier);
                content.RemoveData(page.Parent.Identifier);

                if (isProjectUpgradeRequired)
                {
                    // The marker is consumed so the upgrade is requested once per client session.
                    content.RemoveData("AddLocalInclude");
                }
                // Counts animation objects summed across all genie facets of the page, for the
                // open-time log entry.
                int genieCount = page.ProjectFacets.OfType<GenieProjectFacet>().Select(pf => pf.AnimationObjects.Count).Sum();
                stopwatch.Total("Page '{0}' opened with '{1}' genies", page.Identifier, genieCount);
            }
        }

        

        /// <summary>
        /// Union drops names that appear in both the page-file list and the non-page list.
        /// </summary>
        private IEnumerable<string> GetExcludedFiles(Page page)
        {
            var retValue = PageManagement.GetPageFileNames().Union(GetNonPageRelatedFiles(page));
            return retValue;
        }

        /// <summary>
        /// Tag tables plus the .ctf, .ctg and .RDB files named after every other page of the
        /// parent, e.g. opening A in a project with pages A and B excludes B's three files but not
        /// A's.
        /// </summary>
        private IEnumerable<string> GetNonPageRelatedFiles(Page page)
        {
            var fileList = new List<string>();
            fileList.AddRange(PageManagement.GetTagFileNames());
            var pages = page.Parent.Pages.Where(x => x.Identifier != page.Identifier);
            var ctfFiles = pages.Select(table => table + ".ctf");
            var ctgFiles = pages.Select(table => table + ".ctg");
            var rdbFiles = pages.Select(table => table + ".RDB");
            ctfFiles = ctfFiles.Concat(ctgFiles);
            ctfFiles = ctfFiles.Concat(rdbFiles);
            return fileList.Concat(ctfFiles);
        }

        /// <summary>
        /// Asks the tool whether the page has unsaved changes; a failed command or a result of
        /// another type raises InvalidOperationException carrying the tool's error.
        /// </summary>
        internal bool IsModified()
        {
            lock (commandSync)
            {
                var result = tool.Execute(new CheckPageModified() { Identifier = Identifier });
                var modifiedResult = result as ModifiedResult;
                if (modifiedResult == null || !result.HasSucceeded)
                {
                    throw new InvalidOperationException(result.Error);
                }

                return modifiedResult.Modified;
            }
        }

        /// <summary>
        /// Saves the page through the tool and merges the result into the project; each tool
        /// command failure raises InvalidOperationException and stops the save before later steps.
        /// </summary>
        internal void Save(Content content, IncrementalBuildData buildData, Page page, VjcBulkUpdate update, ValidationResult validateresult)
        {
            lock (commandSync)
            {

                // Chooses how Merge stores modified files: one shared pending container merge, or
                // a new pending container per save when several users edit the parent.
                bool isMultipleEditSession = ContainerEditSession.IsMultipleEditSession(page.Parent.Key);

                NotificationHelper.SendNotification("Save", page.EntityFullPath, "Save VM command started");

                var excludedFiles = GetExcludedFiles(page);
                // Genie facets must be collected before facets are regenerated, because
                // UpdateProjectFacets works from this result.
                var commandResult = tool.Execute(new CollectGenies() { Content = content, ExcludedFiles = new FilterMultipleFiles(excludedFiles), Identifier = page.Identifier });

                NotificationHelper.SendNotification("Save", page.EntityFullPath, "Save VM command Completed");
                var collectGeniesResult = commandResult as CollectGenieResult;
                if (collectGeniesResult == null || !commandResult.HasSucceeded)
                {
                    throw new InvalidOperationException(commandResult.Error);
                }

                NotificationHelper.SendNotification("Save", page.EntityFullPath, "Generating the facets");

                // Includes needed by the regenerated facets are added to the parent before
                // SavePage runs.
                var newIncludes = page.UpdateProjectFacets(collectGeniesResult.Facets, instanceDictionary, instanceInfos, update, validateresult);

                page.Parent.AddIncludes(newIncludes, null);
                NotificationHelper.SendNotification("Save", page.EntityFullPath, "Generating the facets completed");

                NotificationHelper.SendNotification("Save", page.EntityFullPath, "Updating the genie Properties");

                // Sends the bulk update's page objects and genie instance properties, so the tool
                // writes the values settled during the facet update.
                var savePageResult = tool.Execute(new SavePage()
                {
                    Content = content,
                    ExcludedFiles = new FilterMultipleFiles(excludedFiles),
                    PageUpdateObjects = update.PagesUpdateInfo.PageUpdateObjects.Values.ToList(),
                    GenieInstancePropertyInfo = update.PagesUpdateInfo.InstanceProperties,
                    PageIdentifer = Identifier
                });


                NotificationHelper.SendNotification("Save", page.EntityFullPath, "Updating the genie Properties completed");


                var result = savePageResult as SavePageResult;
                if (result == null || !savePageResult.HasSucceeded)
                {
                    throw new InvalidOperationException(savePageResult.Error);
                }

                string pgidentifier = string.Format("{0}{1}", page.Parent.Identifier, page.Identifier); //page identifier
                var clientSessionID = SvcExecutionContext.Current.Info.Session.SessionId;

                // Every other active session is flagged for this page and its project, so their
                // next open forces a refresh; the saving client is skipped.
                var clients = PlatformServiceHub.Instance.SessionManager.ActiveSessions;
                foreach (var client in clients.Where((s) => s.SessionId != clientSessionID))
                {
                    client.WriteData(pgidentifier, true);
                    client.WriteData(page.Parent.Identifier, true);
                }

                var tableNames = PageManagement.GetTagFileNames();
                // Tag tables and .$pgdbfhk files are not build inputs; of the rest, a file with a
                // path counts as modified and one with an empty path as deleted.
                foreach (var fileModified in result.FilesModified)
                {
                    if (tableNames.Any(s => s.Equals(fileModified.Key, StringComparison.OrdinalIgnoreCase)) || ".$pgdbfhk".Equals(Path.GetExtension(fileModified.Key), StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    Trace.WriteLine("Save Page: File Modified" + fileModified.Key + "   " + fileModified.Value);
                    if (!string.IsNullOrEmpty(fileModified.Value))
                    {
                        buildData.ModifiedFiles.Add(fileModified.Key);
                    }
                    else
                    {
                        buildData.DeletedFiles.Add(fileModified.Key);
                    }

                }


                // Merge reopens the page from this key, so it must be set before either branch
                // calls Merge.
                result.PageKey = PageKey;

                // Checks the content holding the page against the division limit, adding the size
                // of the modified pgdynobj file from this save.
                if (IsProjectToBeDivided(page.Content, result))
                {
                    //Find other sub project include
                    LocalContent[] subSupervisionProjects = page.Parent.LocalIncludes
                              .Where(x => x is LocalProjectContent && (x as LocalProjectContent).IsSubProjectInclude)
                              .ToArray();

                    //Sub project Supervision Project/include where this Page will reside
                    LocalProjectContent subSupervisionProject = null;
                    Page.PageContentUpdater subSupervisionProjectUpdater = null;

                    // The first sub-project include still under the division limit receives the
                    // page; an existing include only needs page records created.
                    foreach (LocalContent subinclude in subSupervisionProjects)
                    {
                        bool isFull = IsProjectToBeDivided(subinclude as LocalProjectContent,result);
                        if (!isFull)
                        {
                            //found a sub project include where page can reside
                            subSupervisionProject = subinclude as LocalProjectContent;
                            subSupervisionProjectUpdater = new Page.PageContentUpdater(subSupervisionProject);

                            //exit loop
                            break;
                        }                        
                    }

                    if (subSupervisionProject == null)
                    {
                       //all sub project includes are full, so create a new include
                        int count = (subSupervisionProjects == null) ? 1 : subSupervisionProjects.Length + 1;
                        subSupervisionProject = CreateNewIncludeProject(page,count, subSupervisionProject);
                        subSupervisionProjectUpdater = new Page.PageContentUpdater(subSupervisionProject);

                        int sortIndex = 60 + count;
                        var subSupervisionProjectPath = subSupervisionProject.GetFile("PROJECT.CIT");
                        subSupervisionProjectUpdater.Project.SetIncludeProjectData(new ProjectInfo(subSupervisionProject.Identifier, "Created from EPE internally . Cannot delete!", sortIndex.ToString()), subSupervisionProjectPath);
                        subSupervisionProject.AddFile(subSupervisionProjectPath.Name, subSupervisionProjectPath.FullName);
                        // Page records are created in the new include's project tables before the
                        // page is removed from its current content.
                        PageManagement.CreatePageRecords(subSupervisionProjectUpdater.Project, page.Identifier, "", "", false);

                        Console.WriteLine("Using Vjc project created in '{0}'", page.Parent.EntityFullPath);

                        page.Parent.ProcessIncludeSupervisionProjects(new List<Content> { subSupervisionProject });
                    }
                    else
                    {
                        PageManagement.CreatePageRecords(subSupervisionProjectUpdater.Project, page.Identifier, "", "", false);
                    }

                    //this page is full, so create page in subsupervisionproject
                    //move the page to sub supervision project
                    RemovePageFiles(page);

                    var pageParent = (page.IncludeParentProject == null) ? page.Parent.Generated : page.IncludeParentProject;
                    // Fetched while IncludeParentProject still names the old content, so the list
                    // holds the pages that shared the page's former home.
                    var pages = FetchPages(page);

                    page.IncludeParentProject = subSupervisionProject;

                    // Merge runs after the page has been relocated, so the modified files are
                    // attached under the new include.
                    MergeDetails.Merge(result, null, instanceDictionary, instanceInfos, isMultipleEditSession, update,validateresult);

                    //update order in the Project Xml
                    VjcProject.UpdateIncludeEntries(page.Parent.Includes.ToList(), subSupervisionProject);

                    // Other pages are moved one by one while their holder's pgdynobj table stays
                    // over the buffer limit; the loop stops at the first holder found under it.
                    foreach (var objPage in pages)
                    {
                        if (objPage.Identifier == page.Identifier)
                        { continue; }

                        LocalProjectContent objpageParent = (objPage.IncludeParentProject == null) ? page.Parent.Generated : objPage.IncludeParentProject;

                        // Dbf size limit checking on include
                        if (!IsDbfBufferLimitExceeded(objpageParent))
                            break;

                        MovePageToInclude(objPage, null);
                        if (objPage.IncludeParentProject != null)
                        {
                            // Log and notification carry the same text naming the page, its former
                            // holder and the include it moved to.
                            PlatformServiceHub.Instance.Logger.Info(string.Format(CultureInfo.InvariantCulture, string.Format(CultureInfo.InvariantCulture, "DBF file size limit exceeded . The Supervision Page {0} is moved from {1} to local Include {2}", objPage.Identifier, pageParent.Identifier, objPage.IncludeParentProject.Identifier)));
                            NotificationHelper.SendNotification("Save", objPage.ParentFullPath, string.Format(CultureInfo.InvariantCulture, "DBF file size limit exceeded . The Supervision Page {0} is moved from {1} to local Include {2}", objPage.Identifier, pageParent.Identifier, objPage.IncludeParentProject.Identifier), objPage.EntityType, false);
                        }

                    }
                }
                else
                {
                    // Without division the page stays put: build data is updated for it and the
                    // save result is merged.
                    page.UpdateBuildData(buildData, false,page.Identifier);
                    MergeDetails.Merge(result, null, instanceDictionary, instanceInfos, isMultipleEditSession, update,validateresult);
                }

            }

        }

        /// <summary>
        /// Pages of the generated project return as the whole page list reversed; pages in an
        /// include return only those sharing that include, also reversed, so later pages are moved
        /// first.
        /// </summary>
        private IEnumerable<Page> FetchPages(Page page)
        {
            var pagesToBeCopied = new List<Page>();

            var pageParent = (page.IncludeParentProject == null) ? page.Parent.Generated : page.IncludeParentProject;
            if (page.IncludeParentProject == null)
                return page.Parent.Pages.Reverse();
            else if (page.Parent.Pages == null)
                return pagesToBeCopied;

            // fetch all the pages in the current page's parent include
            pagesToBeCopied.AddRange(page.Parent.Pages.Reverse().Where(objPage => objPage.IncludeParentProject != null).Where(objPage => objPage.IncludeParentProject.Identifier == pageParent.Identifier));

            return pagesToBeCopied;

        }

        /// <summary>
        /// True when the content's pgdynobj.dbf, looked up case-insensitively, exceeds this fixed
        /// size, which is lower than the division limit in IsProjectToBeDivided.
        /// </summary>
        internal static bool IsDbfBufferLimitExceeded(LocalProjectContent content)
        {
            int index = content.Files.FindIndex(x => x.Equals("pgdynobj.dbf", StringComparison.OrdinalIgnoreCase));
            long pgdynobjDBFSize = content.FilesInfo[index].Size;

            return pgdynobjDBFSize > 1.2884901888E9;
        }


        /// <summary>
        /// Returns the identifier of the page the tool reports as active.
        /// </summary>
        public string GetActivePage()
        {
            var result = tool.Execute(new GetActivePage());
            return ((GetActivePageResult)result).ActivePageIdentifier;
        }

        /// <summary>
        /// The tool's result is not inspected.
        /// </summary>
        internal void Close(bool isLastPage)
        {
            var result = tool.Execute(new ClosePage() { PageIdentifer = Identifier, IsLastPage = isLastPage });
        }


        internal SelectionInfo InterrogateSelection()
        {
            // The tool result is cast straight to SelectionInfo.
            var result = (SelectionInfo)tool.Execute(new InterrogateSelection());

            return result;
        }

        /// <summary>
        /// Pastes a genie instance at the given point: its catalog include is made present in the
        /// tool, its current parameters are read from the solver, and the instance is recorded for
        /// later facet updates.
        /// </summary>
        internal void PasteGenie(InstanceFacet genie, System.Windows.Point point)
        {
            lock (commandSync)
            {
                Content include = GetGenieInclude(genie);
                Verify.IsTrue(include != null, "Error in finding include project for genie. Try re-templatizing.");
                EnsureIncludePresent(include);
                // The solver object for the genie's path must still exist; a deleted genie raises
                // ServerException.
                var solverGenie = genie.Instance.SolverInstance.GetObject<Facet>(genie.FullPath);
                if (solverGenie == null)
                {
                    throw new ServerException(string.Format(CultureInfo.InvariantCulture, "unable to paste genie facet {0} because it is deleted.", genie.Identifier));
                }
                // Pasted references use an empty equipment name, so they differ from references
                // built at open time for the same instance when that one carries an equipment
                // name.
                var instanceReference = new InstanceReference(!string.IsNullOrEmpty(genie.InstanceIdentifier) ? genie.InstanceIdentifier : genie.Instance.Identifier, genie.TemplateIdentifier, string.Empty);
                var instanceElement = (genie.Template as Genie).GenieElement;
                // Parameters come from the participant element whose identifier matches the
                // template's genie element; First throws if none matches.
                var participantElement = solverGenie.ParticipantElements.First(elem => elem.Identifier == instanceElement.Identifier);
                var properties = participantElement.Parameters.ToDictionary(
                    param => param.Identifier,
                    param => param.GetStringValue()
                );
                var instanceInfo = new InstanceInfo
                {
                    Reference = instanceReference,
                    TypeReference = instanceElement.Type,
                    Properties = properties
                };

                // Existing entries are kept, so pasting the same genie twice keeps the properties
                // captured by the first paste.
                if (!instanceInfos.ContainsKey(genie.Key))
                {
                    instanceInfos.Add(genie.Key, properties);
                }

                if (!instanceDictionary.ContainsKey(instanceReference))
                {
                    instanceDictionary.Add(instanceReference, genie.Key);
                }

                tool.Execute(new PasteGenie() { Location = new Vjc.Connector.VmCommands.Point { _x = point.X, _y = point.Y }, GenieInstance = instanceInfo });
            }
        }

        private void EnsureIncludePresent(Content include)
        {
            // Include identifiers are compared case-insensitively against both the original and
            // newly added lists.
            Func<string, bool> predicate = content => content.Equals(include.Identifier, StringComparison.OrdinalIgnoreCase);

            Page currentPage = SvcExecutionContext.Current.DataProvider.Open<Page>(PageKey);
            if (!originalIncludes.Any(predicate))
            {
                if (!newlyAddedIncludes.Any(predicate))
                {
                    // The include is sent together with the includes it depends on; the
                    // AddIncludes result is not checked and all identifiers are recorded as added.
                    var includes = GetDependentIncludes(currentPage, include);
                    var includeInfos = includes.Select(inc => inc.ToIncludeInfo()).ToList();
                    var result = tool.Execute(new AddIncludes { Includes = includeInfos, Identifier = currentPage.Identifier});
                    foreach (var newInclude in includes)
                    {
                        newlyAddedIncludes.Add(newInclude.Identifier);
                    }
                }
            }
        }

        /// <summary>
        /// Starts the list with the include itself and lets the page append its dependent includes
        /// from the parent's current ones.
        /// </summary>
        private List<Content> GetDependentIncludes(Page page, Content include)
        {
            var currentIncludes = page.Parent.Includes.ToList();
            var resultIncludes = new List<Content>();
            resultIncludes.Add(include);
            page.FindDependentIncludes(include, currentIncludes, resultIncludes);
            return resultIncludes;
        }

        /// <summary>
        /// Matches the genie element's catalog against include project identifiers,
        /// case-insensitively; returns null when the template has no genie element or no include
        /// matches.
        /// </summary>
        internal static Content GetGenieInclude(InstanceFacet instance)
        {
            var gen = instance.Template as Genie;

            GenieElement gene = gen.GenieElement;

            return gene == null ? null : GetIncludeProjects().FirstOrDefault(inc => inc.Identifier.Equals(gene.Catalog, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The include projects: the Global repository's, looked up in a context of the Global system.</summary>
        internal static List<Content> GetIncludeProjects()
        {
            List<Content> includes = null;
            // The includes list is filled by the callback inside the Global-scoped request.
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(Context.GlobalName, SvcExecutionContext.Current.Info).ExecuteRequest(() => includes = Domain.GetIncludeProjects().ToList());
            return includes;
        }


        /// <summary>
        /// True when the current pgdynobj size plus the size of a modified pgdynobj file from the
        /// save result exceeds the division limit; e.g. 1.5E9 stored plus 0.6E9 modified gives
        /// 2.1E9, over 2.0401E9.
        /// </summary>
        internal static bool IsProjectToBeDivided(LocalProjectContent pageContent, SavePageResult saveResult = null)
        {
            bool isProjDivide = false;
            int index = pageContent.Files.FindIndex(x => x.Equals("pgdynobj.dbf", StringComparison.OrdinalIgnoreCase));
            long pgdynobjDBFSize = pageContent.FilesInfo[index].Size;

            long pgdynobjModifiDBFSize = 0;
            if (saveResult != null)
            {

                // Without a save result, or with no modified pgdynobj entry, only the stored size
                // is compared.
                if (saveResult.FilesModified.ContainsKey("pgdynobj.DBF"))
                {
                    string modifedFilePath = saveResult.FilesModified["pgdynobj.DBF"];
                    FileInfo fi = new FileInfo(modifedFilePath);
                    pgdynobjModifiDBFSize = fi.Length;
                }
            }

            if ((pgdynobjDBFSize + pgdynobjModifiDBFSize) > (2.04010946560E9))
            {
                isProjDivide = true;
            }

            return isProjDivide;
        }

        /// <summary>
        /// Deletes the page's records from the content's project tables and pushes the updated
        /// table files before removing the page's own files that the content lists.
        /// </summary>
        private static void RemovePageFiles(Page page)
        {
            var content = page.Content;
            var updater = new Page.PageContentUpdater(content);
            PageManagement.DeletePageRecords(updater.Project, page.Identifier);
            updater.PushContentFiles();

            //delete page files from the content
            var fileToBeDeleted = FileTypes.PageFileExtensions.Select(ext => page.Identifier + ext).Where(file => content.ContainFile(file));
            foreach (var fileToDelete in fileToBeDeleted)
            {
                content.RemoveFile(fileToDelete);
            }
        }

        /// <summary>
        /// Moves a page into the first sub-project include, other than its current one, that is
        /// under the division limit, creating a new include when none is; used for sibling pages
        /// once Save has relocated the saving page.
        /// </summary>
        public static void MovePageToInclude(Page page, SavePageResult saveResult)
        {

            //Find other sub project include
            LocalContent[] subSupervisionProjects = page.Parent.LocalIncludes
              .Where(x => x is LocalProjectContent && (x as LocalProjectContent).IsSubProjectInclude)
              .ToArray();
            
            LocalProjectContent pageParent = (page.IncludeParentProject == null ? page.Parent.Generated : page.IncludeParentProject);

            //Sub project Supervision Project/include where this Page will reside
            LocalProjectContent subSupervisionProject = null;
            Page.PageContentUpdater subSupervisionProjectUpdater = null;

            foreach (LocalContent subinclude in subSupervisionProjects.Where(inc => inc.Identifier != pageParent.Identifier))
            {
                bool isFull = IsProjectToBeDivided(subinclude as LocalProjectContent,saveResult);
                if (!isFull)
                {
                    //found a sub project include where page can reside
                    subSupervisionProject = subinclude as LocalProjectContent;
                    subSupervisionProjectUpdater = new Page.PageContentUpdater(subSupervisionProject);

                    //exit loop
                    break;
                }
            }

            if (subSupervisionProject == null)
            {
                
                //all sub project includes are full, so create a new include
                int count = (subSupervisionProjects == null) ? 1 : subSupervisionProjects.Length + 1;
                subSupervisionProject = CreateNewIncludeProject(page,count, subSupervisionProject);
                subSupervisionProjectUpdater = new Page.PageContentUpdater(subSupervisionProject);

                int sortIndex = 60 + count;
                var subSupervisionProjectPath = subSupervisionProject.GetFile(FileTypes.CitFile);
                subSupervisionProjectUpdater.Project.SetIncludeProjectData(new ProjectInfo(subSupervisionProject.Identifier, HdcsLocalizedResources.InitalDescriOption979, sortIndex.ToString()), subSupervisionProjectPath);
                subSupervisionProject.AddFile(subSupervisionProjectPath.Name, subSupervisionProjectPath.FullName);

                //update order in the Project Xml
                VjcProject.UpdateIncludeEntries(page.Parent.Includes.ToList(), subSupervisionProject);

                page.Parent.ProcessIncludeSupervisionProjects(new List<Content> { subSupervisionProject });

            }

            //this page is full, so create page in subsupervisionproject
            //move the page to sub supervison project page are full
            var dbfdFileInfoEnumerable = FileTypes.EnumerateTableFileNames().Select(page.Content.GetFile).Where(fileInfo => fileInfo != null);
            var dbfdFileInfo = dbfdFileInfoEnumerable.ToList();
            var inputFolderPath = dbfdFileInfo[0].DirectoryName;
            var project = new Tools.VjcProject(inputFolderPath, ProjectState.Workspace);
            // Returns the table names whose entries were moved; each moved DBF is re-pointed at
            // the include's location, and an NDX is re-added only when the include already lists
            // it.
            var movedTableNames = PageManagement.MovePageEntries(project, subSupervisionProjectUpdater.Project, page.Identifier);

            string subSupervisionProcessLoc = subSupervisionProjectUpdater.Project.Location;

            foreach (var tableName in movedTableNames)
            {
                var file = String.Format("{0}.DBF", tableName);
                var ndxFile = String.Format("{0}.NDX", tableName);
                if (subSupervisionProject.ContainFile(file))
                    subSupervisionProject.RemoveFilePath(file);
                subSupervisionProject.AddFile(file, Path.Combine(subSupervisionProcessLoc, file));
                if ((subSupervisionProject.Files).Contains(ndxFile, StringComparer.OrdinalIgnoreCase))
                {
                    subSupervisionProject.AddFile(ndxFile, Path.Combine(subSupervisionProcessLoc, ndxFile));
                }
            }

            // Files are copied before removal and before IncludeParentProject changes, because
            // CopyPageFiles reads them from the page's current holder.
            CopyPageFiles(page, subSupervisionProject);
            RemovePageFiles(page);

            page.IncludeParentProject = subSupervisionProject;

        }

        /// <summary>
        /// Builds a sub-project include named "&lt;parent&gt;_Ext_&lt;count&gt;" with version
        /// "0.0.0", seeds it with a new project's files and the generated project's style files;
        /// the incoming subSupervisionProject value is replaced.
        /// </summary>
        internal static LocalProjectContent CreateNewIncludeProject(Page page,int count, LocalProjectContent subSupervisionProject)
        {
            string includeIdentifier = string.Format(string.Format("{0}_Ext_{1}", page.Parent.Identifier, count));
            subSupervisionProject = DomainRoot.CreateLocalContent<LocalProjectContent>(includeIdentifier,
                "0.0.0",
                  new[] { "Project", "Vjc", includeIdentifier });
            subSupervisionProject.IsSubProjectInclude = true;
            foreach (var streamInfo in Tools.VjcProject.CreateProjectAsStream(includeIdentifier))
            {
                subSupervisionProject.AddFile(streamInfo.Name, streamInfo.Stream);
            }


            subSupervisionProject.DateTime = DateTime.Now;
            subSupervisionProject.Description = "Created from HDCS internally . Cannot delete!";
            CopyPageStyleFiles(
                srcProjectContent: page.Parent.Generated,
                destProjectContent: subSupervisionProject);

            return subSupervisionProject;
        }

        /// <summary>
        /// Adds each page-extension file the current holder has, pointing at the existing path;
        /// missing extensions are skipped.
        /// </summary>
        private static void CopyPageFiles(Page page, Content subSupervisionProject)
        {
            var pageParent = (page.IncludeParentProject == null) ? page.Parent.Generated : page.IncludeParentProject;

            foreach (var fileExtension in FileTypes.PageFileExtensions)
            {
                var filePath = pageParent.GetFile(page.Identifier + fileExtension);
                if (filePath != null)
                    subSupervisionProject.AddFile(page.Identifier + fileExtension, filePath.FullName);
            }
        }

        /// <summary>
        /// Copies files whose lowercased name contains .ctt, .ctm or .ctl by path; indexes from
        /// Files are used in FilesInfo, so both lists must share order.
        /// </summary>
        private static void CopyPageStyleFiles(Content srcProjectContent, Content destProjectContent)
        {
            var srcIndxEListr = new List<int>();
            srcIndxEListr.AddRange(srcProjectContent.Files.Select((b, i) => (b.ToLower().Contains(".ctt") || b.ToLower().Contains(".ctm") || b.ToLower().Contains(".ctl")) ? i : -1).Where(i => i != -1).ToArray());

            foreach (int srcFileIndex in srcIndxEListr)
            {
                string styleDb = srcProjectContent.FilesInfo[srcFileIndex].Identifier;

                var srcFilePath = srcProjectContent.GetFile(styleDb);
                destProjectContent.AddFile(styleDb, srcFilePath.FullName);
            }
        }
        private static class MergeDetails
        {
            /// <summary>
            /// Single-user saves merge modified files into the page's pending container files;
            /// multi-user saves add a new pending container per save; facets and includes are then
            /// updated as in Save.
            /// </summary>
            [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
            public static void Merge(SavePageResult result, StopwatchLogger timer, Dictionary<InstanceReference, long> instanceDictionary,
                Dictionary<long, Dictionary<string, string>> instanceInfos,
                bool isMultiuser, VjcBulkUpdate update, ValidationResult validateresult)
            {
                var page = SvcExecutionContext.Current.DataProvider.Open<Page>(result.PageKey);
                if (!isMultiuser)
                {
                    VjcProjectHelper.MergePagePendingContainerFiles(page, result.FilesModified);
                }
                else
                {
                    // For Multi User mode
                    var pagePendginContainer = new PagePendingContainer(page.Key);
                    pagePendginContainer.AddContent(GetModifedFilesWitHCorrectExtensions(result.FilesModified));
                    page.Parent.PagePendingContainers.Add(pagePendginContainer);
                }
                var includes = page.UpdateProjectFacets(result.Facets, instanceDictionary, instanceInfos, update, validateresult);

                page.Parent.AddIncludes(includes, timer);
            }

            /// <summary>
            /// Keeps only entries with a path, strips a .$pgdbfhk extension from the key, e.g.
            /// "pgdynobj.DBF.$pgdbfhk" becomes "pgdynobj.DBF", and keeps the first value when two
            /// keys collide.
            /// </summary>
            private static IDictionary<string, string> GetModifedFilesWitHCorrectExtensions(Dictionary<string, string> modifiedFiles)
            {
                Dictionary<string, string> directory = new Dictionary<string, string>();

                foreach (KeyValuePair<string, string> fileModified in modifiedFiles.Where(f => !string.IsNullOrEmpty(f.Value)))
                {
                    string dbd = fileModified.Key;

                    if (".$pgdbfhk".Equals(Path.GetExtension(fileModified.Key), StringComparison.OrdinalIgnoreCase))
                    {
                        dbd = Path.ChangeExtension(fileModified.Key, null);
                    }

                    if (!directory.ContainsKey(dbd))
                    {
                        directory.Add(dbd, fileModified.Value);
                    }
                }

                IDictionary<string, string> modifiedFilesDictionary = directory;

                return modifiedFilesDictionary;
            }  
        }
    }
}
