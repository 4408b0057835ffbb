using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using System;
using System.Linq;
using System.Windows;
using System.Globalization;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using InstanceViewModel = JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.InstanceViewModel;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea
{
    /// <summary>
    /// Class ApplicationUtilities : provides Utility methods.
    /// </summary>
    public static class ApplicationUtilities
    {
        /// <summary>
        /// Gets the full path of a folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>Full path.</returns>
        public static string GetFullPath(this Folder folder)
        {
            if (folder.Parent == null)
            {
                return folder.Identifier;
            }

            // Builds the path from the root down with '|' between levels, e.g. parent "Plant" and
            // folder "Line1" give "Plant|Line1"; a folder with no parent returns its own
            // identifier.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", GetFullPath(folder.Parent), '|', folder.Identifier);
        }

        /// <summary>
        /// Gets the path of a physical model instance.
        /// </summary>
        /// <param name="instance">The physical model instance.</param>
        /// <returns>Full path.</returns>
        public static string GetFullPath(this Instance instance)
        {
            if (instance.Parent == null)
            {
                return instance.Identifier;
            }

            // Same '|' format as the folder path, e.g. "Tank|Valve"; recursion ends at the
            // instance whose Parent is null.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", GetFullPath(instance.Parent), '|', instance.Identifier);
        }

        /// <summary>
        /// Gets the full path separated by backslashes.
        /// </summary>
        /// <param name="item">The selected base entity item.</param>
        /// <returns>Full path id of selected item.</returns>
        public static string GetFullPathSeparatedByBackslash(this BaseEntity item)
        {
            // Get the parent Folder (Equipment) of selected item using function present in Instantiation
            Folder parent = FullPathCalculator.GetParent(item);

            // Items with no parent folder return just their own identifier, which ends the
            // recursion.
            if (parent == null)
            {
                return item.Identifier;
            }

            // Recursively call until it reaches the root.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", GetFullPathSeparatedByBackslash(parent), @"\", item.Identifier);
        }

        /// <summary>
        /// Gets the icon resource key.
        /// </summary>
        /// <param name="physicalModelLevel">The physical model level.</param>
        /// <returns>Icon resource key.</returns>
        [SuppressMessage("PSXPESRules.PSXPESStyleRules", "SE6000:MustBreakInSwitchCase", Justification = "Reviewed. Suppression is OK here. Returning immediately instead of break.")]
        public static string IconResourceKey(this PhysicalModelLevel physicalModelLevel)
        {
            // Every level not listed below, including any added later, falls back to the folder
            // icon key.
            switch (physicalModelLevel)
            {
                case PhysicalModelLevel.Folder:
                    return Constants.Folder;

                case PhysicalModelLevel.Site:
                    return "Site";

                case PhysicalModelLevel.Area:
                    return "Area";

                case PhysicalModelLevel.ProcessCell:
                    return "ProcessCell";

                case PhysicalModelLevel.Unit:
                    return "Unit";

                case PhysicalModelLevel.EquipmentModule:
                    return "EquipmentModule";

                default:
                    return Constants.Folder;
            }
        }

        /// <summary>
        /// Shows the export success message.
        /// </summary>
        /// <param name="target">Instance of ExplorerEditorViewModel.</param>
        public static void ShowMessagePopup(IViewModel target)
        {
            IViewFrame owner = target.Frame;
            // The target must derive from ViewModelBase, otherwise this cast throws; a model that
            // is not a BaseEntity leaves the name empty.
            BaseEntity source = ((ViewModelBase)target).Model as BaseEntity;
            string entityName = string.Empty;
            // Starts with the application icon; it changes to the folder icon for application
            // folders and to the converted graphic for instance view models.
            object iconResourceKey = Constants.ApplicationIconKey;
            if (source != null)
            {
                entityName = source.Identifier;
                if (source is ApplicationFolder)
                {
                    iconResourceKey = Constants.Folder;
                }
            }

            string popupTitle = string.Format(CultureInfo.CurrentCulture, TextResources.ExportSuccessMessage, entityName);

            // Instance view models get their icon from the graphic design converter, which
            // replaces the folder or application key chosen above.
            if (target is InstanceViewModel expInstance)
            {
                iconResourceKey = new GraphicDesignConverter().Convert(expInstance, null, null, null);
            }

            string msgHeader = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", entityName, "Export");
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(owner, popupTitle, msgHeader, iconResourceKey, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
        }

        /// <summary>
        /// List the paste failed items.
        /// </summary>
        /// <param name="target">Details of the paste action.</param>
        /// <param name="failedDataItem">The failed data item.</param>
        public static void ShowPasteFailedMessageBox(IViewModel target, IList<CopyPasteDataItem> failedDataItem)
        {
            // Show message that error occurs while pasting data.
            string pasteMessage = string.Format(CultureInfo.InvariantCulture, TextResources.PasteFailedDetails);

            // First() throws on an empty list, so callers must pass at least one failed item; the
            // system name is taken from the first item only.
            string summaryMessage = string.Format(CultureInfo.InstalledUICulture, TextResources.PasteFailedItemsInfo, failedDataItem.Count, failedDataItem.First().System);

            // All failed objects are added into failedDataItem variable only for message representation.
            if (target is BaseItemViewModel itemViewModel)
            {
                // The message is shown only when the target is a BaseItemViewModel; for any other
                // target nothing is displayed.
                itemViewModel.ShowDetailedMessageBlockingAll(pasteMessage, summaryMessage, ApplicationTextResources.PasteSummaryTitle, itemViewModel.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Opens links editor in read-only mode when instance is locked by someone else.
        /// </summary>
        /// <param name="commandResult">The command result with failed instance.</param>
        /// <param name="editorFrame">The Link editor frame.</param>
        /// <param name="identifier">The frame title.</param>
        /// <param name="instance">Application instance.</param>
        public static void OpenLinksEditorInReadOnlyMode(Result commandResult, IViewFrame editorFrame, string identifier, ApplicationInstance instance)
        {
            // Removes the "please try again later" text from the fault message before adding the
            // read-only confirmation question.
            string confirmation = commandResult.Fault.Message.Replace(TextResources.LabelPleaseTryAgainLater, string.Empty) + ApplicationTextResources.LinksEditorConfirmation;
            string messageCaption = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", identifier, ApplicationTextResources.ActionOpenLinksEditor);
            // The fault must be a ConcurrentUsageFault, otherwise this cast throws; its message is
            // replaced with the locking system name before the lock details are built.
            ConcurrentUsageFault fault = (ConcurrentUsageFault)commandResult.Fault;
            fault.Message = fault.EntityLockDetails.SystemName;
            // The default button is No, so declining or dismissing leaves the editor out of
            // read-only mode.
            if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(editorFrame, confirmation, messageCaption, "StruxureWareGreenLogo16", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, ViewModelMessageServiceHelper.GetLockMessageBoxDetails(fault, editorFrame)) == MessageBoxResult.Yes)
            {
                //// ReadOnly mode.
                LinkEditor.FrameViewModel linkEditorViewModel = (LinkEditor.FrameViewModel)editorFrame.Content;
                // Edit mode is switched off before reload or load, so the content comes up
                // read-only.
                linkEditorViewModel.EditMode = false;
                if (editorFrame.IsLoaded)
                {
                    // A loaded frame gets a new signature built with the links editor context and
                    // the instance key, then reloads that instance in place rather than opening a
                    // second frame.
                    FrameCreationParameters parameters = new FrameCreationParameters(editorFrame.System, Constants.Stage, Constants.LinksEditorContext, typeof(Explorer.FrameViewModel), instance.Key, () => null);
                    editorFrame.ContentSignature = parameters.Signature;
                    linkEditorViewModel.Reload(instance);
                    editorFrame.Activate();
                }
                else
                {
                    // A frame that is not loaded yet is loaded and shown for the first time.
                    editorFrame.LoadData();
                    editorFrame.Show();
                }

                // The " (View)" suffix marks the read-only title, e.g. "Pump1 (View)".
                editorFrame.Content.Title = identifier + " (View)";
                CloseFrameHandler.EnableFrames(editorFrame, false, true);
            }
            else
            {
                // When the user declines, only a frame that never loaded is closed; an already
                // loaded editor stays open.
                if (!editorFrame.IsLoaded)
                {
                    editorFrame.TryClose();
                }
            }
        }

        /// <summary>
        /// Gets a list of IViewFrame objects that represent modified editor frames for the given system.
        /// </summary>
        /// <param name="system">The system of interest.</param>
        /// <returns>A list of IViewFrames that represent modified editor frames.</returns>
        public static IEnumerable<IViewFrame> GetModifiedOpenEditorsForSystem(string system)
        {
            // The project manager extension is optional; when absent, only frames opened from the
            // application are checked.
            var projManagerAddIn = ClientContext.Instance.Host.AppExtension.GetExtensions().FirstOrDefault(ext => ext is IProjectManagerExtension) as IProjectManagerExtension;

            IEnumerable<IViewFrame> allFrames = ClientContext.Instance.Host.UiManager.AllWorkspaces()
                .SelectMany(ws => ws.WorkAreaGroups.SelectMany(g => g.WorkAreas.SelectMany(a => a.Frames)))
                .Where(f => f.System == system);

            IEnumerable<IViewFrame> allOpenFrames = GetOpenEditorFramesFromApplication(allFrames);
            // Project frames come first in the combined list and application frames are appended
            // after them.
            IEnumerable<IViewFrame> allOpenFramesFromProject = projManagerAddIn?.GetOpenEditorFramesFromProject(allFrames)?.ToList();

            List<IViewFrame> combinedList = null;
            if (allOpenFramesFromProject != null)
            {
                combinedList = allOpenFramesFromProject.ToList();
            }

            if (allOpenFrames != null)
            {
                if (combinedList != null)
                {
                    combinedList.AddRange(allOpenFrames);
                }
                else
                {
                    combinedList = allOpenFrames.ToList();
                }
            }

            // If neither source yields a list, an empty list is checked and the result is empty.
            return GetModifiedEditorFrames(combinedList ?? new List<IViewFrame>());
        }

        /// <summary>
        /// Gets the open editor IViewFrames from the given collection of frames that were opened from the application.
        /// </summary>
        /// <param name="allOpenFrames">The collection of all open frames.</param>
        /// <returns>Return a list of IViewFrames that were launched to edit an instance or number based resource.</returns>
        private static IEnumerable<IViewFrame> GetOpenEditorFramesFromApplication(IEnumerable<IViewFrame> allOpenFrames)
        {
            // Uses the first explorer frame of the system; without one the method returns null.
            var appFrame = (allOpenFrames.FirstOrDefault(f => f.Content is Explorer.FrameViewModel))?.Content as Explorer.FrameViewModel;
            List<IViewFrame> openEditorFrames = appFrame?.InnerWorkspace.AllFrames.Where(f => f.Content.FrameContentRoot is Instance).ToList();

            // Asset workspace frames are appended after the instance editor frames.
            IEnumerable<IViewFrame> openAssetWorkspaceFrames = appFrame?.InnerWorkspace.AllFrames.Where(f => f.Content.FrameContentRoot is AssetWorkSpace);
            if (openEditorFrames != null)
            {
                openEditorFrames.AddRange(openAssetWorkspaceFrames);
            }
            else
            {
                openEditorFrames = openAssetWorkspaceFrames?.ToList();
            }

            return openEditorFrames;
        }

        /// <summary>
        /// Gets a list of IViewFrame objects that represent modified editor frames from all of the open frames that are provided.
        /// </summary>
        /// <param name="allOpenFrames">An IEnumerable of IViewFrame objects.</param>
        /// <returns>An IEnumerable of IViewFrames that represent modified editor frames.</returns>
        private static IEnumerable<IViewFrame> GetModifiedEditorFrames(IEnumerable<IViewFrame> allOpenFrames)
        {
            List<IViewFrame> modifiedFrames = new List<IViewFrame>();
            // Only application instances with a usage count above zero are considered.
            var frames = allOpenFrames.Where(f => f.Content.FrameContentRoot is ApplicationInstance applicationInstance && applicationInstance.UsageCount.Value > 0);
            foreach (var frame in frames)
            {
                // A frame is kept only if its instance editor or links editor reports a committed
                // instance change; every other frame is skipped.
                if (!(frame.Content is InstanceEditor.FrameViewModel frameViewModel) || !frameViewModel.IsInstanceChangeCommitted)
                {
                    if (!(frame.Content is LinkEditor.FrameViewModel linkEditorFrameViewModel) || !linkEditorFrameViewModel.IsInstanceChangeCommitted)
                    {
                        continue;
                    }
                }

                modifiedFrames.Add(frame);
            }

            // For asset workspace frame it is not required to save the instance.
            var assetWorkspaceFrames = allOpenFrames.Where(f => f.Content.FrameContentRoot is AssetWorkSpace);
            foreach (var frame in assetWorkspaceFrames)
            {
                var frameContent = frame.Content;

                // The AssetWorkSpaceViewFrame is launched from different application editor containers like links editor.
                if (frameContent is AssetWorkSpaceFrameViewModel)
                {
                    modifiedFrames.Add(frame);
                }
            }

            return modifiedFrames;
        }

        /// <summary>
        /// Get all instances which are linked and assigned to an instance.
        /// </summary>
        /// <param name="instance">Given instance for which linked instances are to be found.</param>
        /// <returns>List of instance id.</returns>
        public static List<long> GetLinkedAndAssignedInstances(ApplicationInstance instance)
        {
            // Collects destination keys of links whose destination is a different application
            // instance with a usage count above zero; duplicates are kept.
            List<long> assignedLinkInstanceIds = instance.InterfaceLinks.Where(l => IsLinkedAndAssigned(l.DestinationInstance, instance)).Select(l => l.DestinationInstance.Key).ToList();
            return assignedLinkInstanceIds;
        }

        /// <summary>
        /// Determines whether [is linked and assigned] [the specified linked instance].
        /// </summary>
        /// <param name="linkedInstance">The linked instance.</param>
        /// <param name="instance">The instance.</param>
        /// <returns>
        ///   <c>true</c> if [is linked and assigned] [the specified linked instance]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsLinkedAndAssigned(Instance linkedInstance, Instance instance)
        {
            return linkedInstance != instance && linkedInstance is ApplicationInstance destinationInstance && destinationInstance.UsageCount.Value > 0;
        }

        /// <summary>
        /// Gets the linked instances.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <returns>
        /// List of instance.
        /// </returns>
        public static List<Instance> GetLinkedInstances(this Instance instance)
        {
            List<Instance> linkedInstances = new List<Instance>();
            foreach (var link in instance.InterfaceLinks)
            {
                // For outgoing links the other end is the destination; when the instance is the
                // destination, the source is taken instead.
                if (link.DestinationInstance != instance)
                {
                    linkedInstances.Add(link.DestinationInstance);
                }
                else
                {
                    linkedInstances.Add(link.SourceInstance);
                }
            }

            // Distinct removes instances reached through more than one link, using the instances'
            // default equality.
            return linkedInstances.Distinct().ToList();
        }
    }
}
