/*
 * Decides whether a drop onto an explorer node is allowed and builds the DragStatus the drag-drop
 * service shows for it. There are two entry points: moving an explorer node and moving grid
 * entities. Each checks its own conditions, formats the MoveEntity or MoveNotPossible text with
 * the source and target names, and passes it to one of two factory methods. Those two methods
 * differ only in DragDropValid and Effects. For grid moves, the source name is the list of dragged
 * item identifiers, one per line.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    public static class DragDropHelper
    {
        internal static DragStatus GetDragStatusForMoveNode(ExplorerNodeViewModel source, ExplorerNodeViewModel target)
        {
            DragStatus dragStatus;
            // A node move is valid only if three things hold. The target is not currently
            // selected, and the target is not the source's current parent. The source model must
            // also be a TopologyRootEntity or TopologyFolder, and a model that is not a BaseEntity
            // becomes null through the cast and fails.
            if (!target.IsSelected && target != source.Parent && CanHandleSourceNodeEntity(source.Model as BaseEntity))
            {
                dragStatus = ObtainDragStatusForValidDragDrop(string.Format(CultureInfo.CurrentCulture,
                                                                            TextResources.MoveEntity,
                                                                            source.Identifier, target.Identifier));
            }
            else
            {
                dragStatus = ObtainDragStatusForInvalidDragDrop(string.Format(CultureInfo.CurrentCulture,
                                                                              TextResources.MoveNotPossible,
                                                                              source.Identifier, target.Identifier));
            }
            return dragStatus;
        }

        internal static DragStatus GetDragStatusForMoveGridEntity(DragDropInformation dragDropInformation, ExplorerNodeViewModel source, ExplorerNodeViewModel target)
        {
            DragStatus dragStatus;
            // The list is built before the check, so both the valid and the invalid message name
            // the dragged items.
            string entitiesToMove = GetTooltipForGridEntities(dragDropInformation);
            // Unlike a node move, only a TopologyFolder source qualifies here, and the only target
            // rejected is the source node itself.
            if (target != source && CanHandleSourceGridEntity(source.Model as BaseEntity))
            {
                dragStatus = ObtainDragStatusForValidDragDrop(string.Format(CultureInfo.CurrentCulture,
                                                                            TextResources.MoveEntity,
                                                                            entitiesToMove, target.Identifier));
            }
            else
            {
                dragStatus = ObtainDragStatusForInvalidDragDrop(string.Format(CultureInfo.CurrentCulture,
                                                                              TextResources.MoveNotPossible,
                                                                              entitiesToMove, target.Identifier));
            }
            return dragStatus;
        }

        internal static DragStatus ObtainDragStatusForValidDragDrop(string tooltip)
        {
            // TrimEnd drops trailing whitespace, such as the final line break from
            // GetTooltipForGridEntities when the list ends the formatted text.
            return new DragStatus
            {
                DragDropValid = true,
                DropPosition = DragDropPosition.OnTarget,
                Effects = DragDropEffects.Move,
                Information = tooltip.TrimEnd(),
                ShowInformation = true,
                ShowInformationAsTooltip = true
            };
        }

        internal static DragStatus ObtainDragStatusForInvalidDragDrop(string tooltip)
        {
            return new DragStatus
            {
                DragDropValid = false,
                DropPosition = DragDropPosition.OnTarget,
                Effects = DragDropEffects.None,
                Information = tooltip.TrimEnd(),
                ShowInformation = true,
                ShowInformationAsTooltip = true
            };
        }

        internal static string GetTooltipForGridEntities(DragDropInformation dragDropInformation)
        {
            var dataContext = dragDropInformation.Data;
            var information = new System.Text.StringBuilder();
            if (dataContext != null)
            {
                // If there is no data object, or it holds no EntityMoveDragDropContext, the result
                // is an empty string.
                var context = dataContext.GetData(typeof(EntityMoveDragDropContext)) as EntityMoveDragDropContext;
                if (context != null)
                {
                    // Each item is cast to GridEntityViewModel, so an item of another type throws
                    // InvalidCastException. For items "P1" and "P2" the result is "P1", newline,
                    // "P2", newline.
                    foreach (GridEntityViewModel item in context.Items)
                    {
                        information.AppendLine(item.Identifier);
                    }
                }
            }
            return information.ToString();
        }


        internal static bool CanHandleSourceNodeEntity(BaseEntity sourceModel)
        {
            if (sourceModel is TopologyRootEntity || sourceModel is TopologyFolder)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The explorer node wins when both sources are given; the inner content's node identifier
        /// is used only when the explorer node is null. If both are null, the result is empty.
        /// </summary>
        internal static string GetSourceIdentifier(ExplorerNodeViewModel explorerNodeSource, InnerContentViewModel innerContentSource)
        {
            string sourceIdentifier;
            if (explorerNodeSource != null)
            {
                sourceIdentifier = explorerNodeSource.Identifier;
            }
            else if (innerContentSource != null)
            {
                sourceIdentifier = innerContentSource.NodeViewModel.Identifier;
            }
            else
            {
                sourceIdentifier = string.Empty;
            }
            return sourceIdentifier;
        }

        private static bool CanHandleSourceGridEntity(BaseEntity sourceModel)
        {
            if (sourceModel is TopologyFolder)
            {
                return true;
            }
            return false;
        }
    }
}
