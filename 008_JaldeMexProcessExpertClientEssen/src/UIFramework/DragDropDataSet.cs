/*
 * Gathers what a drag carries into a target workspace and decides which kinds of item may be
 * dropped there. The public constructor reads the drag data in a fixed order of formats and stops
 * at the first one present, filling Frames, Areas and Objects. It then calls ValidateAll, which
 * sets one flag per kind and sets HasValidData when any flag is set. Frames and areas are checked
 * against the drag-out, external-drop and sharing-group settings of the source and target
 * workspaces. Objects are checked with the target's drop validators and the host command factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Helpers.Drag;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    internal class DragDropDataSet
    {
        private readonly Workspace targetWorkspace;

        private DragDropDataSet(Workspace target)
        {
            targetWorkspace = target;
        }

        public DragDropDataSet(IDataObject data, Workspace target)
            : this(target)
        {
            // With null data the lists stay null and ValidateAll is not run, so every flag stays
            // false.
            if (data != null)
            {
                Frames = new List<WorkFrame>();
                Areas = new List<WorkArea>();
                Objects = new List<object>();

                // A DragDataContainer wins over the other formats; null frames and areas are
                // skipped, but objects are copied as they are.
                DragDataContainer dragDataContainer = data.GetData(typeof(DragDataContainer)) as DragDataContainer;
                if (dragDataContainer != null)
                {
                    Frames.AddRange(dragDataContainer.Frames.Where(f => f != null));
                    Areas.AddRange(dragDataContainer.Areas.Where(a => a != null));
                    Objects.AddRange(dragDataContainer.Objects);
                }
                else
                {
                    // For a single node drag, the dropped objects are the DataContext of each
                    // source node.
                    NodeDragContext nodeDragContext = data.GetData(typeof(NodeDragContext)) as NodeDragContext;
                    if (nodeDragContext != null)
                    {
                        Objects.AddRange(nodeDragContext.SourceNodes.Select(n => n.DataContext));
                    }
                    else
                    {
                        // An empty list adds nothing and does not fall through to the plain object
                        // format below.
                        IList<NodeDragContext> nodeDragContexts = data.GetData(typeof(IList<NodeDragContext>)) as IList<NodeDragContext>;
                        if (nodeDragContexts != null)
                        {
                            if (nodeDragContexts.Any())
                            {
                                Objects.AddRange(nodeDragContexts.SelectMany(c => c.SourceNodes).Select(n => n.DataContext));
                            }
                        }
                        else
                        {
                            IEnumerable<object> dragObjects = data.GetData(typeof(IEnumerable<object>)) as IEnumerable<object>;
                            if (dragObjects != null)
                            {
                                Objects.AddRange(dragObjects);
                            }
                        }
                    }
                }

                ValidateAll();
            }
        }

        /// <summary>
        /// The lists must be non-null here, because the checks below read their counts and first
        /// entries.
        /// </summary>
        public void ValidateAll()
        {
            ValidateFrames();
            ValidateAreas();
            ValidateObjects();

            HasValidData = HasValidFrames || HasValidAreas || HasValidObjects;
        }

        public bool HasValidData { get; private set; }

        public bool HasValidFrames { get; private set; }

        public bool HasValidObjects { get; private set; }

        public bool HasValidAreas { get; private set; }

        public List<WorkFrame> Frames { get; private set; }

        public List<WorkArea> Areas { get; private set; }

        public List<object> Objects { get; private set; }

        private void ValidateFrames()
        {
            // Only the first frame's workspace is compared. For example, a frame from another
            // workspace that allows drag-out passes if the target allows external drops, both
            // share a ContentSharingGroup and the source allows a frame drag now.
            HasValidFrames = Frames.Count > 0 &&
                             ((targetWorkspace == Frames[0].WorkArea.Workspace) ||
                                (Frames[0].WorkArea.Workspace.AllowItemDragOut && targetWorkspace.AllowExternalItemDrop) ||
                                (Frames.All(f => f.AllowDragOutOfWorkspace) && targetWorkspace.AllowExternalItemDrop)) &&
                             targetWorkspace.ContentSharingGroup == Frames[0].WorkArea.Workspace.ContentSharingGroup &&
                             Frames[0].WorkArea.Workspace.CanDragWorkFrameNow();
        }

        private void ValidateAreas()
        {
            HasValidAreas = Areas.Count > 0 &&
                            ((targetWorkspace == Areas[0].Workspace) ||
                             (Areas[0].Workspace.AllowItemDragOut && targetWorkspace.AllowExternalItemDrop));

            if (HasValidAreas)
            {
                // The first check looks only at the first area's workspace, so every area is then
                // required to share the target's sharing group.
                HasValidAreas = Areas.All(f => f.Workspace.ContentSharingGroup.Equals(targetWorkspace.ContentSharingGroup));
            }
        }

        private void ValidateObjects()
        {
            HasValidObjects = false;

            // If the target has validators and none accepts this set, objects stay invalid; with
            // no validators the command check decides alone.
            if (targetWorkspace.ObjectDropValidators.Any() &&
                 !targetWorkspace.ObjectDropValidators.Any(v => v.IsDragDataValid(this)))
            {
                return;
            }

            CommandContext ctx = new CommandContext
                {
                    CallingEnvironment = CommandInvokingEnvironments.Context,
                    TriggerArgs = null,
                    Triggers = CommandTriggers.DragAndDrop,
                    ExecContextName = string.Empty
                };
            // Objects are valid once any single object yields at least one command for a
            // drag-and-drop trigger; Any stops at the first match.
            if (Objects.Count > 0 &&
                Objects.Any(obj =>
                                {
                                    List<CommandInfo> commands = ClientContext.Instance.Host.CommandFactory.GetCommands(obj, ctx);
                                    return commands != null && commands.Any();
                                }))
            {
                HasValidObjects = true;
            }
        }
    }
}
