/*
 * View model for editing a page and pasting genies from include catalogs onto it. LoadDataContext
 * finds the project, starts loading the instance browser and seeds the known includes. A drag from
 * the browser is checked in GetDragOverInformation, which stores a GeniesViewModel and a
 * DragStatus in the drag data. OnDrop then opens a genie picker, and PasteGenie sends the paste
 * command. The loadingInstances flag, loadingIncludes and usedIncludes together drive
 * StatusInformation through FormatTitle.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client.PageEdit
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.SelectionContext;
    using JaldeMex.ProcessExpert.CommonDragDropServices;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
    using JaldeMex.ProcessExpert.Project.Queries;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor;
    using JaldeMex.ProcessExpert.Vjc.Client.Resources;
    using JaldeMex.ProcessExpert.Vjc.Project;
    using JaldeMex.ProcessExpert.Vjc.Project.Commands;
    using JaldeMex.ProcessExpert.Vjc.Project.Queries;
    using System.Windows;
    using System.Windows.Input;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using ManagedWinapi.Windows;
    using System.Collections.Specialized;
    using JaldeMex.ProcessExpert.Data;
    using System.Windows.Controls;
    using Application = JaldeMex.ProcessExpert.Application.ApplicationInstance;

    /// <summary>
    /// ViewModel to allow for the editing of Page instances together with their Genies and other includes
    /// </summary>
    public class PageEditViewModel : WrapContainerViewModel, IDropHandler, IDropTarget, IFeedbackProvider, IContextualHelpProvider
    {
        /// <summary>
        /// Catalogs whose paste command is still running. They appear in the status text and move
        /// to usedIncludes when the command proceeds.
        /// </summary>
        private readonly List<string> loadingIncludes = new List<string>();

        /// <summary>
        /// Include identifiers already known to the project, or pasted in this session. PasteGenie
        /// compares against this list ignoring case, so a known catalog never shows a loading
        /// status again.
        /// </summary>
        private readonly List<string> usedIncludes = new List<string>();

        /// <summary>
        /// Shared rejection status returned by CanDrop and GetDragOverInformation. Because it is
        /// static, its DataObject is one instance shared by every view model.
        /// </summary>
        private static readonly DragStatus DragStatusNone = new DragStatus
        {
            DragDropValid = false,
            Effects = DragDropEffects.None,
            Information = string.Empty,
            Data = new DataObject(),
        };

        /// <summary>
        /// Top-level windows whose class name matches this exactly are treated as graphics editor
        /// toolboxes by HideToolBars.
        /// </summary>
        private const string graphicsEditorToolbox = "ctRollup";

        /// <summary>
        /// True from LoadDataContext until InstancesLoaded fires. While it is true, FormatTitle
        /// puts the instances text into the status.
        /// </summary>
        private bool loadingInstances;

        [RaisePropertyChanged]
        public PageInstanceBrowser PageInstanceBrowser { get; private set; }

        [RaisePropertyChanged]
        public string StatusInformation { get; private set; }

        public object SelectedItem { get; set; }

        #region Overrides

        /// <summary>
        /// creates an initial view model for the Graphic design module
        /// </summary>
        public override void LoadDataContext()
        {
            Owner.IconResourceKey = "Vjc_Pages";

            // When the owner is a PageContainerViewModel, the project comes from its parent pane.
            // Any other owner is cast to VjcContainersViewModel and the project is its parent tree
            // item's Model, so another owner type makes the cast throw.
            var currentProject = OwnerViewModel is PageContainerViewModel
                ? (((PageContainerViewModel)OwnerViewModel).ParentItemViewModel as
                    SupervisionContainersPaneViewModel).Project as VjcProject
                : (VjcProject)((ProjectTreeItemViewModel)((VjcContainersViewModel)OwnerViewModel).Parent)
                    .Model;

            // Set before the first FormatTitle call below, so the status reports instances as
            // loading until the handler clears the flag.
            this.loadingInstances = true;
            this.IsDropPossible = false;
            this.PageInstanceBrowser = new PageInstanceBrowser(this.Owner);
            this.PageInstanceBrowser.LoadData<JaldeMex.ProcessExpert.Application.ApplicationRoot>(new GetApplicationRoot { }, "PageInstanceBrowser");
            // The handler is declared before it is assigned so the lambda can unsubscribe itself,
            // which makes it run only for the first InstancesLoaded.
            EventHandler handler = null;
            handler = (sender, args) =>
            {
                this.PageInstanceBrowser.InstancesLoaded -= handler;
                // From here on, added or removed tree items and property changes on existing
                // children reload and re-sort their parent folders.
                this.PageInstanceBrowser.TreeRoot.ChildrenUpdated += this.ChildrenUpdated;
                foreach (var child in this.PageInstanceBrowser.TreeRoot.AllChildren)
                {
                    var itemChild = child as INotifyPropertyChanged;
                    itemChild.PropertyChanged += this.ChildrenPropertyUpdated;
                }

                this.loadingInstances = false;
                this.StatusInformation = this.FormatTitle();
            };
            this.PageInstanceBrowser.InstancesLoaded += handler;
            this.LoadDataContextFinished();

            this.StatusInformation = this.FormatTitle();

            // Global includes add their content's identifier, while local includes add their own
            // identifier.
            this.usedIncludes.AddRange(
                currentProject.GlobalIncludes.Select(gi => gi.Content.Identifier)
                    .Concat(currentProject.LocalIncludes.Select(li => li.Identifier)));

            // DragStarted sets IsDropPossible and the service's DragFinished clears it, bracketing
            // a drag that starts in the browser.
            this.PageInstanceBrowser.DragStarted += this.PageInstanceBrowser_DragStarted;
            DragDropService.DragFinished += this.DragDropService_DragFinished;
        }

        public override void WindowStateChanged(bool isWindowMaximized)
        {
            // Toolboxes are shown while maximised and hidden otherwise (also on Terminate), so the
            // flag is passed through unchanged as the visibility value.
            this.HideToolBars(isWindowMaximized);
        }

        /// <summary>
        /// Sets VisibilityFlag on every top-level window of the toolbox class; nothing happens when
        /// no top-level windows exist.
        /// </summary>
        private void HideToolBars(bool visibilityFlag)
        {
            if (SystemWindow.AllToplevelWindows.Length != 0)
            {
                var toolboxWindows = SystemWindow.AllToplevelWindows.Where(w => w.ClassName == graphicsEditorToolbox);
                int toolbarIndex = 0;
                foreach (var toolbarWindow in toolboxWindows)
                {
                    toolbarWindow.VisibilityFlag = visibilityFlag;
                    ++toolbarIndex;
                }
            }
        }
        /// <summary>
        /// Collects the distinct parents of added and removed items, then reloads each one once.
        /// For example, three new items in one folder cause a single ForceLoadChildren on that
        /// folder.
        /// </summary>
        private void ChildrenUpdated(object sender, NotifyCollectionChangedEventArgs e)
        {
            var itemChildrenToUpdate = new List<ILazyParentViewModel>();
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    this.AddToParentCollection(itemChildrenToUpdate, newItem);
                }
            }

            if (e.OldItems != null)
            {
                // Take care of child entries that have failed to initialize.
                // This will remove the unwanted expander from the dropDown.
                foreach (var oldItem in e.OldItems)
                {
                    this.AddToParentCollection(itemChildrenToUpdate, oldItem);
                }
            }

            foreach (var childFolder in itemChildrenToUpdate)
            {
                childFolder.ForceLoadChildren();
            }

        }

        /// <summary>
        /// Also subscribes removed items to property changes. Casting to LazyItemViewModel throws
        /// for any other item type, and a parent is added only when it is non-null and not yet
        /// collected.
        /// </summary>
        private void AddToParentCollection(List<ILazyParentViewModel> parentCollection, object newItem)
        {
            var newItemChild = newItem as INotifyPropertyChanged;
            newItemChild.PropertyChanged += this.ChildrenPropertyUpdated;

            var lazyParentViewModel = ((LazyItemViewModel)newItem).Parent;
            if (!ReferenceEquals(lazyParentViewModel, null)
                && !ReferenceEquals(lazyParentViewModel, null)
                && !parentCollection.Contains(lazyParentViewModel))
            {
                parentCollection.Add(lazyParentViewModel);
            }
        }

        /// <summary>
        /// Any property change on a child switches its parent to plant-structure sorting and
        /// reloads it. Senders that are not LazyItemViewModel are ignored.
        /// </summary>
        private void ChildrenPropertyUpdated(object sender, PropertyChangedEventArgs e)
        {
            var child = sender as LazyItemViewModel;
            if (child != null)
            {
                var parent = child.Parent;
                if (!ReferenceEquals(parent, null) && !ReferenceEquals(parent, null))
                {
                    parent.UsePlantStructureSorting = true;
                    parent.ForceLoadChildren();
                }
            }
        }


        /// <summary>
        /// Adds the host's extensions for the Templatization or Instantiation stage that target
        /// GraphicDesign frames to the base extensions.
        /// </summary>
        public override IEnumerable<IClientExtension> Extensions()
        {
            List<IClientExtension> extensions = new List<IClientExtension>();
            extensions.AddRange(base.Extensions());

            var addExtensions = ClientContext.Instance.Host.AppExtension.GetExtensions(e => (e.Stage == "Templatization" || e.Stage == "Instantiation") && e.FrameContentType == typeof(GraphicDesign));
            extensions.AddRange(addExtensions);
            return extensions;
        }

        /// <summary>
        /// sequence to start a paste operation for a Genie. The Genie itself may be hanging on
        /// the mouse cursor already, or it needs to be chosen first from the context menu
        /// </summary>
        /// <param name="genieFacet">the finished Genie</param>
        /// <param name="point">location of the mouse release point for the paste operation</param>
        internal void PasteGenie(GenieFacetViewModel genieFacet, Point point)
        {
            // The paste location is the captured drop point, not the current cursor position.
            Point itemdims = point;
            // Target is the page model being edited, and Location is the drop point that
            // SelectGenie captured.
            var commandInfo = new Vjc.Project.Commands.PasteGenie()
            {
                Target = this.Parameters.Model,
                Genie = genieFacet.Facet,
                Location = itemdims,
            };

            // The command is sent before the include check, so the paste always happens. The check
            // below only affects the status text.
            var command = this.Owner.DomainObjectService.ExecuteCommand(commandInfo);

            var child = genieFacet.Catalog;
            // Pasting from the same catalog twice returns here the second time, because it is
            // already loading or used, and the status stays unchanged.
            if (this.usedIncludes.Contains(child, StringComparer.OrdinalIgnoreCase) || this.loadingIncludes.Contains(child, StringComparer.OrdinalIgnoreCase))
            {
                return;
            }

            this.loadingIncludes.Add(child);
            this.StatusInformation = this.FormatTitle();
            // When the paste command completes, the catalog moves from loading to used and the
            // status is recomputed.
            command.ProceedWith(() =>
            {
                this.loadingIncludes.Remove(child);
                this.usedIncludes.Add(child);
                this.StatusInformation = this.FormatTitle();
            });
        }

        internal void CheckForSelection()
        {
            // Asks for the current selection on the edited page model and hands the result to
            // UpdateSelectionInfo.
            var activity = new InterrogateSelection();
            activity.Target = this.Parameters.Model;
            var query = activity;
            this.Owner.DomainObjectService.ExecuteQuery(query).ProceedWith(this.UpdateSelectionInfo);
        }

        private void UpdateSelectionInfo(FoundationEssentials.DataContracts.Result obj)
        {
        }

        private void SelectGenie(GeniesViewModel geniesViewModel, Point point)
        {
            // The handler captures the drop point, so whichever genie the user picks is pasted
            // where the catalog was dropped.
            var selectionHandler = new EventHandler<GenieSelectedEventArgs>(
                (sender, args) =>
                {
                    this.PasteGenie(args.FacetViewModel, point);
                });

            geniesViewModel.GenieSelected += selectionHandler;


            var popup = new GenieSelection { DataContext = geniesViewModel, IsOpen = true };
            // Removing the handler when the popup closes keeps a later drop on the same catalog
            // from pasting through an old popup.
            popup.Closed += (sender, args) =>
            {
                geniesViewModel.GenieSelected -= selectionHandler;
            };
        }

        private string FormatTitle()
        {
            // Null means nothing is loading. For example, with instances loading and one catalog
            // loading, LoadingInclude is formatted with the instances text followed by ", " and
            // that catalog's name.
            if (!this.loadingInstances && !this.loadingIncludes.Any())
            {
                return null;
            }

            var combineList = new List<string>();
            if (this.loadingInstances)
            {
                combineList.Add(ProjectTextResources.Instances);
            }

            combineList.AddRange(this.loadingIncludes);
            return string.Format(CultureInfo.CurrentCulture, VjcTextResources.LoadingInclude, string.Join(", ", combineList));
        }

        #endregion Overrides

        #region IDropHandler Members

        /// <summary>
        /// method that is used when drag & drop of includes is possible for edit windows
        /// </summary>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // reset at the start of a potential dragDrop operation
            this.IsDropPossible = true;
            // Returns the status that GetDragOverInformation cached in the drag data, or the
            // shared rejection status when none is stored.
            return (DragStatus)dragDropInformation.Data.GetData(typeof(DragStatus)) ?? DragStatusNone;
        }
        /// <summary>
        /// method that is used when drag & drop is executed for Include catalog file instances. The
        /// genie or include is then created and inserted at the held Mouse location
        /// </summary>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // Both the genies view model stored during drag-over and the feedback with the drop
            // point are required; without either, no picker opens.
            var catalog = (GeniesViewModel)dragDropInformation.Data.GetData(typeof(GeniesViewModel));
            var feedbackProvider = (FeedbackEventArgs)dragDropInformation.Data.GetData(typeof(FeedbackEventArgs));
            if (catalog != null && feedbackProvider != null)
            {
                if (Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    this.SelectGenie(catalog, feedbackProvider.RelativePointToOriginalSource);
                }
                else
                {
                    this.SelectGenie(catalog, feedbackProvider.RelativePointToOriginalSource);
                }
            }

            // Cleared after every drop, including one that opened no picker.
            this.IsDropPossible = false;
        }

        #endregion IDropHandler Members

        /// <summary>
        /// event handler for the end of a drag & drop operation. Resets the
        /// IsDropPossible property
        /// </summary>
        private void DragDropService_DragFinished(object sender, EventArgs e)
        {
            this.IsDropPossible = false;
        }

        #region IDropTarget Members

        /// <summary>
        /// method that is used to assess available Drag and drop operations
        /// Only Facet based genies or replaceable pages can be accepted at Page level.
        /// </summary>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // accept PageInstances
            var dragStatus = (DragStatus)dragDropInformation.Data.GetData(typeof(DragStatus));
            // The status from an earlier drag-over is cached in the data, so the GeniesViewModel
            // is built only once per drag.
            if (dragStatus != null)
            {
                return dragStatus;
            }

            // Only a dragged Application is accepted. Its GeniesViewModel is stored for OnDrop,
            // and the drop is valid with a Move effect only when it has at least one detail entry.
            var selectedItem = (ILazyItemViewModel)dragDropInformation.Data.GetData(typeof(ILazyItemViewModel));
            if (selectedItem != null && selectedItem.Model is Application)
            {
                var instance = (Application)selectedItem.Model;
                var geniesViewModel = new GeniesViewModel(instance, this.Owner);
                dragDropInformation.Data.SetData(geniesViewModel);
                bool dropDataFound = geniesViewModel.DetailCollection.Count > 0;
                string dropDataInformation = dropDataFound ?
                        string.Format(
                            CultureInfo.CurrentCulture,
                            VjcTextResources.DropToCreate,
                            instance.Identifier,
                            Owner.ViewTitle)
                        : string.Format(CultureInfo.CurrentCulture, VjcTextResources.NoGenies, instance.Identifier);
                dragStatus = new DragStatus
                {
                    DragDropValid = dropDataFound,
                    ShowInformation = true,
                    Information = dropDataInformation,
                    Effects = dropDataFound ? DragDropEffects.Move : DragDropEffects.None,
                    Data = new DataObject(),
                };
            }
            else
            {
                // Anything else gets the rejection status, which is also cached below so later
                // drag-overs return it directly.
                dragStatus = DragStatusNone;
            }

            dragDropInformation.Data.SetData(dragStatus);
            return dragStatus;
        }

        #endregion

        /// <summary>
        /// Disposes the instance browser if LoadDataContext created it, then lets the base class
        /// clean up.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            if (this.PageInstanceBrowser != null)
            {
                this.PageInstanceBrowser.Dispose();
            }

            base.CleanUpmanagedResources();
        }

        private void PageInstanceBrowser_DragStarted(object sender, EventArgs e)
        {
            this.IsDropPossible = true;
        }
        public override bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
        /// <summary>
        /// An image gets a fixed essential help context. A tree item gets its Instance model's
        /// template identifier. Anything else gets the same editor key that GetContextualhelpinfo
        /// returns.
        /// </summary>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (item.OriginalSource is Image)
            {
                HelpContext imageHelp = new HelpContext("Relevant help topic not available", TrailSeverity.Essential);
                return imageHelp;
            }
            else
            {
                var selectedItem = item.HelpItem as LazyItemViewModel;
                if (selectedItem != null)
                {
                    var contextHelp = ((Instance)selectedItem.Model).Template.Identifier;
                    return new HelpContext(contextHelp);
                }
                else
                {
                    return new HelpContext("PE.EditPageVMEditor");
                }
            }
        }

        public override string GetContextualhelpinfo()
        {
            return "PE.EditPageVMEditor";
        }

        /// <summary>
        /// A non-null command is cast to UserCommand and tagged as a close action before it runs,
        /// so any other command type throws here.
        /// </summary>
        protected override FoundationEssentials.DataContracts.Result Execute(FoundationEssentials.Commands.CommandInfo command)
        {
            if (command != null)
            {
                ((FoundationEssentials.Commands.UserCommand)command).AdditionalInfo = TextResources.ActionClose;
            }

            return this.CommandExecution(command);
        }

        protected override void ResetClosingStatus()
        {
        }

        /// <summary>
        /// Tags the save command, if there is one, as a close action before the base class closes
        /// the editor.
        /// </summary>
        public override void CloseExtracted()
        {
            if (this.Parameters.SaveCommand != null)
            {
                this.Parameters.SaveCommand.AdditionalInfo = TextResources.ActionClose;
            }

            base.CloseExtracted();
        }
        /// <summary>
        /// A result counts as cancelled only when its failure reason is exactly
        /// "OperationCancelled".
        /// </summary>
        protected override bool SetIsCancelledStatus(FoundationEssentials.DataContracts.Result res)
        {
            return res.ReasonForFailure == "OperationCancelled";
        }
    }
}
