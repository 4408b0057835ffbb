/*
 * Shows one folder's instances in a grid that allows several to be selected, and keeps the frame
 * Title in step with the folder's Identifier. When the folder's NavigateInCanvas flag is set, it
 * finds the grid row whose Model is the folder's NewInstance, scrolls to that row through
 * BringToView, starts renaming it and clears the flag. Three places run that check: the folder's
 * InstanceCreated event, additions to the grid collection and LoadDataContext. Whichever of them
 * first finds the new row handles it. Drags carry the current grid selection, and drops go to a
 * folder or root target, or else to this folder. CleanUpmanagedResources removes the handlers
 * attached in the constructor and in GridItemsProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Instantiation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    public class InnerContentViewModel : ExplorerGridFrameContentViewModelBase, IDropHandler, IDragHandler, IContextualHelpProvider
    {
        public InnerContentViewModel(BaseItemViewModel folderViewModel)
            : base(folderViewModel)
        {
            this.ParentViewModel = folderViewModel;
            // These subscriptions keep this object reachable from the folder until
            // CleanUpmanagedResources detaches them.
            this.ParentViewModel.PropertyChanged += OnFolderPropertyChanged;
            this.ParentViewModel.InstanceCreated += OnInstanceCreated;
            this.AllowMultiselection = true;

        }

        /// <summary>
        /// The flag stays set when no row for NewInstance exists yet, so a later collection change
        /// or LoadDataContext can still handle it.
        /// </summary>
        void OnInstanceCreated()
        {
            ICollection<InstanceViewModel> gridChildren = (ICollection<InstanceViewModel>)this.GridItems;
            if (this.ParentViewModel != null && this.ParentViewModel.NavigateInCanvas)
            {
                if (this.ParentViewModel.NewInstance != null && gridChildren != null)
                {
                    // Rows are matched by model reference, not by identifier.
                    InstanceViewModel viewModel = gridChildren.FirstOrDefault(x => x.Model == this.ParentViewModel.NewInstance);
                    if (viewModel != null)
                    {
                        this.BringToView = viewModel;
                        viewModel.RenameItem();
                        // Clearing the flag here stops the other two handlers from renaming the
                        // same instance a second time.
                        this.ParentViewModel.NavigateInCanvas = false;
                    }
                }
            }
        }

        void OnFolderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.Equals(e.PropertyName, "Identifier"))
            {
                this.Title = this.ParentViewModel.Identifier;
            }
        }

        public BaseItemViewModel ParentViewModel { get; set; }

        private object bringToView;
        /// <summary>
        /// The change is raised on every set, even when the value is the same, so the view is
        /// notified each time.
        /// </summary>
        public object BringToView
        {
            get { return bringToView; }
            set
            {
                bringToView = value;
                this.RaiseViewModelPropertyChanged("BringToView");
            }
        }

        public bool GridItemNotFound { get; set; }

        /// <summary>
        /// Wraps the folder's Instances in a view-model collection and watches it for additions.
        /// CleanUpmanagedResources removes this handler.
        /// </summary>
        protected override INotifyCollectionChanged GridItemsProvider()
        {
            var observableCollection = ((Folder)this.ParentViewModel.Model).Instances.AsViewModelCollection<Instance, InstanceViewModel>(this.ParentViewModel);
            observableCollection.CollectionChanged += InstancesCollectionChanged;
            return observableCollection;
        }

        /// <summary>
        /// Any event with new items starts a search for NewInstance, not for the added items
        /// themselves. The rename therefore happens once the new instance's row reaches the grid
        /// while the flag is set.
        /// </summary>
        void InstancesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.ParentViewModel != null && this.ParentViewModel.NavigateInCanvas)
            {
                if (e.NewItems != null && e.NewItems.Count > 0)
                {
                    ICollection<InstanceViewModel> gridChildren = (ICollection<InstanceViewModel>)this.GridItems;
                    InstanceViewModel viewModel = gridChildren.FirstOrDefault(x => x.Model == this.ParentViewModel.NewInstance);
                    if (viewModel != null)
                    {
                        this.BringToView = viewModel;
                        viewModel.RenameItem();
                        this.ParentViewModel.NavigateInCanvas = false;
                    }
                }
            }
        }

        protected override void CleanUpmanagedResources()
        {
            this.GridItems.CollectionChanged -= InstancesCollectionChanged;
            this.ParentViewModel.PropertyChanged -= OnFolderPropertyChanged;
            this.ParentViewModel.InstanceCreated -= OnInstanceCreated;
            base.CleanUpmanagedResources();
        }

        #region IDragHandler Members

        /// <summary>
        /// Stores the selection under the IEnumerable&lt;object&gt; type key, which CanDrag and
        /// CanDrop read back.
        /// </summary>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            IEnumerable<object> selected = (System.Collections.ObjectModel.ObservableCollection<object>)GridDataViewModel.SelectedInstances;
            return new DataObject(typeof(IEnumerable<object>), selected);
        }

        /// <summary>
        /// Always reports a valid Move. Information lists the identifiers of the InstanceViewModel
        /// items one per line, and other items are skipped. For example, "A" and "B" become "A", a
        /// newline, then "B", because TrimEnd removes the final newline added by AppendLine.
        /// </summary>
        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            var source = dragDropInformation.Data.GetData(typeof(IEnumerable<object>)) as IEnumerable<object>;
            DragStatus dragStatus = new DragStatus() { DragDropValid = true, Effects = DragDropEffects.Move, ShowInformation = true };
            if (source != null)
            {
                StringBuilder name = new StringBuilder();
                foreach (var item in source.OfType<InstanceViewModel>())
                {
                    name.AppendLine(item.Identifier);
                }
                dragStatus.Information = name.ToString();
                dragStatus.Information = dragStatus.Information.TrimEnd();
            }

            return dragStatus;
        }

        #endregion

        #region IDropHandler Members

        /// <summary>
        /// Accepts drags from every source.
        /// </summary>
        public bool CanHandle(IDragSource dragSource)
        {
            return true;
        }

        public void OnDrop(DragDropInformation dragDropInformation)
        {
            IExplorerTreeItemViewModel targetFolder;
            // A folder or the root under the pointer becomes the target, and any other drop
            // handler falls back to this grid's own folder.
            if (dragDropInformation.DropHandler is FolderViewModel || dragDropInformation.DropHandler is RootViewModel)
            {
                targetFolder =  dragDropInformation.DropHandler is FolderViewModel
                    ? (IExplorerTreeItemViewModel)(dragDropInformation.DropHandler as FolderViewModel) 
                    : dragDropInformation.DropHandler as RootViewModel;
            }
            else
            {
                targetFolder = ParentViewModel;
            }
            // The same target serves both as destination and as the busy indicator while the drop
            // is applied.
            DragDropUtility.SetValueOnDrop(targetFolder, dragDropInformation.DropHandler, dragDropInformation.Data,
                                           (IBusyIndicator)targetFolder, true);
        }

        /// <summary>
        /// Builds the same status as CanDrag, so every drop is reported as a valid Move.
        /// </summary>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            var source = dragDropInformation.Data.GetData(typeof(IEnumerable<object>)) as IEnumerable<object>;
            DragStatus dragStatus = new DragStatus() { DragDropValid = true, Effects = DragDropEffects.Move, ShowInformation = true };
            if (source != null)
            {
                StringBuilder name = new StringBuilder();
                foreach (var item in source.OfType<InstanceViewModel>())
                {
                    name.AppendLine(item.Identifier);
                }
                dragStatus.Information = name.ToString();
                dragStatus.Information = dragStatus.Information.TrimEnd();
            }

            return dragStatus;
        }

        #endregion

        public override void LoadDataContext()
        {
            base.LoadDataContext();
            ICollection<InstanceViewModel> gridChildren = (ICollection<InstanceViewModel>)this.GridItems;
            InstanceViewModel viewModel = gridChildren.OrderBy(x => x.Identifier).FirstOrDefault();

            // Unlike the two event handlers, this clears the flag whenever NewInstance is set,
            // even when no matching row was found, so the request is not retried afterwards.
            if (this.ParentViewModel != null && this.ParentViewModel.NavigateInCanvas)
            {
                if (this.ParentViewModel.NewInstance != null)
                {
                    viewModel = gridChildren.FirstOrDefault(x => x.Model == this.ParentViewModel.NewInstance);
                    if (viewModel != null)
                    {
                        this.BringToView = viewModel;
                        viewModel.RenameItem();
                    }
                    this.ParentViewModel.NavigateInCanvas = false;
                    return;
                }
            }
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// From the toolbar, exactly one selected instance gives help for its template and version,
        /// and any other count returns the warning message. Otherwise the help item is used when it
        /// is an InstanceViewModel. Every remaining case falls back to the fixed
        /// "AE.GridmodeExpanded" context.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (invokeContext == ContextualHelpInvokeContext.Toolbar)
            {
                var selectedInstances = this.GridDataViewModel.SelectedInstances;
                if (selectedInstances.Count == 1)
                {
                    var instance = (InstanceViewModel)selectedInstances[0];
                    return new HelpContext(instance.TemplateIdentifier, true, instance.TemplateVersion);
                }
                else
                {
                    return new HelpContext("Contextual help cannot be shown when multiple elements are selected", Data.TrailSeverity.Warning);
                }
            }
            else
            {
                var instance = item.HelpItem as InstanceViewModel;
                if (instance != null)
                {
                    return new HelpContext(instance.TemplateIdentifier, true, instance.TemplateVersion);
                }
            }

            return new HelpContext("AE.GridmodeExpanded", false, "");
        }

        /// <summary>
        /// Claims every help request, whatever the item or invoke context.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        #endregion
    }
}
