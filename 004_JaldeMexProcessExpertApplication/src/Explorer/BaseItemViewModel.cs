/*
 * Provides the explorer tree node for a folder and manages the inner instances grid that can open
 * beneath it. The node watches the folder's Instances collection to keep HasInnerContentToExpand
 * current, and builds the grid as a frame in InnerWorkspace when inner content is expanded. Import
 * feedback is routed to dedicated processing before falling back to the base class. When a paste
 * finishes, the node expands either itself or its inner content and reports any failures.
 * Drag-drop checks go to DragDropUtility, and template updates go to UpdateReplaceTemplateHelper.
 * The constructor's collection subscription is removed in CleanUpmanagedResources, so the two must
 * stay paired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using UpdateReplaceTemplateHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.UpdateReplaceTemplateHelper;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    public class BaseItemViewModel : InnerContentContainerTreeItemViewModel, IDropHandler, IUpdateTemplateTarget
    {
        public bool NavigateInCanvas { get; set; }

        public delegate void CreateInstanceHandler();

        public event CreateInstanceHandler InstanceCreated;

        public Instance NewInstance { get; set; }

        /// <summary>
        /// Subscribes to the folder's Instances changes so the expand flag follows the collection.
        /// UpdateTemplateHandler is copied from the owning frame content only when that content is
        /// a FrameViewModel; otherwise it stays null.
        /// </summary>
        public BaseItemViewModel(Folder model, IExplorerTreeItemViewModel parent, IViewFrame viewFrame) : base(model, parent, viewFrame)
        {
            HasInnerContentToExpand = model.Instances.Count > 0;
            model.Instances.CollectionChanged += OnInstancesCollectionChanged;
            InnerContentSharingGroup = "Application";
            var f = Frame.Content as FrameViewModel;

            if (f != null) UpdateTemplateHandler = f.UpdateTemplateHandler;
        }

        /// <summary>
        /// Description of this instance. In case of Folder, it'll show the description of this folder.
        /// </summary>
        public virtual string Description { get; set; }                

        /// <summary>
        /// Hierarchy of this element from the domain folder.
        /// </summary>
        public int HierarchyFromDomainRoot { get; set; }
        
        /// <summary>
        /// Passing false only clears the expand flag and collapses nothing already shown. Passing
        /// true expands through the dispatcher only if the inner content is not already expanded,
        /// so repeated calls do not rebuild the grid.
        /// </summary>
        public void LoadContainerGrid(bool present)
        {
            HasInnerContentToExpand = present;
            if (present && !IsInnerContentExpanded)
            {
                //
                //Execute in dispatcher context so that the instancesgrid works gets loaded before we dispatch any messages from it.
                //
                System.Windows.Application.Current.Dispatcher.Invoke(() => OnInnerContentExpanded(new ExpandedEventArgs{ IsExpanded = true}));
            }
        }

        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // Feedback is dropped silently when there is no frame or it has been closed.
            if (Frame != null && !Frame.IsClosed)
            {
                var importFeedback = feedback as ImportFeedback;
                if (importFeedback != null)
                {
                    CommandProcessing.ImportCommandProcessing(this, importFeedback);
                    return;
                }

                var conflictFeedback = feedback as ImportConflictFeedback;
                if (conflictFeedback != null)
                {
                    CommandProcessing.ImportConflictCommandProcessing(this, conflictFeedback);
                    return;
                }

                // Only feedback that is neither an import nor an import conflict reaches the base
                // handler; the two import kinds return early above.
                base.ProcessCommandFeedback(feedback);
            }
        }

        /// <summary>
        /// Each expand rebuilds the instances frame before showing it. A collapse clears the inner
        /// content and passes whether the folder still has instances, so the node stays expandable
        /// when it does.
        /// </summary>
        public override void OnInnerContentExpanded(ExpandedEventArgs args)
        {
            // Force updation of InnerWorkarea
            if (args.IsExpanded)
            {
                InitializeInstancesWorkspace();
                TryChangeInnerContent(InnerWorkspace, true);
                
            }
            else
            {
                
                TryChangeInnerContent(null, ((Folder) Model).Instances.Count > 0);
            }
        }        

        public void ChangeInnerContentToInstancesWorkspace()
        {
            // First asks to clear the current inner content. A null result is treated as an
            // immediate change and the grid is built at once. Otherwise the rebuild waits for that
            // result to succeed, so a refused change leaves the old content in place.
            var res = TryChangeInnerContent(null, false);
            
            if (res == null)
            {
                InitializeInstancesWorkspace();
                TryChangeInnerContent(InnerWorkspace, true);
            }
            else
            {
                res.ExecuteOnSuccess(() =>
                    {                       
                        InitializeInstancesWorkspace();
                        TryChangeInnerContent(InnerWorkspace, true);
                    });
            }
        }

        private void InitializeInstancesWorkspace()
        {
            //
            //Height of the workarea is changed to contain the instances grid to appear completely
            //
            InnerWorkspace.InitialHeight = 263;

            var targetWorkArea = InnerWorkspace.FirstOrDefaultWorkArea; //Pick inner workspace in which to create frame            
            InnerWorkspace.EnableDragDropGlobalListeners = false;            
            // The group name joins the model key with this object's hash code, for example key 42
            // and hash 123 give "42123". Two nodes for the same folder therefore open their grids
            // in separate groups.
            var groupName = ((Entity) Model).Key.ToString(CultureInfo.InvariantCulture) + GetHashCode();
            // The factory lambda hands this node to InnerContentViewModel, so the grid can reach
            // back to the folder it lists.
            var fcp = new FrameCreationParameters(Frame.System, Frame.Domain, "InstancesGrid",
                                                   typeof (InnerContentViewModel), groupName, () => new InnerContentViewModel(this));

            IViewFrame f = targetWorkArea.OpenFrame(fcp);
            var rootItem = this as RootViewModel;
            // When this is the root and it has no Identifier, the system name is used as the title
            // instead.
            f.Content.Title = Identifier == null && rootItem != null ? rootItem.System : Identifier; //Title is required on the Frame to display in tab and in titlebar of docking window.
            
            f.IconResourceKey = rootItem != null ? "Application" : IconResourceKey;//Use the icon for Instance Grid.
            f.RootObjectId = ((Entity) Model).Key.ToString(CultureInfo.InvariantCulture);
            f.IsClosable = false;//the frame should not be closed by the user.
            // LoadData runs last, after the title, icon and RootObjectId have been set on the
            // frame.
            f.LoadData(); 
        }

        /// <summary>
        /// Runs on every change, removals included, so the expand flag drops to false once the last
        /// instance is removed. Only the first added item is stored in NewInstance before
        /// InstanceCreated fires, so a batch add of three instances reports just one.
        /// </summary>
        private void OnInstancesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
           HasInnerContentToExpand = ((Folder) Model).Instances.Count > 0;           

           if(e.NewItems != null && e.NewItems.Count > 0)
            {
                NewInstance = e.NewItems[0] as Instance;

                if (InstanceCreated != null)
                    InstanceCreated();
            }
        }
        
        /// <summary>
        /// Without this unsubscription, the folder model would keep referencing the disposed view
        /// model and keep invoking its handler.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            ((Folder) Model).Instances.CollectionChanged -= OnInstancesCollectionChanged;            
            base.CleanUpmanagedResources();                                       
        }        

        public override Tuple<bool, bool> CanPaste()
        {
            var allowTodrop = true;
            // The first value allows pasting only into IPastable models; the second value is
            // always true.
            return new Tuple<bool, bool>(Model is IPastable, allowTodrop);
        }

        public override string GetSystemName(long systemKey)
        {
            // Systems are looked up in the "Global" namespace by key; an empty name is returned
            // when none is found.
            var systemForTarget = ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(new FoundationEssentials.ObjUid("Global", typeof(PeSystem), systemKey), Guid.Empty) as PeSystem;
            return systemForTarget == null ? string.Empty: systemForTarget.Identifier;
        }

        public override object GetTargetObject(string system, long key)
        {
            // The key is tried first as an ApplicationInstance, in which case its parent is
            // returned. Otherwise it is tried as an ApplicationFolder, which is returned itself,
            // and the result is null when neither exists.
            var target = ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(new FoundationEssentials.ObjUid(system, typeof(ApplicationInstance), key), Guid.Empty) as ApplicationInstance;
            return target == null ? (ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(new FoundationEssentials.ObjUid(system, typeof(ApplicationFolder), key), Guid.Empty) as ApplicationFolder): target.Parent;
        }

        /// <summary>
        /// pasteDataItems must contain at least one item, because First() is read to choose between
        /// expanding the tree node for folders and expanding the inner grid for instances.
        /// </summary>
        public override void AfterPasteCompleted(Result pasteResult, List<CopyPasteDataItem> pasteDataItems, List<CopyPasteDataItem> failedDataItem, bool ismultitargetPaste)
        {
            //after paste in Folder, the node is getting expanded.
            if (pasteDataItems.First().Type == typeof(ApplicationFolder).ToString())
                IsExpanded = true;
            //After paste in Instance or Root then node is get expanded
            else if(pasteDataItems.First().Type == typeof(ApplicationInstance).ToString())
            {
                ExpandInnerContent();
            }

            // Failure and message boxes are shown only for single-target pastes; for a
            // multi-target paste only the expansion above and the busy reset below happen.
            if (!ismultitargetPaste)
            {
                ResultObject<FailedPasteItemsInfo> res = pasteResult as ResultObject<FailedPasteItemsInfo>;

                // A failed-item list passed in by the caller takes precedence; the list from the
                // result is used only when the caller passed none.
                if (failedDataItem == null && res != null)
                    failedDataItem = res.Result.FailedPasteItems;
                
                if (failedDataItem != null && failedDataItem.Count > 0)
                    ApplicationUtilities.ShowPasteFailedMessageBox(this, failedDataItem);

                // The box title reads "context: Paste", using the system name for the root and
                // Identifier otherwise. It uses a warning icon when the paste completed with
                // warnings and an error icon otherwise.
                if (res != null && !string.IsNullOrEmpty(res.Result.Message))
                {
                    var item = this as RootViewModel;
                    var context = item != null ? item.System : Identifier;
                    var rootNodeIcon = item != null ? "Application" : IconResourceKey;
                    var title = string.Format(CultureInfo.CurrentCulture,"{0}: {1}", context, CommonResources.Resources.TextResources.ActionPaste);
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame,
                                                                                    res.Result.Message,
                                                                                    title,
                                                                                    rootNodeIcon,
                                                                                    MessageBoxButton.OK,
                                                                                    res.Result.CompletedWithWarnings ? MessageBoxImage.Warning : MessageBoxImage.Error,
                                                                                    MessageBoxResult.OK);
                }                
            }

            // IsBusy is cleared on every path through this method, including multi-target pastes.
            IsBusy = false;
        }

        public void OnDrop(DragDropInformation dragDropInformation)
        {
            DragDropUtility.SetValueOnDrop(this, dragDropInformation.DropHandler, dragDropInformation.Data, this, true);
        }

        /// <summary>
        /// Builds a newline-separated list of the selected folder identifiers, with the trailing
        /// newline trimmed, for example "A\nB", and ignores selections that are not folders.
        /// Frame.Content must be a FrameViewModel or the cast throws.
        /// </summary>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            var selectedItems = ((FrameViewModel)Frame.Content).SelectedItems;
            var strBuilder = new StringBuilder();
            foreach (var item in selectedItems)
            {
                var folderVw = item as FolderViewModel;
                if (folderVw != null)
                    strBuilder.AppendLine(folderVw.Identifier);
            }
            return DragDropUtility.GetDragStatus(dragDropInformation, strBuilder.ToString().TrimEnd());
        }

        /// <summary>
        /// Only a FolderViewModel drag source is packaged, as a one-element list stored under the
        /// IList&lt;Object&gt; type. Any other source yields an empty DataObject.
        /// </summary>
        public override IDataObject GetData(DragDropInformation dragDropInformation)
        {
            IDataObject data = new DataObject();
            if(dragDropInformation.DragSource is FolderViewModel)
            {
                IList<Object> movableItems = new List<Object>(); 
                movableItems.Add(dragDropInformation.DragSource);                
                data.SetData(typeof(IList<Object>), movableItems);
            }            
            return data;
        }

        /// <summary>
        /// Update the all selected Item's Value
        /// </summary>
        public void UpdateTemplate(List<Object> allTarget)
        {            
            // The target system is taken from the first target when it is a LazyFolderViewModel.
            // Failing that, the root's System is used, and otherwise null.
            var rootItem = this as RootViewModel;

            var lazyFolder = allTarget.FirstOrDefault() as LazyFolderViewModel;
            var systemName = lazyFolder != null ? lazyFolder.Identifier : (rootItem != null ? rootItem.System : null);
            UpdateReplaceTemplateHelper.DoUpdateTemplate(this, allTarget, isDrop: false, updateCsvConfiguration: false, targetSystem: systemName);
        }

        /// <summary>
        /// Action to be performed to replace or update the template
        /// </summary>
        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        /// <summary>
        /// This provides all the selected instances in the DataGrid
        /// </summary>
        public IList<InstanceViewModel> SelectedInstances()
        {
            // Returns the selected instance rows of the inner grid, or an empty list when no grid
            // frame content is open.
            var frameContent = InnerWorkspace.FrameContentOfType<ExplorerGridFrameContentViewModelBase>();
            if (frameContent != null)
                return ((System.Collections.IEnumerable)frameContent.GridItems).OfType<InstanceViewModel>().Where(item => item.IsSelected).ToList();

            return new List<InstanceViewModel>();
        }
    }
}
