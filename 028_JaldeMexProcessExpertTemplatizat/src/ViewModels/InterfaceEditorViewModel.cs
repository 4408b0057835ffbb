using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Command = JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Command;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.Controls;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Services;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.GraphStructure;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Factories;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents the interface editor.
    /// </summary>
    public class InterfaceEditorViewModel : BaseTemplateEditorViewModel, IContextualHelpProvider
    {
        #region --Public Properties--

        /// <summary>
        /// Gets the A role inspector view model.
        /// </summary>
        /// <value>The A role inspector view model.</value>
        [RaisePropertyChanged()]
        public InspectorViewModel InspectorRoleA { get; private set; }

        /// <summary>
        /// Gets the B role inspector view model.
        /// </summary>
        /// <value>The B role inspector view model.</value>
        [RaisePropertyChanged()]
        public InspectorViewModel InspectorRoleB { get; private set; }

        /// <summary>
        /// Gets the rule table for the A role.
        /// </summary>
        /// <value>The rule table for the A role.</value>
        [RaisePropertyChanged()]
        public RulesTableViewModel RuleTableRoleA { get; private set; }

        /// <summary>
        /// Gets the rule table for the B role.
        /// </summary>
        /// <value>The rule table for the B role.</value>
        [RaisePropertyChanged()]
        public RulesTableViewModel RuleTableRoleB { get; private set; }

        /// <summary>
        /// Gets the toolbox view model.
        /// </summary>
        /// <value>The toolbox view model.</value>
        [RaisePropertyChanged()]
        public ToolboxViewModel Toolbox { get; private set; }

        /// <summary>
        /// Gets the header view model.
        /// </summary>
        /// <value>The header view model.</value>
        [RaisePropertyChanged()]
        public InspectorViewModel Header { get; protected set; }

        #endregion

        #region --Constructors--

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceEditorViewModel"/> class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="mode">.</param>
        public InterfaceEditorViewModel(Reference sender, EditorMode mode)
            : base(sender, mode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceEditorViewModel"/> class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public InterfaceEditorViewModel(Reference sender)
            : base(sender)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceEditorViewModel"/> class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public InterfaceEditorViewModel(BaseTemplate sender) : base(sender)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceEditorViewModel"/> class.
        /// </summary>
        /// <param name="baseTemplate">The base template.</param>
        /// <param name="mode">.</param>
        public InterfaceEditorViewModel(BaseTemplate baseTemplate, EditorMode mode)
            : base(baseTemplate, mode)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceEditorViewModel"/> class.
        /// </summary>
        /// <param name="baseTemplate">The base template.</param>
        /// <param name="mode">.</param>
        /// <param name="parent">The parent editor.</param>
        public InterfaceEditorViewModel(BaseTemplate baseTemplate, EditorMode mode, BaseTemplateEditorViewModel parent)
            : base(baseTemplate, mode, parent)
        {
        }

        #endregion

        /// <summary>
        /// Called when [editor instantiated].
        /// </summary>
        protected override void OnEditorInstantiated()
        {
            base.OnEditorInstantiated();
            this.EditorName = Resources.Base.Strings.InterfaceEditor;

        }

        /// <summary>
        /// Called when [startup complete].
        /// </summary>
        protected override void OnStartupComplete()
        {
            base.OnStartupComplete();
            // Startup order matters: the rule tables must be bound before the inspectors are
            // reset, and the tools all exist by now because they were created in
            // GetToolsCollection.
            this.UpdateToolsOnStartup();
            // Both inspectors start on a placeholder in edit mode and empty otherwise, so that
            // nothing is shown before a port child is selected.
            this.UpdateInspector(true);
            this.UpdateInspector(false);

            // Focus is queued at background priority so that it runs after layout and the other
            // startup work already queued on the dispatcher.
            DispatchHelper.DispatcherQueueBackground(() => { this.Graph.Binder.BaseGraph.Focus(); });
        }

        /// <summary>
        /// Generates the view mode.
        /// </summary>
        /// <returns></returns>
        protected override BaseTemplateViewModel GenerateAggregateViewMode(BaseTemplate sender)
        {
            // The cast assumes this editor only ever holds an Interface; any other template type
            // throws InvalidCastException here.
            return new InterfaceViewModel((Interface)sender, this.Owner);
        }

        /// <summary>
        /// Generates the graph view mode.
        /// </summary>
        /// <returns></returns>
        protected override GraphBaseTemplateEditor GenerateGraphViewMode()
        {
            return new GraphInterfaceEditor(this.Aggregate, this.Owner);
        }

        /// <summary>
        /// Bindings the deleted.
        /// </summary>
        /// <param name="binding">The binding.</param>
        public override void BindingDeleted(Binding binding)
        {
            base.BindingDeleted(binding);
            // The inspectors are refreshed after the base class has processed the deletion, so
            // they see the model without the binding.
            this.UpdateInspectors(binding, false);
        }

        /// <summary>
        /// Bindings the added.
        /// </summary>
        /// <param name="binding">The binding.</param>
        public override void BindingAdded(Binding binding)
        {
            base.BindingAdded(binding);
            // The inspectors are refreshed after the base class has registered the binding.
            this.UpdateInspectors(binding, true);
        }

        /// <summary>
        /// Prepares the tool container.
        /// </summary>
        /// <returns></returns>
        protected override EditorTools PrepareToolContainer()
        {
            return new InterfaceEditorTools(this.BaseTemplateEditorContext);
        }

        /// <summary>
        /// Gets the tools collection.
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<IGraphicalTool> GetToolsCollection()
        {
            // The tool properties are assigned as side effects while the array is built, so they
            // stay null until the base class calls this method.
            var result = base.GetToolsCollection();
            var tools =
                new IGraphicalTool[]
                    {
                        //Toolbox
                        this.Toolbox = new ToolboxEditorViewModel(this.Owner) { IsPinned = true, AllowClose = false },

                        //Header
                        this.Header =
                            new InspectorViewModel(this.Owner)
                                {
                                    ToolName = Resources.Base.Strings.Header,
                                    Model = this.Aggregate,
                                    AllowEditCommands = false,
                                    IsPinned = true,
                                    AllowClose = false
                                },

                        //InspectorViewModelA
                        this.InspectorRoleA =
                            new InspectorViewModel(this.Owner)
                                {
                                    ToolName = Resources.Base.Strings.Elements,
                                    AllowEditCommands = true,
                                    IsPinned = true,
                                    AllowClose = false
                                },

                        //InspectorViewModelB
                        this.InspectorRoleB =
                            new InspectorViewModel(this.Owner)
                                {
                                    ToolName = Resources.Base.Strings.Elements,
                                    AllowEditCommands = true,
                                    IsPinned = true,
                                    AllowClose = false
                                },

                        this.RuleTableRoleA =
                            new RulesTableViewModel(this.Owner, RuleTableType.Role) { IsPinned = true, AllowClose = false },

                        this.RuleTableRoleB =
                            new RulesTableViewModel(this.Owner, RuleTableType.Role)
                            { IsPinned = true, AllowClose = false }
                    };

            // Union removes duplicates by equality, so a tool equal to one the base class already
            // returned appears only once.
            result = result.Union(tools);

            //Browser 
            if (this.Mode == EditorMode.Edit)
                result = result.Union(new IGraphicalTool[] { this.GetBrowserInstance() });

            return result;
        }

        /// <summary>
        /// Updates the tools on startup.
        /// </summary>
        protected override void UpdateToolsOnStartup()
        {
            // The interface keeps one rule table per role: index 0 holds role A and index 1 holds
            // role B. There must be at least two rule tables, otherwise this throws.
            this.RuleTableRoleA.RuleTable = this.Aggregate.Rules[0];
            this.RuleTableRoleB.RuleTable = this.Aggregate.Rules[1];
            base.UpdateToolsOnStartup();
        }

        /// <summary>
        /// Updates the tools on editor mode change.
        /// </summary>
        protected override void UpdateToolsOnEditorModeChange()
        {
            // A new browser instance is registered on every mode change, before the base class
            // updates the tool set.
            this.Tools.RegisterTool(this.GetBrowserInstance());
            base.UpdateToolsOnEditorModeChange();
            // Only an inspector that is empty or showing its placeholder after the mode change is
            // reset; one still showing a selected element keeps it.
            if (this.InspectorRoleA.Model == null || this.InspectorRoleA.Model is InspectorElementaryDummy) this.UpdateInspector(true);
            if (this.InspectorRoleB.Model == null || this.InspectorRoleB.Model is InspectorElementaryDummy) this.UpdateInspector(false);
        }

        /// <summary>
        /// Updates the inspectors.
        /// </summary>
        /// <param name="binding">The binding.</param>
        /// <param name="isNew">if set to <c>true</c> [is new].</param>
        public void UpdateInspectors(Binding binding, bool isNew)
        {
            var inspectors =
                new List<InspectorViewModel>
                {
                    this.InspectorRoleA,
                    this.InspectorRoleB
                };

            // Only inspectors that show one end of the changed binding are touched.
            foreach (var inspector in inspectors.Where(inspector => inspector.Model == binding.Source || inspector.Model == binding.Destination))
            {
                // When a binding is removed, an inspector that shows a Nested element, or an
                // Elementary element joined to another Elementary, goes back to its placeholder
                // instead of refreshing its content.
                if (!isNew)
                {
                    if (inspector.Model is Nested)
                    {
                        // The first entry in the list is role A, so the comparison turns the
                        // inspector back into the role flag.
                        this.UpdateInspector(inspectors.First().Equals(inspector));
                        continue;
                    }
                    if (inspector.Model is Elementary && binding.Source is Elementary && binding.Destination is Elementary)
                    {
                        this.UpdateInspector(inspectors.First().Equals(inspector));
                        continue;
                    }
                }
                // Added bindings, and removals that match neither case above, only refresh the
                // object that is shown.
                inspector.Owner.UpdateObject();
            }
        }

        /// <summary>
        /// Gets the browser instance.
        /// </summary>
        /// <returns></returns>
        protected internal override BrowserViewModel GetBrowserInstance()
        {
            return new BrowserViewModel(this.Owner) { IsPinned = false, AllowClose = false };
        }

        /// <summary>
        /// Called when [inspector exception].
        /// </summary>
        /// <param name="sender">The sender.</param>
        internal override void OnInspectorException(InspectorItemViewModel sender)
        {
            // The inspector whose owner raised the exception is reset; any sender that does not
            // belong to role A resets role B.
            this.UpdateInspector(this.InspectorRoleA.Owner.Equals(sender));
        }

        /// <summary>
        /// Updates the inspector.
        /// </summary>
        /// <param name="isRoleA">if set to <c>true</c> [is role A].</param>
        public void UpdateInspector(bool isRoleA)
        {
            if (isRoleA)
            {
                // In edit mode the placeholder lets the user create elements; in any other mode
                // the inspector is left empty. Only the role A placeholder carries IsRoleA.
                this.InspectorRoleA.Model = this.Mode == EditorMode.Edit
                                                ? new InspectorElementaryDummy { IsRoleA = true }
                                                : null;
                return;
            }
            this.InspectorRoleB.Model = this.Mode == EditorMode.Edit ? new InspectorElementaryDummy() : null;
        }

        /// <summary>
        /// Updates the inspector.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="isRoleA">if set to <c>true</c> [is role A].</param>
        public void UpdateInspector(Entity child, bool isRoleA)
        {
            (isRoleA ? this.InspectorRoleA : this.InspectorRoleB).Model = child;
        }

        /// <summary>
        /// Called when [selection changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        public override void OnSelectionChanged(GraphObject sender)
        {
            base.OnSelectionChanged(sender);
            //ShowElement in Inspector
            var portChild = sender as IPortChild;
            if (portChild != null)
            {
                if (portChild.IsSelected)
                {
                    // Selecting a port child shows its model in the inspector for its own side;
                    // deselecting it resets that side to its placeholder.
                    this.UpdateInspector((JaldeMex.ProcessExpert.Data.Entity)portChild.Model, portChild.IsPortA);
                }
                else
                {
                    this.UpdateInspector(portChild.IsPortA);
                }
            }
        }

        /// <summary>
        /// Determines whether [can change always] [the specified source].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>
        /// 	<c>true</c> if [can change always] [the specified source]; otherwise, <c>false</c>.
        /// </returns>
        internal bool CanChangeAlways(IRulableViewModel source)
        {
            // The value is true when either role's rule table has an entry for the source.
            return this.RuleTableRoleA[source] != null || this.RuleTableRoleB[source] != null;
        }

        #region --Cleanup--

        /// <summary>
        /// Depending on the concrete implementation this method will be called when the managed resources should be cleaned.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Only Header is set to null after it is disposed; the other tools keep their
            // references to disposed objects.
            if (this.Header != null)
            {
                this.Header.Dispose();
                this.Header = null;
            }
            if (this.Toolbox != null)
            {
                this.Toolbox.Dispose();
            }
            if (this.RuleTableRoleA != null)
            {
                this.RuleTableRoleA.Dispose();
            }
            if (this.RuleTableRoleB != null)
            {
                this.RuleTableRoleB.Dispose();
            }

            if (this.InspectorRoleA != null)
            {
                this.InspectorRoleA.Dispose();
            }

            if (this.InspectorRoleB != null)
            {
                this.InspectorRoleB.Dispose();
            }
            base.CleanUpmanagedResources();
        }

        #endregion

        protected override void MouseBinding(object parameter)
        {
            var selectedList = new List<Entity>();
            // The casts assume that each inspector owner's model is an Entity.
            if (this.InspectorRoleA.Owner != null) selectedList.Add((Entity) this.InspectorRoleA.Owner.Model);
            if (this.InspectorRoleB.Owner != null) selectedList.Add((Entity) this.InspectorRoleB.Owner.Model);
            // A mouse binding clears the selection of every selected elementary or nested graph
            // node. The list of inspected entities is built but never read.
            var graphObjects = this.Graph.Factories.GetEntitiesViewModel().Where(e => e.IsSelected && (e is GraphElementaryViewModel || e is GraphNestedViewModel));
            foreach (var graphObject in graphObjects)
            {
                graphObject.IsSelected = false;
            }
        }

        #region --IContextualHelpProvider members--

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            HelpContext result = null;

            var source = item.OriginalSource as FrameworkElement;
            if (source != null)
            {
                // Clicks on the canvas or on graph objects open help for the template being
                // edited, identified by its identifier and version.
                if (source.DataContext is GraphObject || source.DataContext is GraphInterfaceEditor) {
                    result = new HelpContext(Original.Identifier, true, Original.Version.ToString());
                }
            }

            if (result == null)
            {
                source = item.Source as FrameworkElement;
                if (source != null && source.DataContext is InterfaceEditorViewModel)
                {
                    var rulesTableEditor = source.DataContext as InterfaceEditorViewModel;
                    // Help is chosen by matching the name of the active child editor; the strings
                    // must match those names exactly.
                    if (rulesTableEditor.ChildEditorName == "InterfaceRulesEditorViewModel")
                    {
                        result = new HelpContext("GT.IE.InterfaceEditorForRoleA", false, string.Empty);
                    }

                    if (rulesTableEditor.ChildEditorName == "BrowserViewModel")
                    {
                        result = new HelpContext("GT.IE.TemplateBrowserPane", false, string.Empty);
                    }
                }
            }

            if (result == null)
            {
                // If nothing more specific matched, the general help topic for the interface
                // editor is used.
                result = new HelpContext("GT.InterfaceEditor", false, string.Empty);
            }

            return result;
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This provider answers only when no help item has been chosen yet.
            return item.HelpItem == null;
        }

        #endregion
    }
}
