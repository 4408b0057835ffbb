using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CommonDragDropServices;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Handles dropping of objects anywhere into a workspace.
    /// </summary>
    /// <remarks>
    /// This drop handler provides generic support for dragging/dropping of WorkFrames, WorkAreas or generic objects form various sources - the navigator, search list, etc.
    /// </remarks>
    internal partial class DropHandler : IDropHandler, IGlobalDragDropListener
    {
        /// <summary>
        /// The target workspace.
        /// </summary>
        private readonly Workspace workspace;

        /// <summary>
        /// The target work area group.
        /// </summary>
        private readonly WorkAreaGroup group;

        /// <summary>
        /// The index at which a new work area is inserted.
        /// </summary>
        private readonly int workAreaIndex;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropHandler"/> class.
        /// </summary>
        /// <param name="workspace">The target <see cref="Workspace"/>.</param>
        /// <param name="owner">The <see cref="WorkAreaGroup"/>.</param>
        /// <param name="insertWorkAreaAt">The index to insert the drop area at the next time the drag occurs.</param>
        public DropHandler(Workspace workspace, WorkAreaGroup owner, int insertWorkAreaAt)
        {
            this.workspace = workspace;
            group = owner;
            workAreaIndex = insertWorkAreaAt;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DropHandler"/> class.
        /// </summary>
        /// <param name="workspace">The target <see cref="Workspace"/>.</param>
        /// <param name="owner">The <see cref="WorkAreaGroup"/>.</param>
        public DropHandler(Workspace workspace, WorkAreaGroup owner)
            : this(workspace, owner, int.MaxValue)
        {
        }

        /// <summary>
        /// Handles a drop.
        /// </summary>
        /// <param name="dragDropInformation">The <see cref="DragDropInformation"/>.</param>
        private void OnDropHandler(DragDropInformation dragDropInformation)
        {
            // Sources that open their own frames handle the whole drop, and the data set is never
            // built for them.
            if (dragDropInformation.DragSource is IDragDropToOpenFrame)
            {
                ((IDragDropToOpenFrame)dragDropInformation.DragSource).OpenFrame(dragDropInformation, workAreaIndex, group == null ? int.MaxValue : group.Index);
                this.workspace.InvalidateFrameFeatures();
                return;
            }

            DragDropDataSet dropDataSet = new DragDropDataSet(dragDropInformation.Data, workspace);
            if (!dropDataSet.HasValidData)
            {
                return;
            }

            // Frames, objects and areas are handled one after another, so a mixed drop can create
            // several new work areas.
            if (dropDataSet.Frames.Count > 0 && dropDataSet.HasValidFrames)
            {
                var area = this.workspace.CreateWorkArea(this.workAreaIndex,
                                                         group == null ? int.MaxValue : group.Index);
                foreach (var frame in dropDataSet.Frames)
                {
                    area.AttachFrame(frame, int.MaxValue);
                }
            }

            // A work area is created before the objects are opened and is closed again when no
            // frame opened, so no empty area is left behind.
            if (dropDataSet.Objects.Count > 0 && dropDataSet.HasValidObjects)
            {
                WorkArea area = workspace.CreateWorkArea(this.workAreaIndex,
                                                    group == null ? int.MaxValue : group.Index);
                area.OpenObjects(int.MaxValue, dropDataSet.Objects);
                // This also removes the area when the object commands opened nothing.
                if (area.Frames.Count == 0)
                {
                    area.Close();
                }
            }

            if (dropDataSet.HasValidAreas)
            {
                HandleAreaDrop(dropDataSet);
            }

            this.workspace.InvalidateFrameFeatures();
        }

        private void HandleAreaDrop(DragDropDataSet data)
        {
            // Dropping the only area of a workspace back onto that same workspace changes nothing,
            // so it is ignored.
            var currentAreas = this.workspace.WorkAreaGroups.SelectMany(g => g.WorkAreas).ToList();
            if (currentAreas.Count == 1 && data.Areas.Count == 1 && currentAreas[0] == data.Areas[0])
            {
                return;
            }

            foreach (var area in data.Areas)
            {
                if (area == null)
                {
                    continue;
                }

                var target = this.workspace.CreateWorkArea(this.workAreaIndex,
                                                      group == null ? int.MaxValue : group.Index);

                // The frames are copied to a list first because attaching a frame to the target
                // may remove it from the source area's collection while the loop runs.
                foreach (WorkFrame frame in new List<WorkFrame>(area.WorkFrames))
                {
                    target.AttachFrame(frame, int.MaxValue);
                }

                // Tags move with the frames, so the new area keeps the source area's tagging.
                target.AddTags(area.Tags);
            }
        }

        #region IDropHandler Members

        /// <summary>
        /// Handles a drop.
        /// </summary>
        /// <param name="dragDropInformation">The <see cref="DragDropInformation"/>.</param>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            OnDropHandler(dragDropInformation);
            // The drag-over flag is cleared after every drop, whether or not anything was
            // accepted.
            workspace.IsValidDragOver = false;
        }

        /// <summary>
        /// Handles checking that a drop is valid.
        /// </summary>
        /// <param name="dragDropInformation">The <see cref="DragDropInformation"/>.</param>
        /// <returns>The <see cref="DragStatus"/>.</returns>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // Starts as a valid move and is downgraded only when the drag-over flag set at drag
            // start is false.
            DragStatus canDrop = new DragStatus() { DragDropValid = true, Effects = DragDropEffects.Move };
            WorkFrame frame = dragDropInformation.DragSource as WorkFrame;
            if (frame != null)
            {
                // A frame can be dropped only back into its own workspace, and only while the drag
                // is flagged valid.
                if (frame.WorkArea.Workspace == workspace && workspace.IsValidDragOver)
                {
                    return canDrop;
                }
                
                canDrop.DragDropValid = false;
                canDrop.Effects = DragDropEffects.None;
                return canDrop;
            }

            if (!workspace.IsValidDragOver)
            {
                canDrop.DragDropValid = false;
                canDrop.Effects = DragDropEffects.None;
            }

            return canDrop;
        }

        #endregion

        #region IGlobalDragDropListener Members

        /// <summary>
        /// Called when a drag has started.
        /// </summary>
        /// <param name="dragDropInformation">The <see cref="DragDropInformation"/>.</param>
        public void OnDragStarted(DragDropInformation dragDropInformation)
        {
            // The drop decision is made once when the drag starts and cached in IsValidDragOver,
            // which CanDrop then reads on every move.
            var canDrop = workspace.CanDrop(dragDropInformation);
            workspace.IsValidDragOver = canDrop.DragDropValid;
        }

        /// <summary>
        /// Called when a drop has completed (notification only).
        /// </summary>
        /// <param name="dragDropInformation">The <see cref="DragDropInformation"/>.</param>
        public void OnDropHandled(DragDropInformation dragDropInformation)
        {
            workspace.IsValidDragOver = false;
        }

        /// <summary>
        /// Called when a drag has been aborted (notification only).
        /// </summary>
        /// <param name="dragDropInformation">The <see cref="DragDropInformation"/>.</param>
        public void OnDragDropAborted(DragDropInformation dragDropInformation)
        {
            workspace.IsValidDragOver = false;
        }

        #endregion
    }
}
