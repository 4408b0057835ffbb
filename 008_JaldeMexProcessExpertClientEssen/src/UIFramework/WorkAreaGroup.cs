/*
 * Keeps an ordered group of work areas for one workspace and closes the group once its last area
 * is gone. The live list is private and exposed only through a read-only wrapper. CreateWorkArea
 * inserts or appends a new area, subscribes to its Closed event and registers it with the
 * workspace. When an area closes, it is removed and the group closes if none remain; otherwise the
 * first selected frame left is made active. Close closes every area, then CommitClosure turns off
 * global drag-drop listening and detaches both drop handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.Extensions;


namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    internal class WorkAreaGroup : ToggleStateItem, IWorkAreaGroup, IDefaultSizeProvider
    {
       
        private readonly ObservableCollection<IWorkArea> workAreas;
        /// <summary>
        /// Wraps the same list, so callers see every insert and removal but cannot change the
        /// collection themselves.
        /// </summary>
        private readonly ReadOnlyObservableCollection<IWorkArea> readOnlyWorkAreas;
        private bool enableDragDropGlobalListeners;
       

        internal WorkAreaGroup(Workspace owner, double defaultHeightIndicator)
        {
            Workspace = owner;
            Height = defaultHeightIndicator;
           
            workAreas = new ObservableCollection<IWorkArea>();
            readOnlyWorkAreas = new ReadOnlyObservableCollection<IWorkArea>(workAreas);

            // The left handler is given position 0; the right one uses the DropHandler
            // constructor's default. Both are removed from the global listener set in
            // CommitClosure.
            LeftDropHandler = new DropHandler(this.Workspace, this, 0);
            RightDropHandler = new DropHandler(this.Workspace, this);

            // Starts with the owning workspace's setting, and later changes go through the
            // property so bindings are notified.
            EnableDragDropGlobalListeners = owner.EnableDragDropGlobalListeners;
        }
        
        public IWorkspace Owner => Workspace;
        internal Workspace Workspace { get; private set; }

        public DropHandler LeftDropHandler { get; set; }
        public DropHandler RightDropHandler { get; set; }

        public bool EnableDragDropGlobalListeners
        {
            get
            {
               return this.enableDragDropGlobalListeners;
            }
            set
            {
                if (this.enableDragDropGlobalListeners != value)
                {
                    this.enableDragDropGlobalListeners = value;
                    RaiseViewModelPropertyChanged(() => EnableDragDropGlobalListeners);
                }
            }
        }

       
        

        /// <summary>
        /// Recomputed on each read from the workspace's current group list, so it follows
        /// reordering without being stored.
        /// </summary>
        public int Index => Workspace.WorkAreaGroups.IndexOf(this);

        public string Name { get; internal set; }

        public ReadOnlyObservableCollection<IWorkArea> WorkAreas => this.readOnlyWorkAreas;
        
        internal IEnumerable<WorkArea> InternalWorkAreas
        {
            // Keeps only concrete WorkArea instances, because closing and frame lookup need
            // members that IWorkArea does not expose.
            get { return this.readOnlyWorkAreas.OfType<WorkArea>(); }
        }


        internal WorkArea CreateWorkArea(int insertAt)
        {
            WorkArea newWorkArea = new WorkArea(this);
            // An index outside the list appends. For example, with 3 areas insertAt 1 inserts
            // second, while int.MaxValue (the parameterless overload) or -1 appends as the fourth.
            if ((insertAt >= 0) && (insertAt < workAreas.Count))
            {
                workAreas.Insert(insertAt, newWorkArea);
            }
            else
            {
                workAreas.Add(newWorkArea);
            }

            newWorkArea.Closed += this.WorkAreaOnClosed;
            this.Workspace.RegisterForEvents(newWorkArea);

            // Runs after the list has changed, so the workspace's flags take the new area into
            // account.
            this.Workspace.UpdateWorkAreaStateControlFlags();
            return newWorkArea;
        }

        private void WorkAreaOnClosed(object sender, EventArgs eventArgs)
        {
            // Remove WorkArea
            RemoveWorkArea((WorkArea)sender);
            if (WorkAreas.Count > 0)
            {
                // Searches the remaining areas in list order and takes the first selected frame.
                // If nothing is selected, no frame is activated.
                IViewFrame freeFrame = InternalWorkAreas.SelectMany(f => f.Frames).FirstOrDefault(w => w.IsSelected);
                if (freeFrame != null)
                {
                    freeFrame.IsActive = true;
                }
            }
        }

        public WorkArea CreateWorkArea()
        {
            return CreateWorkArea(int.MaxValue);
        }

        private void RemoveWorkArea(WorkArea item)
        {
            workAreas.Remove(item);
            // Removing the last area closes the whole group. Unregistering the area happens after
            // that in both cases.
            if (workAreas.Count == 0)
            {
                Close();
            }

           
            this.Workspace.UnregisterForEvents(item);
            
        }

        internal override ClosureResult Close(bool isforcedClosed)
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "ONCLOSE {0}#{1}", this.Workspace.ContentSharingGroup, GetHashCode());

            var result = new ClosureResult(this);
            if (IsClosing)
                return result;

            result.BeginClosure();

            // Takes a snapshot because each area's Closed event runs RemoveWorkArea, which changes
            // the live list during the loop. ToList forces every Close call to happen here.
            var areas = new List<WorkArea>(InternalWorkAreas);
            result.AttachInner(areas.Select(a => a.Close(isforcedClosed)).ToList());
            // Listener teardown and base closing run only if every inner area closure succeeds.
            result.ExecuteOnSuccess(CommitClosure);

            return result;
        }

        internal override ClosureResult Close()
        {
            return Close(false);
        }

        private void CommitClosure()
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "COMMIT {0}#{1}", this.Workspace.ContentSharingGroup, GetHashCode());
           
            // Goes through the property setter so bindings are told that listening is off before
            // the handlers are removed.
            this.EnableDragDropGlobalListeners = false;
         
            DragDropService.RemoveGlobalListener(LeftDropHandler);
            DragDropService.RemoveGlobalListener(RightDropHandler);

            base.Close();
        }

        #region IDefaultSizeProvider implementation

        /// <summary>
        /// Fixed at construction from defaultHeightIndicator. Width is always 0, so the group gives
        /// no default width.
        /// </summary>
        public double Height { get; private set; }

        public double Width => 0;
        #endregion
    }
}
