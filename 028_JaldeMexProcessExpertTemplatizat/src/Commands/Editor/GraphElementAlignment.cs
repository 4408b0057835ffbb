/*
 * Shared base for the four edge-alignment commands. Initialize resolves the templatization graph
 * control and the node control of the last selected target, a subclass sets Alignment, and Handle
 * passes that node to the matching Align*Edges method. The command is hidden in an interface
 * editor, for a single GraphElementViewModel target and when the selection holds deferred view
 * models. It is enabled only when the graph offers an alignment element other than its anchor.
 */
using System;
using System.Linq;
using System.ComponentModel;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Properties;



namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public abstract class GraphElementAlignment : EditorMultiCommand
    {
        protected NodeAlignment Alignment { get; set; }

        protected YGraphTemplatizationControl Editor { get; set; }
        protected YNodeControlBase Node { get; set; }
        public override void Initialize()
        {
            IsEditCommand = true;
            // The cast requires the binder to be a YDefaultGraphBinder whose BaseGraph is a
            // YGraphTemplatizationControl.
            Editor = (YGraphTemplatizationControl)((YDefaultGraphBinder)Context.Graph.Binder).BaseGraph;
            // The last entry of AllTargets is looked up in NodeMapper to pick the node passed to
            // the align methods. When Target is not a GraphObject, Node stays null.
            Node =  Target is GraphObject ? Editor.BaseTemplateEditorBinder.NodeMapper[AllTargets.Last()] : null;
        }

        protected override void Handle()
        {
            // Alignment values other than the four listed fall through with no action.
            switch (Alignment)
            {
                case NodeAlignment.Left:
                    Editor.AlignLeftEdges(Node);
                    break;
                case NodeAlignment.Top:
                    Editor.AlignTopEdges(Node);
                    break;
                case NodeAlignment.Right:
                    Editor.AlignRightEdges(Node);
                    break;
                case NodeAlignment.Bottom:
                    Editor.AlignBottomEdges(Node);
                    break;
            }
        }
        public override void ValidateVisibility()
        {
            if(Editor.BaseTemplateEditorBinder.Editor.Context.Editor is InterfaceEditorViewModel) 
            {
                IsVisible = false;
            }
            else
            {
                if (Node != null)
                {
                    IsVisible = AllTargets.Count > 1;
                }
                else
                {
                    base.ValidateVisibility();
                }
            }
            // These checks run after the branch above and can only turn IsVisible off. For
            // example, three targets with a non-null Node first give true, then false if any of
            // them is a GraphDeferredPortViewModel.
            if (AllTargets.Count > 0)
            {
               
                if (AllTargets.Count == 1 && AllTargets[0] is GraphElementViewModel)
                {
                    IsVisible = false;                                     
                }
                if(AllTargets.Count > 1)
                {
                    SetVisibilityForAllTargets();
                }

            }
           
        }
        private void SetVisibilityForAllTargets()
        {
            foreach(var target in AllTargets)
            {
                if(target is GraphDeferredSelectionViewModel || target is GraphDeferredParameterViewModel || target is GraphDeferredPortViewModel)
                {
                    IsVisible = false;
                }
            }
        }
        protected virtual bool AlignmentIsApplicable()
        {
            object anchor;
            // True only if some allowed element differs from the returned anchor. An empty list,
            // or one holding just the anchor, leaves the command disabled.
            return Context.Graph.GetAllowedAlignmentElements(out anchor).Any(p => !p.Equals(anchor));
        }
        protected override bool CanExecuteEditorCommand()
        {
            return AlignmentIsApplicable() && base.CanExecuteEditorCommand();
        }
    }
}
