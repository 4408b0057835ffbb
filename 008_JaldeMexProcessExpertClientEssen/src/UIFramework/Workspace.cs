namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    using CommonDragDropServices;

    using Commands;

    using FoundationEssentials.Commands;

    using FoundationServices;

    /// <summary>
    /// Represents the workspace. Each instance of this class is associated with a number of instances of <see cref="WorkAreaGroup"/>. This
    /// class as well as each instance of <see cref="WorkAreaGroup"/> is responsible for all the assets residing inside itself.
    /// </summary>
    internal class Workspace : ToggleStateItem, IDropHandler, IWorkspace
    {
        [RaisePropertyChanged]
        public double InitialWidth
        {
            get
            {
                return _mInitialWidth;
            }

            set
            {
                if (_mInitialWidth != value)
                {
                    _mInitialWidth = value;
                    RaiseViewModelPropertyChanged("InitialWidth");
                }
            }
        }

        [RaisePropertyChanged]
        public double InitialHeight
        {
            get
            {
                return _mInitialHeight;
            }

            set
            {
                if (_mInitialHeight != value)
                {
                    _mInitialHeight = value;
                    RaiseViewModelPropertyChanged("InitialHeight");
                }
            }
        }

        private readonly ObservableCollection<IWorkAreaGroup> _workAreaGroups;
        private readonly ReadOnlyObservableCollection<IWorkAreaGroup> _readOnlyWorkAreaGroups;
        private readonly List<IObjectDropValidator> _objectDropValidators = new List<IObjectDropValidator>();

        private bool _isvalidDragOver;

        private bool _enableDragDropGlobalListeners;

        // Stores whether this workspace is shown in full screen.
        private bool _isFullScreen;

        private double _mInitialWidth;
        private double _mInitialHeight;

        /// <summary>
        /// Initializes a new instance of the <see cref="Workspace"/> 
        /// class.
        /// </summary>
        /// <param name="contentSharingGroup">Name of the group for fetching and sharing data among all areas created.</param>
        public Workspace(string contentSharingGroup)
        {
            // Dragging out and external drops are allowed by default. Dragging or closing the last
            // frame stays off until it is enabled.
            AllowItemDragOut = true;
            AllowExternalItemDrop = true;
            ContentSharingGroup = contentSharingGroup;

            _workAreaGroups = new ObservableCollection<IWorkAreaGroup>();
            _readOnlyWorkAreaGroups = new ReadOnlyObservableCollection<IWorkAreaGroup>(_workAreaGroups);

            BottomDropHandler = new DropHandler(this);

            EnableDragDropGlobalListeners = true;
            AllowNewFrameCreation = true;

            // Set the initial height/width as Infinity by default
            InitialHeight = double.PositiveInfinity;
            InitialWidth = double.PositiveInfinity;
        }

        /// <summary>
        /// Gets a value indicating whether this workspace is shown in full screen.
        /// </summary>
        public bool IsFullScreen
        {
            get
            {
                return _isFullScreen;
            }

            internal set
            {
                _isFullScreen = value;
                RaiseViewModelPropertyChanged("IsFullScreen");
            }
        }

        /// <summary>
        /// Gets or sets the group ID for all the areas created under this workspace.
        /// </summary>
        public string ContentSharingGroup { get; set; }

        /// <summary>
        /// Gets all the child <see cref="WorkAreaGroup"/>'s.
        /// </summary>
        internal IEnumerable<WorkAreaGroup> InternalWorkAreaGroups
        {
            get
            {
                return _workAreaGroups.OfType<WorkAreaGroup>();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether drag and drop events of this 
        /// <see cref="Workspace"/> will be notified to global event listeners or not.
        /// </summary>
        public bool EnableDragDropGlobalListeners
        {
            get
            {
                return _enableDragDropGlobalListeners;
            }

            set
            {
                if (_enableDragDropGlobalListeners != value)
                {
                    _enableDragDropGlobalListeners = value;
                    RaiseViewModelPropertyChanged(() => EnableDragDropGlobalListeners);
                    foreach (var workAreaGroup in InternalWorkAreaGroups)
                    {
                        // Keeps every existing group in step. Groups created later are not set
                        // from here.
                        workAreaGroup.EnableDragDropGlobalListeners = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the drag drop handler corresponding to this workspace.
        /// This will handle drag and drop events that occurs
        /// below the bottom boudary of last work area group of this workspace.
        /// </summary>
        public DropHandler BottomDropHandler { get; set; }

        /// <summary>
        /// Gets a value indicating whether dragging is currently 
        /// valid for this workspace.
        /// This property is being used to control the display of
        /// outline for this workspace during drag and drop operations.
        /// </summary>
        public bool IsValidDragOver
        {
            get
            {
                return _isvalidDragOver;
            }

            set
            {
                if (_isvalidDragOver != value)
                {
                    _isvalidDragOver = value;
                    RaiseViewModelPropertyChanged(() => IsValidDragOver);
                }
            }
        }

        public ReadOnlyObservableCollection<IWorkAreaGroup> WorkAreaGroups
        {
            get
            {
                return _readOnlyWorkAreaGroups;
            }
        }

        public IEnumerable<IViewFrame> AllFrames
        {
            get { return InternalWorkAreaGroups.SelectMany(g => g.InternalWorkAreas).SelectMany(a => a.Frames); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether dragging of
        /// items out of this workspace is allowed or not.
        /// </summary>
        public bool AllowItemDragOut { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether dropping of
        /// items coming from outside sources in this workspace
        /// is allowed or not.
        /// </summary>
        public bool AllowExternalItemDrop { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether dragging away
        /// the last remaining Assets from a WorkArea, making it off and blank on screen, is allowed
        /// Default value is <c>False</c>
        /// </summary>
        public bool AllowDragLastFrame { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether closing the last remaining Assets
        /// from a WorkArea, making it off and blank on screen, is allowed.
        /// Default value is <c>False</c>
        /// </summary>
        public bool AllowCloseLastFrame { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether creating a new tab is allowed
        /// Default value is <c>True</c>
        /// </summary>
        public bool AllowNewFrameCreation { get; set; }

        /// <summary>
        /// Gets all the object drop validators which are registered
        /// with items of this workspace.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "This name is OK", MessageId = "Validators")]
        internal IEnumerable<IObjectDropValidator> ObjectDropValidators
        {
            get
            {
                return _objectDropValidators;
            }
        }

        public IWorkArea FirstOrDefaultWorkArea
        {
            get
            {
                // Reading this property has a side effect. When there is no group, or the first
                // group has no areas, a new area is created and returned, so each such read can
                // add one.
                var defaultWorkArea = InternalWorkAreaGroups != null &&
                                      InternalWorkAreaGroups.Any() &&
                                      InternalWorkAreaGroups.ElementAt(0).InternalWorkAreas.Any()
                    ? InternalWorkAreaGroups.ElementAt(0).InternalWorkAreas.ElementAt(0)
                    : CreateWorkArea();
                return defaultWorkArea;
            }
        }

        internal WorkArea InternalDefaultWorkArea
        {
            get
            {
                // The cast relies on FirstOrDefaultWorkArea only ever returning a WorkArea,
                // whether it was found or created by CreateWorkArea.
                return (WorkArea)FirstOrDefaultWorkArea;
            }
        }

        public IViewFrame Owner { get; set; }

        /// <summary>
        /// Get a work area that has the specified tag. If none is list one is created.
        /// </summary>
        /// <param name="workAreaTag">A tag for the work area</param>
        /// <param name="groupIndex">Index of a group the work area should exist in.</param>
        /// <returns>A work area.</returns>
        public IWorkArea GetWorkAreaByTag(string workAreaTag, int groupIndex)
        {
            IWorkspace workspace = this;
            // A tagged area in another workspace takes priority over creating one here. Only when
            // no workspace has the tag does this workspace create it.
            if (!workspace.HasWorkArea(workAreaTag))
            {
                // The tagged work area may be residing in another workspace. See if we have any.
                workspace = GetWorkspaceHavingTaggedWorkArea(workAreaTag) ?? this;
            }

            return workspace.GetFirstOrDefaultWorkAreaByTag(workAreaTag, groupIndex);
        }

        public IWorkArea GetWorkAreaByTag(string workAreaTag, string groupName)
        {
            IWorkspace workspace = this;
            if (!workspace.HasWorkArea(workAreaTag))
            {
                // The tagged work area may be residing in another workspace. See if we have any.
                workspace = GetWorkspaceHavingTaggedWorkArea(workAreaTag) ?? this;
            }

            return workspace.GetFirstOrDefaultWorkAreaByTag(workAreaTag, groupName);
        }

        public IWorkArea GetFirstOrDefaultWorkAreaByGroup(string groupName)
        {
            // An empty tag is passed here, so the result depends on what HasTag does with an empty
            // string.
            return GetFirstOrDefaultWorkAreaByTag(string.Empty, groupName);
        }

        public IWorkArea GetFirstOrDefaultWorkAreaByTag(string areaTag, int groupIndex)
        {
            WorkArea workArea = null;
            if (_workAreaGroups.Count > 0)
            {
                // Get the group with the given index.
                var group = InternalWorkAreaGroups.FirstOrDefault(g => g.Index == groupIndex);
                if (group != null && group.WorkAreas.Count > 0)
                {
                    // Get the work area tagged with argument.
                    workArea = group.InternalWorkAreas.FirstOrDefault(w => w.HasTag(areaTag));
                    // Here the group exists but has no area with the tag. A new group is inserted
                    // at groupIndex, pushing the existing group down, and the call below adds the
                    // tagged area to it.
                    if (workArea == null)
                    {
                        // Not found in the group - create a new group.
                        CreateWorkAreaGroup(groupIndex, 0d);
                    }
                }
            }

            // With no groups, or no group whose Index matches, a tagged area is created at the
            // front of the group at groupIndex. If that index is past the end, a new group is
            // appended.
            return workArea ?? CreateWorkArea(0, groupIndex, areaTag);
        }

        public IWorkArea GetFirstOrDefaultWorkAreaByTag(string areaTag, string groupName)
        {
            WorkArea workArea = null;
            if (_workAreaGroups.Count > 0)
            {
                // A blank group name means any group. All groups are searched in order, and the
                // first tagged area found wins.
                if (!string.IsNullOrWhiteSpace(groupName))
                {
                    // Get the named work area
                    var group = InternalWorkAreaGroups.FirstOrDefault(
                        g => string.Equals(g.Name, groupName, StringComparison.OrdinalIgnoreCase));
                    if (group != null && group.WorkAreas.Count > 0)
                    {
                        // Get the work area tagged with argument.
                        workArea = group.InternalWorkAreas.FirstOrDefault(w => w.HasTag(areaTag));
                    }
                }
                else
                {
                    // Find the work area among all groups
                    foreach (var group in InternalWorkAreaGroups)
                    {
                        workArea = group.InternalWorkAreas.FirstOrDefault(w => w.HasTag(areaTag));
                        if (workArea != null)
                        {
                            break;
                        }
                    }
                }
            }

            // When nothing is found, the area goes to the group with this name or to a new group
            // appended at the end. The name is applied to the group either way.
            return workArea ?? CreateWorkArea(0, groupName, areaTag);
        }

        public IWorkArea CreateNewWorkArea(int insertAt, int groupIndex)
        {
            return CreateWorkArea(insertAt, groupIndex, 0d);
        }

        public WorkArea CreateWorkArea(int insertAt, int groupIndex)
        {
            return CreateWorkArea(insertAt, groupIndex, 0d);
        }

        public WorkArea CreateWorkArea(int insertAt, int groupIndex, double defaultHeightIndicator)
        {
            // All closed group equals no group
            RestoreWorkAreas();

            // add a new group-in case none exists
            WorkAreaGroup workAreaGroup;
            // A group index at or beyond the number of groups creates a new group instead of
            // throwing. With three groups, index 3 or int.MaxValue gives a fresh group at the end,
            // while index 1 reuses the second group.
            if (!InternalWorkAreaGroups.Any() ||
                groupIndex >= InternalWorkAreaGroups.Count())
            {
                workAreaGroup = CreateWorkAreaGroup(groupIndex, defaultHeightIndicator);
            }
            else
            {
                workAreaGroup = InternalWorkAreaGroups.ElementAt(groupIndex);
            }

            return workAreaGroup.CreateWorkArea(insertAt);
        }

        public WorkArea CreateWorkArea(int insertAt, int groupIndex, string workAreaTag)
        {
            var workArea = CreateWorkArea(insertAt, groupIndex);
            workArea.AddTag(workAreaTag);
            return workArea;
        }

        public WorkArea CreateWorkArea(int insertAt, string groupName, string workAreaTag)
        {
            // If no group matches the name, int.MaxValue makes the call below append a new group
            // at the end. The name is then stamped onto whichever group received the area.
            int groupIndex = int.MaxValue;
            if (InternalWorkAreaGroups.Any())
            {
                var workAreaGroup = InternalWorkAreaGroups.FirstOrDefault(
                    g => string.Equals(g.Name, groupName, StringComparison.OrdinalIgnoreCase));
                if (workAreaGroup != null)
                {
                    groupIndex = workAreaGroup.Index;
                }
            }

            var workArea = CreateWorkArea(insertAt, groupIndex);
            workArea.AddTag(workAreaTag);
            // This renames an existing group too. A case-insensitive match therefore takes on the
            // casing of the name passed in here.
            workArea.Group.Name = groupName;
            return workArea;
        }

        public bool HasWorkArea(string workAreaTag)
        {
            return InternalWorkAreaGroups.SelectMany(g => g.InternalWorkAreas).Any(w => w.HasTag(workAreaTag));
        }

        /// <summary>
        /// Creates a work area.
        /// </summary>
        /// <param name="insertAt">Index at which to insert new work area in
        /// zero index.</param>
        /// <returns>Created work area.</returns>
        public WorkArea CreateWorkArea(int insertAt)
        {
            return CreateWorkArea(insertAt, 0);
        }

        /// <summary>
        /// Creates a work area and adds to the last work area
        /// group.
        /// </summary>
        /// <returns>Created work area.</returns>
        public WorkArea CreateWorkArea()
        {
            return CreateWorkArea(int.MaxValue, 0);
        }

        /// <summary>
        /// Creates a work area group.
        /// </summary>
        /// <param name="index">Position to place the group</param>
        /// <param name="defaultHeightIndicator">Zero based density index to help understand how
        /// much height should this work area group should occupy compared to other groups.
        /// For example, 0 means full height, 1 means half height.</param>
        /// <returns>Created work area group.</returns>
        private WorkAreaGroup CreateWorkAreaGroup(int index, double defaultHeightIndicator)
        {
            var group = new WorkAreaGroup(this, defaultHeightIndicator);

            // The index is clamped to the current count, so any index past the end appends the
            // group. For example, with two groups an index of 5 inserts at position 2, and
            // int.MaxValue always appends.
            _workAreaGroups.Insert(index < _workAreaGroups.Count ? index : _workAreaGroups.Count, group);

            group.Closed += GroupOnClosed;
            return group;
        }

        /// <summary>
        /// Gets all the frames opened from a specific system
        /// </summary>
        /// <param name="system">System name</param>
        /// <returns>All frames which are currently opened and managed by this workspace
        /// for the specific system</returns>
        public IEnumerable<IViewFrame> GetFramesBySystem(string system)
        {
            return _workAreaGroups
                .SelectMany(g => g.WorkAreas)
                .SelectMany(f => f.Frames)
                .Where(wf => wf.System.Equals(system, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Checks whether the workspace contains the Work Frame with
        /// the passed frameId
        /// </summary>
        /// <param name="frameId">Id of the frame.</param>
        /// <returns><c>true</c> if the frame exists, otherwise <c>false</c>.</returns>
        public bool OwnsWorkFrame(Guid frameId)
        {
            return _workAreaGroups
                .SelectMany(g => g.WorkAreas)
                .SelectMany(f => f.Frames)
                .Any(wf => wf.FrameId == frameId || wf.InnerWorkspaces.Any(iw => iw.OwnsWorkFrame(frameId)));
        }

        /// <summary>
        /// Reloads all the frames.
        /// </summary>
        public void ReloadWorkFrames()
        {
            // load every frame
            foreach (var frame in
                _workAreaGroups.SelectMany(g => g.WorkAreas).SelectMany(f => f.Frames).ToList())
            {
                frame.Reload();
            }
        }

        public IViewFrame OpenFrame(FrameCreationParameters parameters)
        {
            // The frame always opens in the first area of the first group, which is created if
            // none exists. Data is loaded only after the frame is attached.
            var frame = FirstOrDefaultWorkArea.OpenFrame(parameters);
            frame.LoadData();
            return frame;
        }

        /// <summary>
        /// Determines whether this instance contains an open Frame which
        /// satisfies the specified condition.
        /// </summary>
        /// <param name="condition">The condition.</param>
        /// <returns><c>true</c> if an open Frame satisfies the condition;
        /// otherwise, <c>false</c>.</returns>
        public bool IsOpen(Func<IViewFrame, bool> condition)
        {
            return WorkAreaGroups.Any(w => w.WorkAreas.Any(workArea => workArea.Frames.Any(condition)));
        }

        /// <summary>
        /// Adds the work area.
        /// </summary>
        /// <param name="frame">The work frame.</param>
        /// <param name="insertIndex">Index at which to insert new work frame.</param>
        internal void AddWorkFrame(WorkFrame frame, int insertIndex = int.MaxValue)
        {
            if (frame == null)
            {
                throw new ArgumentNullException("frame");
            }

            // With the default int.MaxValue the frame is attached at the end of the default area,
            // which may first be created.
            InternalDefaultWorkArea.AttachFrame(frame, insertIndex);
        }

        /// <summary>
        /// Checks if the workspace can be closed
        /// </summary>
        /// <returns>return TRUE if the workspace can be closed
        /// </returns>
        public override bool CanClose()
        {
            // The workspace can close only when every frame agrees. An empty workspace can always
            // close.
            return WorkAreaGroups.SelectMany(g => g.WorkAreas).SelectMany(f => f.Frames).All(w => w.CanClose());
        }

        internal void AddObjectDropValidator(IObjectDropValidator validator)
        {
            _objectDropValidators.Add(validator);
        }

        /// <summary>
        /// Checks whether the drag drop information can be dropped.
        /// </summary>
        /// <param name="dragDropInformation">The information about the item
        /// being dragged over this handler.</param>
        /// <returns>Information about whether the drag can be accepted.</returns>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            var dragStatus = new DragStatus();
            // A source that can open frames decides on its own, and IsValidDragOver is then left
            // unchanged. Other data is checked against this workspace, and only valid data shows
            // the outline and allows a move.
            var frameContent = dragDropInformation.DragSource as IDragDropToOpenFrame;
            if (frameContent != null)
            {
                return frameContent.CanOpenFrame(dragDropInformation, this);
            }

            var dataSet = new DragDropDataSet(dragDropInformation.Data, this);
            IsValidDragOver = dataSet.HasValidData;
            dragStatus.DragDropValid = dataSet.HasValidData;
            dragStatus.Effects = IsValidDragOver ? DragDropEffects.Move : DragDropEffects.None;
            dragStatus.ShowInformation = true;
            return dragStatus;
        }

        /// <summary>
        /// Handles the drag started event.
        /// </summary>
        /// <param name="dragDropInformation">The information about the item
        /// which is dragged over this handler.</param>
        public void OnDragStarted(DragDropInformation dragDropInformation)
        {
            // The outline state is set as soon as a drag starts, so the workspace is highlighted
            // before the pointer enters it.
            var dragStatus = CanDrop(dragDropInformation);
            IsValidDragOver = dragStatus.DragDropValid;
        }

        /// <summary>
        /// Handles the drop event.
        /// </summary>
        /// <param name="dragDropInformation">The information about the item
        /// which was dragged over.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", 
            MessageId = "dragDropInformation", 
            Justification = "dragDropInformation not required but added becaue of structure of event subscriber")]
        public void OnDropHandled(DragDropInformation dragDropInformation)
        {
            // The outline is cleared after both a completed and an aborted drag, so it never stays
            // on screen.
            IsValidDragOver = false;
        }

        /// <summary>
        /// Called when the drag drop operation is finished, either through drag drop
        /// completion or cancellation.
        /// </summary>
        /// <param name="dragDropInformation">The information about the item
        /// which was dragged over.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", 
            MessageId="dragDropInformation", 
            Justification= "dragDropInformation not required but added becaue of structure of event subscriber")]
        public void OnDragDropAborted(DragDropInformation dragDropInformation)
        {
            IsValidDragOver = false;
        }

        /// <summary>
        /// Closes the specified isforced closed.
        /// </summary>
        /// <param name="isforcedClosed">if set to <c>true</c> [isforced closed].</param>
        internal override ClosureResult Close(bool isforcedClosed)
        {
            ClientContext.Instance.Logger.Trace(
                    CultureInfo.InvariantCulture,
                    "ONCLOSE {0}#{1}",
                    ContentSharingGroup,
                    GetHashCode());
            var result = new ClosureResult(this);

            // A second call while closing is already under way returns an empty result. This keeps
            // child groups from being closed twice.
            if (IsClosing)
            {
                return result;
            }

            result.BeginClosure();

            // The groups are copied first because closing a group raises Closed, and GroupOnClosed
            // removes it from _workAreaGroups while this enumeration is still running.
            var inner = new List<WorkAreaGroup>(InternalWorkAreaGroups);
            result.AttachInner(inner.Select(g => g.Close(isforcedClosed)).ToList());

            // The workspace itself only commits once every group's closure has succeeded. If a
            // group refuses to close, listeners stay registered and the workspace stays open.
            result.ExecuteOnSuccess(CommitClosure);
            return result;
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        /// <returns>Closes the instance</returns>
        internal override ClosureResult Close()
        {
            return Close(false);
        }

        /// <summary>
        /// Commits the workspace closure.
        /// </summary>
        private void CommitClosure()
        {
            ClientContext.Instance.Logger.Trace(
                CultureInfo.InvariantCulture,
                "COMMIT {0}#{1}",
                ContentSharingGroup,
                GetHashCode());
            // Setting this to false also switches off the global listeners of every remaining
            // group before the bottom handler is removed.
            EnableDragDropGlobalListeners = false;
            DragDropService.RemoveGlobalListener(BottomDropHandler);
            base.Close();
        }

        /// <summary>
        /// Determines whether closing the next work frame will make the workspace
        /// completely blank.
        /// </summary>
        internal bool CanCloseWorkFrameNow()
        {
            // When closing the last frame is not allowed, a close is permitted only while more
            // than one frame exists in the whole workspace, not per area.
            return !AllowCloseLastFrame ? WorkAreaGroups.SelectMany(g => g.WorkAreas).SelectMany(f => f.Frames).Count() > 1 : true;
        }

        /// <summary>
        /// Determines whether dragging away a work frame will make the workspace
        /// completely blank.
        /// </summary>
        internal bool CanDragWorkFrameNow()
        {
            // Same rule as closing: with AllowDragLastFrame off, a drag is blocked once only one
            // frame is left in the workspace.
            return !AllowDragLastFrame ? WorkAreaGroups.SelectMany(g => g.WorkAreas).SelectMany(f => f.Frames).Count() > 1 : true;
        }

        /// <summary>
        /// This method sets the state control flags of all the WorkAreas, which the current workspace possesses. This method is called when there is 
        /// a maximize/restore/workarea addition/workarea deletion event.
        /// </summary>
        internal void UpdateWorkAreaStateControlFlags()
        {
            var areas = InternalWorkAreaGroups.SelectMany(g => g.InternalWorkAreas).ToList();

            // Maximize and restore make sense only with more than one area. A single remaining
            // area gets its controls turned off, and with no areas nothing is updated.
            if (1 < areas.Count)
            {
                foreach (var area in areas)
                {
                    area.TryUpdateStateControlFlags(true);
                }
            }
            else if (1 == areas.Count)
            {
                areas[0].TryUpdateStateControlFlags(false);
            }
        }

        /// <summary>
        /// Must be paired with UnregisterForEvents when an area is removed. Otherwise the workspace
        /// keeps the area reachable and keeps reacting to its events.
        /// </summary>
        internal void RegisterForEvents(WorkArea area)
        {
            area.Maximized += WorkAreaOnMaximized;
            area.Restored += WorkAreaOnRestored;
            area.Closed += WorkAreaOnClosed;
            area.FrameActivated += AreaOnFrameActivated;
        }

        internal void InvalidateFrameFeatures()
        {
            foreach (var workFrame in InternalWorkAreaGroups.SelectMany(g => g.InternalWorkAreas).SelectMany(f => f.WorkFrames))
            {
                workFrame.InvalidateCapabilities();
            }
        }

        internal static IEnumerable<IContextMenuCommand> GetContextMenuCommands(object sourceViewModel)
        {
            try
            {
                // The wait cursor is reset in finally, so an exception from the command factory
                // never leaves it stuck.
                Mouse.OverrideCursor = Cursors.Wait;
                List<IContextMenuCommand> contexClientCommands = new List<IContextMenuCommand>();
                CommandContext context = new CommandContext() 
                { 
                    CallingEnvironment = CommandInvokingEnvironments.ContextMenu, 
                    ExecContextName = string.Empty, 
                    TriggerArgs = null, 
                    Triggers = CommandTriggers.ContextMenu 
                };
                var commands = ClientContext.Instance.Host.CommandFactory.GetCommands(sourceViewModel, context);

                if (commands != null)
                {
                    contexClientCommands.AddRange(
                        commands.Select(commandInfo => new ClientCommand(commandInfo as UserCommand, sourceViewModel)));
                }

                return ContextMenuHelper.SetSeparatorForContextMenuCommands(contexClientCommands);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }

        internal void UnregisterForEvents(WorkArea area)
        {
            area.Maximized -= WorkAreaOnMaximized;
            area.Restored -= WorkAreaOnRestored;
            area.Closed -= WorkAreaOnClosed;
            area.FrameActivated -= AreaOnFrameActivated;
        }

        private void WorkAreaOnRestored(object sender, EventArgs eventArgs)
        {
            RestoreWorkAreas();
        }

        /// <summary>
        /// Removes a work area group.
        /// </summary>
        /// <param name="group">Group to remove.</param>
        private void RemoveGroup(WorkAreaGroup group)
        {
            _workAreaGroups.Remove(group);
            if (_workAreaGroups.Count == 0)
            {
                Close();
            }
        }

        /// <summary>
        /// Destroy the minimized \ maximized WorkAreas, and restore to the original WorkAreaGroup
        /// </summary>
        internal void RestoreWorkAreas()
        {
            // A copied list is used because changing IsMaximized may raise events on the areas.
            // Areas are made visible before their groups, and HasHiddenWorkArea is cleared last.
            foreach (
                var workArea in 
                    InternalWorkAreaGroups.SelectMany(g => g.InternalWorkAreas).ToList())
            {
                workArea.Visibility = Visibility.Visible;
                workArea.IsMaximized = false;
            }

            foreach (var workAreaGroup in InternalWorkAreaGroups)
            {
                workAreaGroup.Visibility = Visibility.Visible;
            }

            HasHiddenWorkArea = false;
        }

        internal bool HasHiddenWorkArea { get; private set; }

        private void GroupOnClosed(object sender, EventArgs eventArgs)
        {
            // Removing the last group closes this workspace through RemoveGroup. The check below
            // then sees zero groups.
            RemoveGroup((WorkAreaGroup)sender);

            if (_workAreaGroups.Count > 0)
            {
                // Make any open frame active
                var frame = _workAreaGroups
                    .SelectMany(g => g.WorkAreas)
                    .SelectMany(f => f.Frames)
                    .FirstOrDefault(wf => wf.IsSelected);
                if (frame != null)
                {
                    frame.IsActive = true;
                }
            }
            else
            {
                // Only a workspace whose sharing group is exactly "Global" (case-sensitive) takes
                // this branch. With no groups AllFrames is empty, so Close is always called again
                // here.
                if (ContentSharingGroup == "Global")
                {
                    if (!this.AllFrames.Any())
                    {
                        Close();
                    }
                }
            }
        }

        private void AreaOnFrameActivated(object sender, FrameActivatedEventArgs frameActivatedEventArgs)
        {
            if (HasHiddenWorkArea)
            {
                // Restore only when the activated frame is not in a maximized work area.
                if (!((WorkArea)frameActivatedEventArgs.Frame.Owner).IsMaximized)
                {
                    RestoreWorkAreas();
                }
            }

            // Only one frame stays active across the whole workspace. Every other frame is
            // cleared, whichever area or group it is in.
            foreach (var frame in _workAreaGroups.SelectMany(g => g.WorkAreas).SelectMany(f => f.Frames)
                .Where(w => w != frameActivatedEventArgs.Frame))
            {
                frame.IsActive = false;
            }
        }

        private void WorkAreaOnClosed(object sender, EventArgs eventArgs)
        {
            if ((sender as WorkArea) != null)
            {
                // Closing a maximized area would otherwise leave the other areas collapsed with
                // nothing visible, so the layout is restored first.
                if ((sender as WorkArea).IsMaximized)
                {
                    WorkAreaOnRestored(sender, eventArgs);
                }
            }

            // Runs on every area close, because the count of areas decides whether the state
            // controls are enabled.
            UpdateWorkAreaStateControlFlags();
        }

        private void WorkAreaOnMaximized(object sender, EventArgs eventArgs)
        {
            WorkArea area = sender as WorkArea;

            if (area != null)
            {
                // The list is built first because changing IsMaximized on other areas may raise
                // events that change the area collections.
                foreach (var otherArea in InternalWorkAreaGroups.SelectMany(g => g.InternalWorkAreas)
                    .Where(a => a != area).ToList())
                {
                    otherArea.Visibility = Visibility.Collapsed;
                    otherArea.IsMaximized = false;
                }

                // Whole groups other than the one holding the maximized area are collapsed, so the
                // maximized area can take up the space.
                foreach (var workAreaGroup in InternalWorkAreaGroups.Where(workAreaGroup => area.Group != workAreaGroup))
                {
                    workAreaGroup.Visibility = Visibility.Collapsed;
                }

                // Records the hidden state so that frame activation and RestoreWorkAreas know a
                // restore is needed.
                HasHiddenWorkArea = true;
            }
        }

        private static IWorkspace GetWorkspaceHavingTaggedWorkArea(string areaTag)
        {
            return
                ClientContext.Instance.Host.UiManager.AllWorkspaces().FirstOrDefault(w => w.HasWorkArea(areaTag));
        }

        public void OnDrop(DragDropInformation dragDropInformation)
        {
            IDragDropToOpenFrame frameContent = dragDropInformation.DragSource as IDragDropToOpenFrame;
            if (frameContent != null)
            {
                // A source that opens frames handles the drop itself. Otherwise only a drop onto a
                // WorkFrame is passed on to its owning area, and any other target is ignored.
                frameContent.OpenFrame(dragDropInformation);
            }
            else  
            {
                if (dragDropInformation.DropTarget != null && dragDropInformation.DropTarget is WorkFrame)
                {
                    WorkArea area = (WorkArea)((WorkFrame)dragDropInformation.DropTarget).Owner;
                    if (area != null)
                    {
                        area.OnDrop(dragDropInformation.DropTarget, dragDropInformation.Data);
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to set the workspace and its default work area as "FullScreen".
        /// </summary>
        internal void SetFullScreen()
        {
            // Only the default area is switched to full screen. Note that reading
            // InternalDefaultWorkArea may create that area.
            IsFullScreen = true;
            InternalDefaultWorkArea.IsFullScreen = true;
        }
    }
}
