/*
 * Implements the application manager and client extension contracts by sending commands and
 * queries through a view frame's DomainObjectService. It creates, names, validates, copies and
 * pastes application instances, and it creates a default folder under an application root. It also
 * opens the application explorer frame to show an instance in the links editor. Results are
 * unwrapped from ResultObject<T>, and the create and paste paths return null when the result is
 * missing or unsuccessful.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Application.Queries;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Systems.Queries;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.InstantiationWorkArea.EditInstance;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.EditInstance
{
    public class ApplicationExtension : IApplicationManagerExtension, IClientExtension
    {
        #region IClientExtension Members

        public IMetaExtension Metadata { get; set; }

        /// <summary>
        /// Returns the properties frame only in PROPERTIES mode. Every other mode opens the links
        /// editor and returns null, and applicationInstance must be an Instance.
        /// </summary>
        public object GetEditorFrame(InstanceEditorModeEnum editorMode, object applicationInstance, long containerKey, long projectKey, long facetKey,
                                     IViewFrame viewFrame)
        {
            IViewFrame propertiesFrame = null;
            var application = (Instance)applicationInstance;
            var viewModel = new InstanceViewModel(application, null, null);
            if (editorMode == InstanceEditorModeEnum.PROPERTIES)
            {
                propertiesFrame = viewModel.ShowProperties(viewFrame, application);
            }
            else
            {
                ShowLinksEditor(viewFrame, application, containerKey, projectKey, facetKey);
            }

            return propertiesFrame;
        }
        #endregion IClientExtension Members

        #region IApplicationManager Members

        public Instance CreateInstance(string templateIdentifier, string templateVersion, IViewFrame viewFrame, string givenName, Folder targetFolder)
        {
            Instance instanceToReturn = null;
            var creationInvocation = viewFrame.DomainObjectService.ExecuteCommand(
                new CreateInstances
                {
                    CreateInstanceInfo = new Application.Transient.CreateInstanceItem
                    {
                        TemplateIdentifier = templateIdentifier,
                        TemplateVersion = templateVersion,
                        InstanceIdentifier = givenName,
                        TargetFolder = targetFolder
                    }
                });
            // Faults are traced with the template identifier, the template version and the fault
            // message.
            creationInvocation.HandleFaults((res) =>
            {
                ClientContext.Instance.Logger.Trace(ApplicationTextResources.ErrorDuringInstanceCreation, templateIdentifier, templateVersion, res.Fault.Message);
            });

            // A missing or failed result, or one that is not a ResultObject<Instance>, leaves the
            // return value null.
            if (creationInvocation.Result != null && creationInvocation.Result.IsSuccess)
            {
                var instanceResult = creationInvocation.Result as ResultObject<Instance>;
                if (instanceResult != null)
                    instanceToReturn = instanceResult.Result;
            }
            return instanceToReturn;
        }

        public String GetUniqueInstanceIdentifier(string templateIdentifier, IViewFrame viewFrame)
        {
            // The query result is cast to ResultObject<String>, and its payload is returned as the
            // suggested identifier.
            return (viewFrame.DomainObjectService.ExecuteQuery(new GetUniqueInstanceName { TemplateIdentifier = templateIdentifier }).Result as ResultObject<String>).Result;
        }

        public Result ValidateInstanceName(string instanceIdentifier, string templateIdentifier, IViewFrame viewFrame, Folder targetFolder)
        {
            // The query's Result object is returned unchanged for the caller to inspect.
            return viewFrame.DomainObjectService.ExecuteQuery(new IsIdentifierValid { InstanceIdentifier = instanceIdentifier, TemplateIdentifier = templateIdentifier, TargetFolder = targetFolder}).Result;
        }

        public Folder CreateDefaultFolder(IViewFrame frame, object root)
        {
            // The folder is created under the given root, which must be an ApplicationRoot, with
            // ApplicationTextResources.HierarchyNotDefined as its default path.
            var folderInvocation = frame.DomainObjectService.ExecuteCommand(new CreateFolder { Target = (ApplicationRoot)root, DefaultFolderPath = ApplicationTextResources.HierarchyNotDefined });
            return (folderInvocation.Result as ResultObject<Folder>).Result;
        }

        public void ShowLinksEditor(IViewFrame frame, Instance instance, long containerKey, long projectKey, long facetKey)
        {
            // If the cached system lookup yields null, nothing is opened.
            var cachedSystem = frame.Content.GetCachedResult<Systems.PeSystem>(frame.System, new GetSystemFromNamespace { Target = frame.System });
            if (cachedSystem != null)
            {
                // The explorer frame is described by the system namespace and key, and the lambda
                // builds a FrameViewModel for that system.
                var frameParameters = new FrameCreationParameters(cachedSystem.Namespace, "Application", "ApplicationExplorer", typeof(FrameViewModel), cachedSystem.Key,
                    () => new FrameViewModel(cachedSystem))
                {
                    SiblingFrames = new List<string> { "TopologyExplorer", "ApplicationExplorer" }
                };

                // The frame is opened from the owner four levels up the frame hierarchy, not from
                // the calling frame.
                var application = frame.Owner.Owner.Owner.Owner.OpenFrame(frameParameters);

                application.Content.Title = cachedSystem.Identifier;
                application.IconResourceKey = ResourcesIcon.Application.ToString();
                application.IsClosable = true;
                // A loaded frame can navigate at once. Otherwise navigation has to wait until its
                // content raises LoadDataFinished.
                if (application.IsLoaded)
                {
                    application.IsSelected = true;
                    (application.Content as FrameViewModel).NavigateToLinksEditor(instance, containerKey, projectKey, facetKey);
                }
                else
                {
                    application.LoadData();
                    // The handler is declared before it is assigned so the lambda can unsubscribe
                    // itself, which makes the navigation run once per call.
                    EventHandler loaddatafinishedHandler = null;
                    loaddatafinishedHandler = (sender, eventargs) =>
                    {
                        (application.Content as FrameViewModel).NavigateToLinksEditor(instance, containerKey, projectKey, facetKey);
                        application.Content.LoadDataFinished -= loaddatafinishedHandler;
                    };
                    application.Content.LoadDataFinished += loaddatafinishedHandler;
                }
            }
        }

        public void CopyInstances(List<Object> allTargets, IViewFrame frame)
        {
            long systemKey = FindSystem(frame).Key;
            // Each target becomes a clipboard item tagged with the system key, which is looked up
            // once for the frame. An empty target list leaves the clipboard untouched.
            var copyPasteDataItems = (allTargets.Select(target => GetCopyPasteDataItem(target, systemKey))).ToList();

            if (copyPasteDataItems.Any())
            {
                CopyPasteHelper.CopyDataToClipboard(copyPasteDataItems);
            }
        }

        private CopyPasteDataItem GetCopyPasteDataItem(object target, long systemKey)
        {
            // Each target is expected to be an ApplicationInstance. Domain is fixed to "Project",
            // the domain the provider registers under.
            var application = target as ApplicationInstance;
            var cpItem = new CopyPasteDataItem
            {
                Identifier = application.Identifier,
                FullPath = ApplicationUtilities.GetFullPath(application),
                Key = application.Key,
                System = application.Database,
                SystemKey = systemKey,
                Type = application.GetType().ToString(),
                Domain = "Project"
            };
            return cpItem;
        }

        private Systems.PeSystem FindSystem(IViewFrame frame)
        {
            return frame.Content.GetCachedResult<Systems.PeSystem>(frame.System, new GetSystemFromNamespace() { Target = frame.System });
        }

        public IList<long> PasteInstances(IViewFrame frame, IList<CopyPasteDataItem> items)
        {
            IList<long> instancesKeys = null;
            var pasteInvocation = frame.DomainObjectService.ExecuteCommand(new PasteInstances
            {
                Arguments = new SingleTargetPasteArgs
                {
                    PasteDataItems = items.ToList()
                }
            });
            if (pasteInvocation.Result != null && pasteInvocation.Result.IsSuccess)
            {
                // The conditional access leaves the keys null when the result is not a
                // ResultObject<IList<long>>.
                instancesKeys = (pasteInvocation.Result as ResultObject<IList<long>>)?.Result;
            }
            return instancesKeys;
        }
        #endregion IApplicationManager Members
    }
}
