namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using JaldeMex.ProcessExpert.BaseLib.Context;
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Objects;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Messaging;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Utilities.WPF;
    using Strings = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;

    /// <summary>
    /// An abstract reference template editor
    /// </summary>
    public abstract class TemplateEditorViewModel : BaseTemplateEditorViewModel
    {
        /// <summary>
        /// Gets the strongly typed context instance
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public new BaseTemplateEditorContext Context => (BaseTemplateEditorContext)((IContextProvider)base.Owner)?.ContextInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateEditorViewModel" /> class
        /// </summary>
        /// <param name="sender">The template instance</param>
        /// <param name="mode">The editor mode</param>
        protected TemplateEditorViewModel(Reference sender, EditorMode mode)
            : base(sender, mode)
        {
            // nothing to do here
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateEditorViewModel" /> class
        /// </summary>
        /// <param name="sender">The template instance</param>
        protected TemplateEditorViewModel(Reference sender)
            : base(sender)
        {
            // nothing to do here
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateEditorViewModel" /> class
        /// </summary>
        /// <param name="sender">The template instance</param>
        protected TemplateEditorViewModel(BaseTemplate sender)
            : base(sender)
        {
            // nothing to do here
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateEditorViewModel" /> class
        /// </summary>
        /// <param name="baseTemplate">The template instance</param>
        /// <param name="mode">The editor mode</param>
        protected TemplateEditorViewModel(BaseTemplate baseTemplate, EditorMode mode)
            : base(baseTemplate, mode)
        {
            // nothing to do here
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateEditorViewModel" /> class
        /// </summary>
        /// <param name="baseTemplate">The template instance</param>
        /// <param name="mode">The editor mode</param>
        /// <param name="parent">The parent view model</param>
        protected TemplateEditorViewModel(BaseTemplate baseTemplate, EditorMode mode, BaseTemplateEditorViewModel parent)
            : base(baseTemplate, mode, parent)
        {
            // nothing to do here
        }

        /// <summary>
        /// The first/initial layout execution of the attached behavior (if exists) of the layout is finished
        /// </summary>
        protected internal override void FirstLayoutExecuted()
        {
            // update context properties for the first time.
            this.Context.Properties((Entity)Aggregate, true);

            // Deferred to background priority so tool setup and focus run after the current layout
            // work has been processed.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                // Tools are updated first so the outline tool is registered before it is looked
                // up.
                UpdateToolsOnStartup();
                // The outline tool may be absent, so it is selected only when it is found.
                var documentOutlineViewModel = this.Context?.GetTool(typeof(DocumentOutlineViewModel));
                if (documentOutlineViewModel != null)
                {
                    documentOutlineViewModel.IsToolSelected = true;
                }

                // Focusing the underlying graph control gives the canvas keyboard input once
                // startup is done.
                if (this.Context.Editor != null)
                {
                    ((UIElement)((YDefaultGraphBinder)this.Context.Editor.Graph.Binder).BaseGraph).Focus();
                }
            });
        }

        /// <summary>
        /// Called when view model is ready and startup is completed
        /// </summary>
        protected override void OnStartupComplete()
        {
            // Layout is allowed only after base startup completes, so no layout runs on a
            // half-initialized graph.
            base.OnStartupComplete();
            this.Graph.AllowLayout = true;
        }

        /// <summary>
        /// Prepares the tool container object
        /// </summary>
        /// <returns>OUT - tool container</returns>
        protected override EditorTools PrepareToolContainer() => new TemplateEditorTools(this.BaseTemplateEditorContext);

        /// <summary>
        /// Gets the tools collection
        /// </summary>
        /// <returns>
        /// OUT - tools collection
        /// </returns>
        protected override IEnumerable<IGraphicalTool> GetToolsCollection()
        {
            // Union drops duplicates, so a tool the base collection already holds is not added
            // twice.
            var tools = base.GetToolsCollection()
                .Union(
                    new IGraphicalTool[]
                    {
                        new DocumentOutlineViewModel(base.Owner),
                        new ToolboxEditorViewModel(base.Owner) { IsPinned = true, AllowClose = true },
                        new InspectorViewModel(base.Owner) { IsPinned = true, ToolName = Strings.Properties },
                        new RulesTableViewModel(base.Owner, RuleTableType.Interface) { ToolName = Strings.InterfaceRules, IsPinned = true, AllowClose = true }
                    });

            // The browser pane is added only in edit mode; other modes get the base tools plus the
            // four panes above.
            if (Mode == EditorMode.Edit)
            {
                // Union is lazy, so this appends without building the sequence until it is
                // enumerated.
                tools = tools.Union(new IGraphicalTool[] { GetBrowserInstance() });
            }

            return tools;
        }

        /// <summary>
        /// Updates the toolbars on editor mode change.
        /// </summary>
        protected override void UpdateToolsOnEditorModeChange()
        {
            // The browser is registered on every mode change, so it is available when switching
            // into edit mode.
            Tools.RegisterTool(GetBrowserInstance());

            // call the base method for show/hide toolboxEditor and documentOutlineView
            // it has to be kept in that call, because we need to call the show/hide after changing the mode
            var selectedTools = Tools.Collection.Where(t => t.IsToolSelected).ToList();
            // The selected tools are captured before the base call, because showing or hiding
            // tools there can clear their selection.
            base.UpdateToolsOnEditorModeChange();

            // Tools that were selected before the mode change are reselected so the user's active
            // panes stay active.
            foreach (var item in selectedTools)
            {
                item.IsToolSelected = true;
            }
        }

        /// <summary>
        /// Updates the property inspector.
        /// </summary>
        /// <param name="sender">The sender.</param>
        private void UpdatePropertyInspector(GraphObject sender)
        {
            // When nothing is selected, the inspector falls back to the whole aggregate entity.
            if (!sender.IsSelected && SelectionStack.Count == 0)
            {
                this.Context.Properties((Entity)Aggregate);
                return;
            }

            // Multi-selection mode is on only for two or more selected items.
            this.Context.EditorWithMultiSelection(SelectionStack.Count > 1);

            // first check if only one element is selected and get its entity
            if (SelectionStack.Count == 1)
            {
                // With exactly one item selected, the inspector shows that item's entity; the last
                // entry in the stack is the only one.
                this.Context.Properties((Entity)SelectionStack.Last().Model);
            }

            // Set when a multi-selection is widened to the expected elements, which then skips the
            // single-select clearing.
            var selectAll = false;

            // If more than one element is selected and if that element has combined input or output. Select All the remaining elements
            if (SelectionStack.Count > 1 && this.Context.expectedGraphElements.Count > 0)
            {
                // Every item in the stack is reselected so that elements with combined input or
                // output stay selected together.
                foreach (var selection in SelectionStack)
                {
                    selection.IsSelected = true;
                }

                selectAll = true;
            }

            // Without this guard, the clearing step would undo the group selection just made.
            if (!selectAll)
            {
                UpdateSelection(sender);
            }
        }

        /// <summary>
        /// Updates the selection
        /// </summary>
        /// <param name="sender">The sender object.</param>
        private void UpdateSelection(GraphObject sender)
        {
            // check if control key is not pressed, then deselect all views that are selected
            if (sender.IsSelected && Keyboard.Modifiers != ModifierKeys.Control && !this.Context.Editor.IsSelectFromMenuActive)
            {
                // deselect all other selected elements in graph
                foreach (var selected in this.Graph.Factories.GetEntitiesViewModel()
                                             .Where(e => e != null && e.Model != null &&
                                                         !e.Equals(sender) &&
                                                         !e.Model.Equals(sender.Model) && e.IsSelected))
                {
                    // Other graph entities are cleared unless they share the sender's model or are
                    // the sender itself.
                    selected.IsSelected = false;
                }
                
                // Deselect all the other view models that are selected
                var selection = SelectionStack.Where(e => !e.Equals(sender));
                if (selection.Any())
                {
                    // The lazy query is copied into a list first, because clearing IsSelected can
                    // change the selection stack while it is being enumerated.
                    var list = new List<GraphObject>();
                    list.AddRange(selection);
                    foreach (var item in list)
                    {
                        item.IsSelected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Called when [selection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        public override void OnSelectionChanged(GraphObject sender)
        {
            // The base handler runs first so the selection stack is current before the inspector
            // reads it.
            base.OnSelectionChanged(sender);
            UpdatePropertyInspector(sender);
        }
    }
}
