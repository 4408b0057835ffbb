/*
 * Resolves, for a graph element, the first binding of its entity view model through the context's
 * factories, and from that binding's destination derives a relative path, an owning block or a
 * member view model. Each resolver uses the same lookup, so they agree on which binding counts
 * when several exist. The two Can predicates back auto-bounded members. One decides whether an
 * auto-bounded object may be created. The other gates binding optimization on a magnetic source
 * and a source view that is not simplified.
 */
using System;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public static class AutoBoundedExtension
    {
        /// <summary>
        /// Joins the owning block's identifier to the relative path with no separator. When no
        /// block is found the block part is empty, so the result is just the relative path or the
        /// not-found text.
        /// </summary>
        public static string GetRelativePathWithBlockIdentifier(Element sender, BaseTemplateEditorContext context)
        {
            var block = GetRelativeBlock(sender, context);
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}", block != null ? block.Identifier : string.Empty, GetRelativePath(sender, context));
        }

        public static string GetRelativePath(Element sender, BaseTemplateEditorContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Returned unchanged when the sender has no entity view model, so callers get this
            // text rather than null.
            var memberPath = "Cannot find relative path";
            var entityViewModel = context.Graph.Factories.GetEntityViewModel(sender);

            if (entityViewModel != null)
            {
                var binding = context.Graph.Factories.GetBindings(entityViewModel).FirstOrDefault();
                // With no binding the sender's own identifier is used. Otherwise the destination
                // must be a Member, or the cast throws InvalidCastException.
                memberPath = binding == null ? sender.Identifier : ((Member)binding.Destination).GetRelativePath();
            }

            return memberPath;
        }

        /// <summary>
        /// Uses the same lookup as GetRelativePath but yields the destination member's owner. It
        /// returns null when there is no view model or no binding.
        /// </summary>
        public static Element GetRelativeBlock(Entity sender, BaseTemplateEditorContext context)
        {
            Element blockPath = null;
            var entityViewModel = context.Graph.Factories.GetEntityViewModel(sender);

            if (entityViewModel != null)
            {
                var binding = context.Graph.Factories.GetBindings(entityViewModel).FirstOrDefault();
                blockPath = binding == null ? null : ((Member)binding.Destination).Owner;
            }

            return blockPath;
        }


        /// <summary>
        /// Returns the first binding's destination view model only when it is a
        /// GraphMemberViewModel; any other type yields null.
        /// </summary>
        public static GraphMemberViewModel GetRelativeMember(this Entity sender,BaseTemplateEditorContext context)
        {
            GraphMemberViewModel graphMember = null;
            var entityViewModel = context.Graph.Factories.GetEntityViewModel(sender);

            if (entityViewModel != null)
            {
                var binding = context.Graph.Factories.GetBindings(entityViewModel).FirstOrDefault();
                graphMember = binding == null ? null : binding.DestinationViewModel as GraphMemberViewModel;
            }

            return graphMember;
        }


        /// <summary>
        /// Notifies the editor under the BlockOptimized key for the owning block; nothing is raised
        /// when no block is bound.
        /// </summary>
        public static void OptimizedBlockChange(this Element sender, BaseTemplateEditorContext context)
        {
            Element blockPath = GetRelativeBlock(sender, context);

            if (blockPath != null)
            {
                context.Editor.ObjectUpdated(blockPath, "BlockOptimized");
            }
        }


        /// <summary>
        /// Creation is allowed only for non-public members that are not already the destination of
        /// one of their own bindings.
        /// </summary>
        public static bool CanCreateAutoBoundedObject(IAutoBoundedMember sender)
        {
            return sender.Direction != DirectionType.Public
                   && !sender.GetBindings().Any(b => b.DestinationViewModel.Equals(sender));
        }

        public static bool CanOptimizeBindings(IAutoBoundedMember sender)
        {
            bool canOptimize = false;

            if (sender.HasBindings && sender.Direction != DirectionType.Public)
            {
                var magneticBinding = sender.GetBindings().FirstOrDefault(b => b.DestinationViewModel == sender);

                if (IsMagneticBinding(magneticBinding))
                {
                    var sourceEditor = magneticBinding.Context as BaseTemplateEditorContext;

                    // A binding context that is not a template editor leaves the base graph null,
                    // which counts as not simplified and permits optimization.
                    YBaseGraph sourceBaseGraph = sourceEditor != null ? ((YDefaultGraphBinder)sourceEditor.Graph.Binder).BaseGraph : null;

                    if ((sourceBaseGraph != null) && (sourceBaseGraph.ContentManager.IsViewSimplified))
                    {
                        canOptimize = false;
                    }
                    else
                    {
                        canOptimize = true;
                    }
                }

            }
            return canOptimize;
        }

        /// <summary>
        /// A binding is magnetic when its source is an IGraphicalMagnetic whose position is not
        /// automatic and which is the source of exactly one of its bindings. For example, a
        /// magnetic source feeding two bindings gives a count of 2 and is rejected.
        /// </summary>
        private static bool IsMagneticBinding(GraphBindingViewModel binding)
        {
            if ((binding != null) && (binding.SourceViewModel is IGraphicalMagnetic))
            {
                return !((IGraphicalMagnetic)binding.SourceViewModel).Position.Auto && ((IGraphicalMagnetic)binding.SourceViewModel).GetBindings().Count(b => b.SourceViewModel == binding.SourceViewModel) == 1;
            }
            
            return false;
        }
    }
}
