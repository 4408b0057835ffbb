using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    internal class WorkArea : ToggleStateItem, IDragHandler, IDragSource, IDropHandler, IDropTarget, IFeedbackProvider, IWorkArea, IContextualHelpProvider
    {
        private readonly ObservableCollection<IViewFrame> frames;
        private readonly ReadOnlyObservableCollection<IViewFrame> readOnlyFrames;
        private readonly List<string> tags = new List<string>();
        private bool isFullScreen;
        private int frameInsertIndex = -1;

        internal WorkArea(WorkAreaGroup group)
        {
            ShowTabControl = true;
            Group = group;
            Workspace = group.Workspace;
            Owner = group.Owner;
            frames = new ObservableCollection<IViewFrame>();
            readOnlyFrames = new ReadOnlyObservableCollection<IViewFrame>(frames);
            CanChangeState = false;
            CanCloseItem = false;
            IsMaximized = false;
            RegisterForDragDrop = true;
        }

        private bool showTabControl;


        public bool ShowTabControl
        {
            get
            {
                return showTabControl;
            }
            set
            {
                showTabControl = value;
                RaiseViewModelPropertyChanged("ShowTabControl");
            }
        }

        public event EventHandler<FrameActivatedEventArgs> FrameActivated;
        public event EventHandler<FrameAddedEventArgs> FrameAdded;

        public bool RegisterForDragDrop
        {
            get;
            set;
        }

        public bool IsFullScreen
        {
            get
            {
                return isFullScreen;
            }
            internal set
            {
                isFullScreen = value;
                RaiseViewModelPropertyChanged("IsFullScreen");
            }
        }

        public bool AllowNewFrameCreation
        {
            get
            {
                return Workspace.AllowNewFrameCreation;
            }
        }

        public IWorkspace Owner
        {
            get;
            private set;
        }

        internal Workspace Workspace
        {
            get;
            set;
        }

        public WorkAreaGroup Group
        {
            get;
            set;
        }

        public int Index
        {
            get
            {
                return Group.WorkAreas.IndexOf(this);
            }
        }

        public int GroupIndex
        {
            get
            {
                return Group.Index;
            }
        }

        public ReadOnlyObservableCollection<IViewFrame> Frames
        {
            get
            {
                return readOnlyFrames;
            }
        }

        public int CloseableFramesCount
        {
            get
            {
                return frames.Count(f => f.IsClosable);
            }
        }

        public List<string> Tags
        {
            get
            {
                return tags;
            }
        }

        internal IEnumerable<WorkFrame> WorkFrames
        {
            get
            {
                return Frames.OfType<WorkFrame>();
            }
        }
        public void AddTag(string tag)
        {
            if (!tags.Any(t => string.Equals(t, tag, StringComparison.OrdinalIgnoreCase)))
            {
                tags.Add(tag);
            }
        }
        public bool HasTag(string tag)
        {
            return tags.Any(t => string.Equals(t, tag, StringComparison.OrdinalIgnoreCase));
        }

        public void AddTags(IEnumerable<string> tagList)
        {
            if (null == tagList)
            {
                return;
            }
            foreach (string tag in tagList)
            {
                AddTag(tag);
            }
        }

        public IViewFrame OpenFrame(FrameCreationParameters parameters, bool newArea, bool newGroup, int insertAt)
        {
            return OpenFrame(parameters, newArea, newGroup, insertAt, 0);
        }

        public IViewFrame OpenFrame(FrameCreationParameters parameters, bool newArea, bool newGroup, int insertAt, double defaultHeightIndicator)
        {
            // Frames are unique by signature. An already open frame is reused and activated
            // wherever it lives, so newArea, newGroup and insertAt only matter when no frame has
            // that signature yet.
            IViewFrame frame = FramesManager.GetFrame(parameters.Signature);
            if (null == frame)
            {
                WorkArea area = this;
                if (newArea || newGroup)
                {
                    // A new group goes at the end (int.MaxValue); otherwise the new area is
                    // created in the first group. The frame is then opened in that area, not in
                    // this one.
                    area = Workspace.CreateWorkArea(int.MaxValue, newGroup ? int.MaxValue : 0, defaultHeightIndicator);
                }
                frame = area.OpenNewFrame(parameters, insertAt);
            }
            else if (Workspace.HasHiddenWorkArea && !ReferenceEquals(frame.Owner, this))
            {
                // restoration of the hidden workarea done on close of a detached window
                Workspace.RestoreWorkAreas();
            }

            // A hidden frame that is not loaded yet is never activated, since OpenNewFrame did not
            // insert it into any area.
            if (!parameters.Hidden || frame.IsLoaded)
            {
                // due to some reasons the frame was not selected. Force "IsActive" property change event
                // in order to activate frame in UI
                frame.IsActive = false;
                frame.Activate();
            }
            return frame;
        }

        /// <summary>
        /// Get index where the new frame should be inserted.
        /// Frames are ordered by
        /// 
        /// 1.1. system
        /// 1.2  domain
        /// 2.   internal domain
        /// 3.   title
        /// </summary>
        /// <param name="system">System which should be opened</param>
        /// <param name="domain">Domain which should be opened</param>
        /// <param name="internalDomains">Internal domains of the domain which should be opened</param>
        /// <returns>Index where the new frame should be inserted</returns>
        public int GetIndex(string system, string domain, IList<string> internalDomains)
        {
            // Collects only the first contiguous run of frames of the given system; the scan stops
            // at the first other frame after that run. This relies on frames of one system being
            // kept next to each other.
            List<IViewFrame> systemDomainFrames = new List<IViewFrame>();
            bool isSystemFound = false;
            foreach (IViewFrame frame in Frames)
            {
                if (frame.System.Equals(system))
                {
                    isSystemFound = true;
                    systemDomainFrames.Add(frame);
                }
                else if (isSystemFound)
                {
                    break;
                }
            }

            if (systemDomainFrames.Any())
            {
                // Internal domains are tried in list order, and the first one with a matching
                // frame wins. Within the run, the last of a contiguous group of matches is used,
                // so the new frame goes right after that group.
                foreach (var internalDomain in internalDomains)
                {
                    IViewFrame internalDomainFrame = null;
                    bool isInternalDomainFound = false;
                    foreach (IViewFrame frame in systemDomainFrames)
                    {
                        if (frame.InternalName.Equals(internalDomain))
                        {
                            isInternalDomainFound = true;
                            internalDomainFrame = frame;
                        }
                        else if (isInternalDomainFound)
                        {
                            break;
                        }
                    }
                    if (internalDomainFrame != null)
                    {
                        // Example: system frames at 2..5, with frames 3 and 4 matching the
                        // internal domain, gives 5.
                        return internalDomainFrame.Index + 1;
                    }
                }
                // The system is open but none of the internal domains is, so the new frame goes in
                // front of the system's first frame.
                return systemDomainFrames.First().Index;
            }
            // When the system is unknown, the new frame goes to 0 in an empty area, otherwise
            // after the last frame.
            if (!frames.Any())
            {
                return 0;
            }
            return Frames.Last().Index + 1;
        }

        /// <summary>
        /// Opens the given frame in this workarea
        /// </summary>
        /// <param name="parameters">Parameters needed to create the frame instance</param>
        /// <returns>Opened new frame</returns>
        public IViewFrame OpenFrame(FrameCreationParameters parameters)
        {
            if (parameters.SiblingFrames != null && parameters.SiblingFrames.Count > 0)
            {
                //get index from sibling frames first
                var index = this.GetIndex(parameters.System, parameters.Domain, parameters.SiblingFrames);
                if (index >= 0)
                {
                    // Remembered so that later AttachFrame calls with an out-of-range index reuse
                    // this position. It stays set until the next drop resets it to -1.
                    frameInsertIndex = index;
                    return OpenFrame(parameters, false, false, index);
                }
            }

            var insertAt = int.MaxValue;

            // check that the workarea already contains a selected frame
            if (frames.Count > 0)
            {
                // ensure that Template explorer is opened at the end of the frames
                if (parameters.InternalName == "TemplateExplorer" || parameters.InternalName == "Repository")
                {
                    var lastWorkFrame = WorkFrames.LastOrDefault();
                    if (null != lastWorkFrame)
                    {
                        insertAt = lastWorkFrame.Index + 1;
                    }
                }
                else
                {
                    // By default the new frame opens right after the selected frame. Without a
                    // selection insertAt stays int.MaxValue, which later means "append".
                    var activeFrame = WorkFrames.FirstOrDefault(a => a.IsSelected);
                    if (null != activeFrame)
                    {
                        insertAt = activeFrame.Index + 1;
                    }
                }
            }
            return OpenFrame(parameters, false, false, insertAt);
        }

        /// <summary>
        /// Opens the given frame in this workarea
        /// </summary>
        /// <param name="parameters">Parameters needed to create the frame instance</param>
        /// <param name="newArea">True: Frame will be opened in a new Area, False: Open in the current Area</param>
        /// <returns>Opened new frame</returns>
        public IViewFrame OpenFrame(FrameCreationParameters parameters, bool newArea)
        {
            return OpenFrame(parameters, newArea, false);
        }

        /// <summary>
        /// Opens the given frame in this workarea or new area
        /// </summary>
        /// <param name="parameters">Parameters needed to create the frame instance</param>
        /// <param name="newArea">True: Frame will be opened in a new Area, False: Open in the current Area</param>
        /// <param name="newGroup">True: Frame will be opened in a new Group, False: Open in the current group</param>
        /// <returns>Opened new frame</returns>
        public IViewFrame OpenFrame(FrameCreationParameters parameters, bool newArea, bool newGroup)
        {
            return OpenFrame(parameters, newArea, newGroup, int.MaxValue);

        }

        /// <summary>
        /// Opens the given frame in this workarea or new area
        /// </summary>
        /// <param name="parameters">Parameters needed to create the frame instance</param>
        /// <param name="workAreaTag">Name ,which can be extendable by user. with which the new workarea/group can be found out</param>
        /// <param name="groupName">Name of the group,where the new frame will be condtructed. It it is <c>null</c> then the frame will be created in active group.
        /// If the group doesn't exist, then a new group is created with the passed index.</param>
        /// <returns>Opened new frame</returns>
        public IViewFrame OpenFrame(FrameCreationParameters parameters, string workAreaTag, string groupName)
        {
            // For an existing frame, or in the other overloads when this area carries the tag, the
            // call falls through to this area's OpenFrame(parameters), which reuses the frame by
            // signature anyway.
            IViewFrame frame = FramesManager.GetFrame(parameters.Signature);
            WorkArea workArea = this;

            if (null == frame)
            {
                // This overload does not check this area's tags before looking up the target area
                // by tag and group name.
                return this.Workspace.GetWorkAreaByTag(workAreaTag, groupName).OpenFrame(parameters);
            }
            return workArea.OpenFrame(parameters);
        }

        /// <summary>
        /// Opens the given frame in this workarea or new area
        /// </summary>
        /// <param name="parameters">Parameters needed to create the frame instance</param>
        /// <param name="workAreaTag">Name ,which can be extendable by user. with which the new workarea/group can be found out</param>
        /// <param name="groupIndex">Index of the group,where the new frame will be condtructed. It it is -1 then the frame will be created in active group.
        /// If the group doesn't exist, then a new group is created with the passed index.</param>
        /// <returns>Opened new frame</returns>
        public IViewFrame OpenFrame(FrameCreationParameters parameters, string workAreaTag, int groupIndex)
        {
            IViewFrame frame = FramesManager.GetFrame(parameters.Signature);
            WorkArea workArea = this;
            // Tag matching is case-insensitive (see HasTag).
            if (null == frame && !workArea.HasTag(workAreaTag))
            {
                return this.Workspace.GetWorkAreaByTag(workAreaTag, groupIndex).OpenFrame(parameters);
            }
            return workArea.OpenFrame(parameters);
        }

        /// <summary>
        /// Opens the given frame in this workarea or new area
        /// </summary>
        /// <param name="parameters">Parameters needed to create the frame instance</param>
        /// <param name="workAreaTag">Name ,which can be extendable by user. with which the new workarea/group can be found out</param>
        /// <returns>Opened new frame</returns>
        public IViewFrame OpenFrame(FrameCreationParameters parameters, string workAreaTag)
        {
            IViewFrame frame = FramesManager.GetFrame(parameters.Signature);
            WorkArea workArea = this;
            if (null == frame && !workArea.HasTag(workAreaTag))
            {
                // An empty group name is passed through to GetWorkAreaByTag.
                return this.Workspace.GetWorkAreaByTag(workAreaTag, string.Empty).OpenFrame(parameters);
            }
            return workArea.OpenFrame(parameters);
        }

        public override bool CanClose()
        {
            // True only if every frame agrees. An empty area can always close.
            return frames.All(f => f.CanClose());
        }

        internal void InsertAt(int index, WorkFrame frame)
        {
            // An index outside 0..Count is ignored silently: nothing is inserted, no owner is set
            // and no handlers are attached. Count itself is allowed and appends.
            if (frames.Count < index || index < 0)
            {
                return;
            }
            frames.Insert(index, frame);
            // Owner is set after the insertion and before FrameAdded, so handlers already see the
            // frame in this area.
            frame.Owner = this;
            if (null != FrameAdded)
            {
                FrameAdded(this, new FrameAddedEventArgs(frame));
            }
            // Handlers are attached once per insertion and detached in RemoveFrame. A frame moved
            // between areas is subscribed only to its current area.
            frame.Closed += FrameOnClosed;
            frame.Activated += FrameOnActivated;
            Workspace.InvalidateFrameFeatures();
        }

        public void RemoveFrame(IViewFrame frame)
        {
            RemoveFrame(frame as WorkFrame);
        }

        public void AttachFrame(IViewFrame frame)
        {
            AttachFrame(frame as WorkFrame);
        }

        internal void RemoveFrame(WorkFrame frame)
        {
            // Handlers are detached even when the frame was not in this area.
            frames.Remove(frame);
            frame.Closed -= FrameOnClosed;
            frame.Activated -= FrameOnActivated;
            // An area never stays open empty: removing its last frame closes it.
            if (frames.Count == 0)
            {
                // close workarea
                Close();
            }
            Workspace.InvalidateFrameFeatures();
        }

        public void AttachFrame(IViewFrame viewFrame, int insertIndex = int.MaxValue)
        {
            var frame = viewFrame as WorkFrame;
            if (frame != null)
            {
                AttachFrame(frame, insertIndex);
            }
        }
        internal void AttachFrame(WorkFrame frame, int insertIndex = int.MaxValue)
        {
            if (frame != null)
            {
                WorkArea prevWorkArea = frame.WorkArea;
                if (!ReferenceEquals(frame.Owner, this))
                {
                    // Clearing Owner first lets the previous area's flag update see the frame as
                    // gone. InsertAt then sets the new owner.
                    frame.Owner = null; // thanks to this frame owner will be updated in InsertAt
                    prevWorkArea.TryUpdateStateControlFlags();
                }

                // Anything past the end, such as the int.MaxValue default, means "append", unless
                // OpenFrame remembered a sibling position in frameInsertIndex.
                if (insertIndex > frames.Count)
                {
                    insertIndex = frameInsertIndex != -1 && frameInsertIndex <= frames.Count ? frameInsertIndex : frames.Count;
                }

                // remember state if frame used to be selected 
                // cause after re-attaching it has different Index & will lose state
                bool wasActive = frame.IsActive;

                InsertAt(insertIndex, frame);
                TryUpdateStateControlFlags();

                if (wasActive)
                {
                    // calling activate again 
                    // using case: open detached gl, move other frame there, close source workarea, UI next to 'select grid' don't refresh
                    // because property 'IsActive' already was set before actual insertion & doesn't notify changed anymore
                    frame.IsActive = false;
                    frame.Activate();
                }

            }
        }

        internal void SelectFrame(WorkFrame frameToSelect)
        {
            // de-select all other frames
            foreach (IViewFrame frame in Frames.Where(f => f != frameToSelect))
            {
                frame.IsSelected = false;
            }
            frameToSelect.IsSelected = true;
        }

        internal override ClosureResult Close(bool isforcedClosed)
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "ONCLOSE {0}#{1}", Workspace.ContentSharingGroup, GetHashCode());
            var result = new ClosureResult(this);
            // A second Close while closing returns a new, empty result instead of closing the
            // frames again.
            if (IsClosing)
            {
                return result;
            }
            result.BeginClosure();
            // The list is copied because each frame that closes removes itself from frames through
            // FrameOnClosed.
            List<WorkFrame> copy = new List<WorkFrame>(WorkFrames);
            result.AttachInner(copy.Select(f => f.Close(isforcedClosed)).ToList());
            // The area itself is closed only if every frame closure succeeds. When a frame
            // refuses, the area stays open.
            result.ExecuteOnSuccess(CommitClosure);
            return result;
        }

        internal override ClosureResult Close()
        {
            return Close(false);
        }
        public void CloseWorkArea()
        {
            Close(false);
        }

        private void CommitClosure()
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "COMMIT {0}#{1}", Workspace.ContentSharingGroup, GetHashCode());
            base.Close();
        }

        protected override void CleanUpmanagedResources()
        {
            RegisterForDragDrop = false;
            // Clearing the event drops every subscriber so they are not kept alive by this area.
            FrameAdded = null;
            base.CleanUpmanagedResources();
        }

        internal void CloseAllButThis(WorkFrame frame)
        {
            // The copy is needed for the same reason as in Close: closed frames leave frames.
            // Frames that are not closable or that refuse to close stay open.
            List<WorkFrame> copyItems = new List<WorkFrame>(WorkFrames.Where(f => f != frame));
            foreach (WorkFrame copyItem in copyItems)
            {
                if (copyItem.IsClosable && copyItem.CanClose())
                {
                    copyItem.Close();
                }
            }
        }

        internal void CloseAll()
        {
            List<WorkFrame> copyItems = new List<WorkFrame>(WorkFrames);
            foreach (WorkFrame copyItem in copyItems)
            {
                if (copyItem.IsClosable && copyItem.CanClose())
                {
                    copyItem.Close();
                }
            }
        }
        internal void TryUpdateStateControlFlags(bool enable)
        {
            if (enable)
            {
                // With enable true, state changes are always allowed, and closing is allowed only
                // if every frame is closable.
                CanCloseItem = frames.All(f => f.IsClosable);
                CanChangeState = true;
            }
            else
            {
                CanCloseItem = false;
                CanChangeState = false;
            }
        }

        internal void TryUpdateStateControlFlags()
        {
            // The area can be closed only when all its frames are closable and it is not the last
            // area across all groups of the workspace.
            CanCloseItem = frames.All(f => f.IsClosable) && Workspace.WorkAreaGroups.SelectMany(g => g.WorkAreas).Count() > 1;
        }


        private WorkFrame OpenNewFrame(FrameCreationParameters param, int insertAt)
        {
            // new warea creation is handled here
            WorkFrame frame = new WorkFrame(param) { Owner = this };
            // A per-frame setting wins over the workspace default when it is not null.
            frame.AllowDragOutOfWorkspace = param.CanDragItemOut ?? Workspace.AllowItemDragOut;

            // Hidden frames get this area as owner but are not added to frames, so they never show
            // as tabs.
            if (!param.Hidden)
            {
                // A negative or too large index appends. Example: with 3 frames, insertAt 7 or -1
                // gives 3.
                int trueIndex = insertAt < 0 || insertAt > frames.Count ? frames.Count : insertAt;
                InsertAt(trueIndex, frame);
            }
            return frame;
        }

        private void FrameOnClosed(object sender, EventArgs eventArgs)
        {
            RemoveFrame((WorkFrame)sender);
        }

        private void FrameOnActivated(object sender, EventArgs eventArgs)
        {
            if (null != FrameActivated)
            {
                FrameActivated(this, new FrameActivatedEventArgs((WorkFrame)sender));
            }
        }

        public void OnDrop(object dropTarget, IDataObject dataObject)
        {
            DragDropDataSet data = new DragDropDataSet(dataObject, Workspace);
            if (!data.HasValidData)
            {
                return;
            }
            // Each drop forgets a sibling position remembered by an earlier OpenFrame, so dropped
            // frames land where they were dropped.
            frameInsertIndex = -1;

            // execute this part BEFORE area handling!
            if (data.HasValidFrames)
            {
                HandleFramesDrop(data, dropTarget);
            }

            // handle objects dragged from e.g. object explorer
            if (data.HasValidObjects)
            {
                HandleObjectsDrop(data, dropTarget);
            }

            // execute this part AFTER frame handling!
            if (data.HasValidAreas)
            {
                HandleAreaDrop(data);
            }
        }

        private static void HandleObjectsDrop(DragDropDataSet data, object dropTarget)
        {
            WorkArea workArea = dropTarget as WorkArea;
            WorkFrame frame = dropTarget as WorkFrame;
            if (null == workArea && null != frame)
            {
                // The drop target's owning area is used, which may differ from this area.
                workArea = (WorkArea)frame.Owner;
            }

            if (data.Objects.Count > 0 && null != workArea)
            {
                // Dropping on a frame inserts at that frame's position; dropping on an area
                // appends.
                workArea.OpenObjects(frame != null ? workArea.Frames.IndexOf(frame) : int.MaxValue, data.Objects);
            }
        }

        private void HandleFramesDrop(DragDropDataSet data, object dropTarget)
        {
            WorkArea workArea = dropTarget as WorkArea;
            WorkFrame frame = dropTarget as WorkFrame;
            if (null == workArea && null != frame)
            {
                workArea = (WorkArea)frame.Owner;
            }
            // The target frame itself is skipped so it is never moved onto itself.
            foreach (WorkFrame dragFrame in data.Frames.Where(frame1 => frame1 != null && frame1 != dropTarget))
            {
                // same targe & sourceworkareas => we need to do a reordering inside the frames within this area
                if (dragFrame.Owner == this)
                {
                    if (frame != null)
                    {
                        int oldIndex = frames.IndexOf(dragFrame);
                        int newIndex = frames.IndexOf(frame);
                        // Moving within this area takes the target frame's slot and pushes it one
                        // place along.
                        frames.Move(oldIndex, newIndex);
                    }
                    else if (workArea != null)
                    {
                        // if we only drop over a group so we append the frame to all existing frames
                        int oldIndex = frames.IndexOf(dragFrame);
                        // Dropping on the area moves the frame to the end, with no move when it is
                        // already last.
                        if (oldIndex != frames.Count - 1)
                        {
                            frames.Move(oldIndex, frames.Count - 1);
                        }
                    }
                    dragFrame.Activate();
                }
                else
                {
                    // A frame from another area is inserted in front of the drop frame, or
                    // appended when dropped on the area.
                    int index = frame != null
                                       ? frames.IndexOf(frame)
                                       : int.MaxValue;
                    AttachFrame(dragFrame, index);
                }
            }
        }

        private void HandleAreaDrop(DragDropDataSet data)
        {
            // drop workarea to workarea means that all frames of a given workarea are draged to a second
            // but no reordering is needed
            foreach (WorkArea dragWorkArea in data.Areas)
            {
                if (dragWorkArea == null || dragWorkArea == this)
                {
                    continue;
                }
                // copy the list, otherwise will get an error that the collection has been modified
                foreach (var frame in new List<WorkFrame>(dragWorkArea.WorkFrames))
                {
                    AttachFrame(frame);
                }
                // The absorbed area's tags carry over so tag lookups still find its frames here.
                AddTags(dragWorkArea.Tags);
            }
        }

        internal void OpenObjects(int insertAt, List<object> objects)
        {
            // The same args go to every command, so all objects open in this area at insertAt.
            var args = new OpenFrameArgs(this, insertAt);

            CommandContext context = new CommandContext
            {
                CallingEnvironment = CommandInvokingEnvironments.UserInterface,
                TriggerArgs = args,
                Triggers = CommandTriggers.DragDrop,
                ExecContextName = string.Empty
            };

            foreach (object targetObject in objects)
            {
                var commandInfos = ClientContext.Instance.Host.CommandFactory.GetCommands(targetObject, context);
                if (null == commandInfos || commandInfos.Count <= 0)
                {
                    continue;
                }

                foreach (var commnad in commandInfos.OfType<OpenWorkFrame>())
                {
                    // A failed open command closes the work area held by args, which is this area
                    // unless the command changed it.
                    if (!commnad.Execute().IsSuccess)
                    {
                        args.WorkArea.CloseWorkArea();
                    }
                }
            }
        }

        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // A frame being dragged supplies its own data. Only a drag of the whole area packs
            // this area into a DragDataContainer.
            if (dragDropInformation.DragSource != dragDropInformation.DragHandler)
            {
                return dragDropInformation.DragSource.GetData(dragDropInformation);
            }
            else
            {
                DataObject dataObject = new DataObject(typeof(DragDataContainer), new DragDataContainer(this));
                return dataObject;
            }
        }

        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = new DragStatus
            {
                DragDropValid = false,
                ShowInformation = false,
                Effects = DragDropEffects.None
            };
            WorkFrame frame = dragDropInformation.DragSource as WorkFrame;
            if (null != frame)
            {
                // Frame drags are allowed only while the workspace allows them. Otherwise the
                // status stays invalid with no effect.
                if (Workspace.CanDragWorkFrameNow())
                {
                    dragStatus.Effects = DragDropEffects.Move;
                    dragStatus.Information = frame.ViewTitle;
                    dragStatus.ShowInformation = true;
                }
            }
            else if (dragDropInformation.DragSource == this)
            {
                dragStatus.Effects = DragDropEffects.Move;
                dragStatus.ShowInformation = true;
            }
            return dragStatus;
        }

        public bool CanHandle(IDragSource dragSource)
        {
            return true; // handle all
        }

        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // if dropsource is IDragDropToOpenFrame, don't change frames position in tabcontrol, let the handler to do
            IDragDropToOpenFrame dragDropToOpenFrameSource = dragDropInformation.DragSource as IDragDropToOpenFrame;

            if (dragDropToOpenFrameSource != null)
            {
                // Sources that open frames themselves get -1 for both positions, and this area
                // does not reorder its tabs.
                dragDropToOpenFrameSource.OpenFrame(dragDropInformation, -1, -1);
            }
            else
            {
                OnDrop(dragDropInformation.DropTarget, dragDropInformation.Data);
            }
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = new DragStatus
            {
                ShowInformation = true,
                DragDropValid = false,
                Effects = DragDropEffects.None
            };

            WorkFrame frame = dragDropInformation.DragSource as WorkFrame;
            WorkArea workAreaToDrop = dragDropInformation.DropHandler as WorkArea;

            if (frame != null && workAreaToDrop != null)
            {
                IWorkspace globalWorkspace = frame.Owner?.Owner;
                // Only frames of the "Global" content sharing group need the window check, because
                // they can be dragged between windows.
                bool isGlobal = globalWorkspace != null && globalWorkspace.ContentSharingGroup == "Global";
                if (isGlobal)
                {
                    Window windowOfFrame = ClientContext.Instance.Host.UiManager.GetFrameOwnerWindow(frame.FrameId);
                    Window windowOfDropChild = null;
                    if (workAreaToDrop.Owner.AllFrames.Any())
                    {
                        windowOfDropChild = ClientContext.Instance.Host.UiManager.GetFrameOwnerWindow(workAreaToDrop.Owner.AllFrames.First().FrameId);
                    }
                    if (windowOfDropChild != windowOfFrame)
                    {
                        // The last frame of the global workspace cannot be dragged out of the
                        // primary window. An invalid status with no effect is returned.
                        if (ClientContext.Instance.Host.UiManager.PrimaryWindow?.Window == windowOfFrame && globalWorkspace.AllFrames.Count() == 1)
                        {
                            return dragStatus;
                        }
                        // Recorded so the frame can be activated once the drop has moved it to the
                        // other window.
                        ClientContext.Instance.Host.UiManager.FrameToActivateAfterDropOnAnotherWindow = frame;
                    }
                }
            }

            if (Workspace.IsValidDragOver)
            {
                SetDropInformation(dragStatus, dragDropInformation);

                dragStatus.Effects = DragDropEffects.Move;
                dragStatus.DragDropValid = true;
            }
            return dragStatus;
        }

        private void SetDropInformation(DragStatus dragStatus, DragDropInformation dragDropInformation)
        {
            StringBuilder stringBuilder = new StringBuilder();
            var dragDropToOpenFrameSource = dragDropInformation.DragSource as IDragDropToOpenFrame;
            if (dragDropToOpenFrameSource != null)
            {
                var dragItemIdentifier = dragDropToOpenFrameSource.DragItemIdentifier;
                // When the dragged item's frame is already open anywhere in the workspace, only an
                // "opened" hint is shown.
                if (Workspace.AllFrames.FirstOrDefault(x=> x.FrameId == dragDropToOpenFrameSource.OpenedFrameId) != null)
                {
                    string dragFrame = "\"" + dragItemIdentifier + "\"";
                    stringBuilder.AppendFormat(CultureInfo.CurrentUICulture, "{0} {1}", dragFrame, TextResources.PropertiesOpened);
                    dragStatus.Information = stringBuilder.ToString();
                    return; 

                }

                string dropInfo = string.Empty;
                var dropFrame = dragDropInformation.DropTarget as WorkFrame;
                if (dropFrame != null)
                {
                    dropInfo = dropFrame.ViewTitle;
                }
                else if (Frames.Any())
                {
                    dropInfo = Frames.Last().ViewTitle;
                }

                string dragItem = "\"" + dragItemIdentifier + "\"";
                string dropItem = "\"" + dropInfo + "\"";

                stringBuilder.AppendFormat(CultureInfo.CurrentUICulture, "{0} {1} {2} {3}", TextResources.Insert, dragItem, DragDropPosition.Before, dropItem);
                dragStatus.Information = stringBuilder.ToString();
            }
        }

        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = new DragStatus
            {
                ShowInformation = true,
                DragDropValid = false,
                Effects = DragDropEffects.None
            };
            if (Workspace.IsValidDragOver)
            {
                dragStatus.Effects = DragDropEffects.Move;
                dragStatus.DragDropValid = true;
            }
            return dragStatus;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // When no frame is active, including for an empty area, there is no help context.
            var activeFrame = frames.FirstOrDefault(frame => frame.IsActive);
            if (activeFrame == null)
            {
                return null;
            }
            var contextualHelpProvider = activeFrame.Content as IContextualHelpProvider;
            if (contextualHelpProvider != null)
            {
                return contextualHelpProvider.GetHelpContext(item, invokeContext);
            }
            return null;
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
