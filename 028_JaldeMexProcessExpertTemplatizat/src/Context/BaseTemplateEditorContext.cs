/*
 * Drives the command round trips of a graph template editor: it sends template commands (update,
 * paste, clone, copy, export) and mirrors the returned model changes into the graph view. Commands
 * go through ExecuteExpectedCommand or Update, which lock the frame and pause graph layout. The
 * chosen result handler deletes obsolete objects, adds expected elements and bindings, and then
 * waits for the binder's post-registration hooks. Once both waiting flags are cleared,
 * OnExpectedCommandCompleted reloads deferred parameters, selects the new elements, resumes
 * layout, unlocks the frame unless a callback is pending, and finally runs
 * ExpectedCommandCallbackInvoke. It also keeps a registry of graph dependency objects, which it
 * notifies when a model code or that model's bindings change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Editor;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.ElementToolbar;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Utilities.WPF;
using Binding = JaldeMex.ProcessExpert.Templatization.Binding;
using Clone = JaldeMex.ProcessExpert.Templatization.Commands.Generic.Clone;
using Paste = JaldeMex.ProcessExpert.Templatization.Commands.Generic.Paste;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    using Application = System.Windows.Application;
    /// <summary>
    /// This class allows us to define specific operations, potentially used by this services view editors
    /// i.e. open usages, export, contextual help ...
    /// </summary>
    /// <seealso cref="TemplatizationContext" />
    public class BaseTemplateEditorContext : TemplatizationContext
    {
        #region Fields

        /// <summary>
        /// Holds one pending completion callback, already bound to its parameters. A later
        /// ExecuteExpectedCommand with a callback replaces it, and ExpectedCommandCallbackInvoke
        /// runs it once and then clears it. While it is set, the completion paths leave the frame
        /// lock in place.
        /// </summary>
        private Action<CommandInvocation> lastExpectedCallback;

        /// <summary>
        /// True while expected elements have been handed to the graph but the binder has not yet
        /// reported them registered; set in the result handlers and cleared by
        /// GraphExpectedElementsChanged.
        /// </summary>
        private bool waitingElements;

        /// <summary>
        /// Same role for bindings, cleared by GraphExpectedBindingsChanged; the graph resumes only
        /// when both flags are false.
        /// </summary>
        private bool waitingBindings;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the reference template.
        /// </summary>
        /// <value>The reference template.</value>
        public BaseTemplate BaseTemplate
        {
            // Hard cast, so an aggregate of another type throws InvalidCastException rather than
            // yielding null.
            get { return (BaseTemplate) Aggregate; }
        }

        public BaseTemplateViewModel AggregateViewModel
        {
            get { return Editor.AggregateViewModel; }
        }

        /// <summary>
        /// Gets the template editor.
        /// </summary>
        /// <value>The template editor.</value>
        public BaseTemplateEditorViewModel Editor
        {
            // Null when there is no view frame or its content is null; content of any other type
            // makes the cast throw.
            get { return (BaseTemplateEditorViewModel) ViewFrame?.Content; }
        }

        /// <summary>
        /// Gets the <see cref="T:GraphTemplateEditor"/> view instance.
        /// </summary>
        /// <value>The graph template editor.</value>
        public GraphBaseTemplateEditor Graph
        {
            // Null whenever no editor is loaded, so callers that may run without an editor must
            // handle a null graph.
            get
            {
                if (Editor != null)
                {
                    return Editor.LogicGraph;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the binding source cached.
        /// </summary>
        /// <value>The binding source cached.</value>
        public ViewModelBase BindingSourceCached { get; set; }

        /// <summary>
        /// Gets or sets the binding destination cached.
        /// </summary>
        /// <value>The binding destination cached.</value>
        public ViewModelBase BindingDestinationCached { get; set; }

        /// <summary>
        /// Gets or sets the last binding created.
        /// </summary>
        /// <value>The last binding created.</value>
        public GraphDummyBindingViewModel LastBindingCreated { get; set; }

        /// <summary>
        /// Gets the graph dependency objects.
        /// </summary>
        /// <value>The graph dependency objects.</value>
        private readonly Dictionary<IGraphDependencyObject, List<string>> graphDependencyObjects = new Dictionary<IGraphDependencyObject, List<string>>();

        /// <summary>
        /// Gets the expected graph elements.
        /// </summary>
        /// <value>The expected graph elements.</value>
        public List<GraphObject> expectedGraphElements { get; private set; } = new List<GraphObject>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BaseTemplateEditorContext"/> class.
        /// </summary>
        /// <param name="viewFrame">The view frame.</param>
        public BaseTemplateEditorContext(IViewFrame viewFrame) : base(viewFrame)
        {
        }

        #endregion

        #region Methods

        #region QueryInvokation

        /// <summary>
        /// Searches the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public override void Search(Entity sender)
        {
            // Maps the model entity to its graph view model; entities with no graph representation
            // are ignored.
            var element = Graph.Factories.GetEntityViewModel(sender);

            if (element != null)
            {
                Graph.BringElementIntoView(element);
            }
        }

        /// <summary>
        /// Objects the updated.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="code">The code.</param>
        public void ObjectUpdated(Entity model, string code)
        {
            // Notifies each registered dependency object whose model equals the given entity and
            // which subscribed to this code. ToList snapshots the matches, so a handler that
            // registers or unregisters objects does not disturb the dictionary while it is being
            // enumerated.
            graphDependencyObjects
                .Where(d => d.Key.Model.Equals(model) && d.Value.Contains(code))
                .ToList()
                .ForEach(i => { i.Key.OnModelCodeChanged(code); });
        }

        /// <summary>
        /// Purges the binding destination cached.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void PurgeBindingDestinationCached(object sender)
        {
            // Reference comparison: the cache is cleared only when the sender is the very model
            // object held by the cached view model.
            if (BindingDestinationCached != null && sender == BindingDestinationCached.Model)
            {
                BindingDestinationCached = null;
            }
        }

        /// <summary>
        /// Purges the last binding created.
        /// </summary>
        /// <param name="binding">The binding.</param>
        protected void PurgeLastCreatedBinding(Binding binding)
        {
            // When the binding just reported matches the placeholder edge drawn in the graph, a
            // selection step is queued to run once the binder registers the real edge.
            if (LastBindingCreated != null && LastBindingCreated.IsDummyOf(binding))
            {
                Editor.Graph.Binder.PostBindingsRegistered.Add(GraphEdgeCreatedChanged);
            }
        }

        /// <summary>
        /// Graphs the edge created changed.
        /// </summary>
        /// <param name="collection">The collection.</param>
        private void GraphEdgeCreatedChanged(IEnumerable<GraphObject> collection)
        {
            // Only the first registered object is considered; if it is not a binding view model,
            // nothing is selected and LastBindingCreated stays set.
            var edgeViewModel = collection.FirstOrDefault() as GraphBindingViewModel;
            if (edgeViewModel == null)
            {
                return;
            }

            // The existing element and binding selection is cleared first, so the new edge ends up
            // as the only selected binding.
            Editor.CleanSelection();
            Graph.Binder.CleanBindingSelection();
            Graph.Binder.SelectBinding(edgeViewModel);
            // Cleared only after the real edge has been selected.
            LastBindingCreated = null;
        }

        /// <summary>
        /// Bindingses the updated.
        /// </summary>
        /// <param name="binding">The binding.</param>
        public void BindingsUpdated(Binding binding)
        {
            // Cache purging runs before notification, so listeners reacting to "BindingsUpdated"
            // no longer see a cached destination that was this binding's destination.
            PurgeBindingDestinationCached(binding.Destination);
            PurgeLastCreatedBinding(binding);

            // Both ends are notified: any object whose model is either the source or the
            // destination, and which registered the "BindingsUpdated" code, gets
            // OnModelCodeChanged with that code.
            graphDependencyObjects
                .Where(d => (d.Key.Model.Equals(binding.Source) || d.Key.Model.Equals(binding.Destination)) && d.Value.Contains("BindingsUpdated"))
                .ToList()
                .ForEach(i => { i.Key.OnModelCodeChanged("BindingsUpdated"); });
        }

        /// <summary>
        /// Registers the binding dependency object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="codes">The codes.</param>
        public void RegisterBindingDependencyObject(IGraphDependencyObject sender, List<string> codes)
        {
            // A duplicate registration is ignored and the first code list stays in force, so
            // changing an object's codes requires unregistering it first.
            if (!graphDependencyObjects.ContainsKey(sender))
            {
                graphDependencyObjects.Add(sender, codes);
            }
        }

        /// <summary>
        /// Unregisters the binding dependency object.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void UnregisterBindingDependencyObject(IGraphDependencyObject sender)
        {
            // Removing an object that was never registered does nothing, because Dictionary.Remove
            // simply returns false.
            graphDependencyObjects.Remove(sender);
        }

        /// <summary>
        /// Displays the element properties.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void Properties(Entity sender)
        {
            // Without force, properties are shown only if an inspector tool is already open.
            Properties(sender, false);
        }

        /// <summary>
        /// Displays the element properties.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="force">To avoid opening the properties window if it is closed.</param>
        public void Properties(Entity sender, bool force)
        {
            // Looks up an existing inspector; a new pinned one is created only when none exists
            // and force is set. Example: force false and no inspector gives a null tool, and the
            // method returns without doing anything.
            var tool = GetTool(typeof(InspectorViewModel)) ??
                       (force ? new InspectorViewModel(ViewFrame) {IsPinned = true, ToolName = Strings.Properties} : null);

            if (tool == null)
            {
                return;
            }

            // Forcing also brings the tool forward or opens it in the editor, even when it already
            // existed.
            if (force)
            {
                Editor.SelectOrOpenTool(tool);
            }

            // A null sender leaves the inspector's current model unchanged rather than clearing
            // it.
            if (sender != null)
            {
                ((InspectorViewModel) tool).Model = sender;
            }
        }

        /// <summary>
        /// Editors the with multi selection of binding.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void EditorWithMultiSelection(bool value)
        {
            // Does nothing when no inspector is open.
            var tool = GetTool(typeof(InspectorViewModel));

            if (tool != null)
            {
                ((InspectorViewModel) tool).EditorWithMultiSelection = value;
            }
        }

        /// <summary>
        /// Invokes the other template usages.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public override void Usages(BaseTemplate sender)
        {
            // Usages are looked up for the editor's original template, with the sender passed as
            // the second argument to the base overload.
            Usages(Editor.Original, sender);
        }

        public override void Taxonomy(BaseTemplate sender)
        {
            // When the sender is the edited template itself, it is passed alone with a null second
            // argument; otherwise the edited template goes first and the sender second.
            if (sender.Equals(Editor.Aggregate))
            {
                Taxonomy(sender, null);
                return;
            }

            Taxonomy(Editor.Aggregate, sender);
        }

        #endregion

        #region CommandInvokation

        /// <summary>
        /// Updates the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void Update(IViewModel sender, BaseTemplate reference, RoleType roleType)
        {
            // The frame stays locked and the layout paused until the result handler finishes;
            // OnAffectedBindingsCommandExecuted and the completion path release them.
            ViewFrame.LockUnlock(new FrameContentLock());

            Editor.Graph.PauseLayout(false);
            // The auto-deferred setting is read at call time and travels with the command.
            var isAutoDeferred =Helper.GetAutoDeferredSettings();
            // Routed through OnAffectedBindingsCommandExecuted, so obsolete objects are removed
            // from the graph before the expected ones are added. The sender also serves as
            // feedback handler when it implements IFeedbackHandler.
            ExecuteWithFeedback(sender as IFeedbackHandler, new UpdateElement { Target = sender.Model, Reference = reference, RoleType = roleType, IsAutoDeferred = isAutoDeferred}, OnAffectedBindingsCommandExecuted, sender);
        }

        /// <summary>
        /// Updates the elements.
        /// </summary>
        /// <param name="elements">The elements.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="roleType">Type of the role.</param>
        /// <param name="updateFromChild">if set to <c>true</c> [update from child].</param>
        public void UpdateElements(List<IViewModel> elements, BaseTemplate reference, RoleType roleType, bool updateFromChild = false)
        {
            // Lock and pause happen before the guard below, which is why the else branch has to
            // undo them.
            ViewFrame.LockUnlock(new FrameContentLock());

            Editor.Graph.PauseLayout(false);

            // The first element stands in as feedback handler and as the handler's parameter for
            // the whole batch; it is null for an empty list.
            var firstAllTarget = elements.FirstOrDefault();
            // The command carries the models, not the view models, as its targets.
            var allTargets = elements.Select(item => (object) item.Model).ToList();

            // Nothing runs unless updateFromChild is set and at least one element is given; when
            // nothing runs, the layout is resumed and the frame is unlocked again.
            if (allTargets.Any() && updateFromChild)
            {
                var isAutoDeferred = Helper.GetAutoDeferredSettings();

                // Unlike Update, the models go into AllTargets and Target is not set.
                ExecuteWithFeedback(firstAllTarget as IFeedbackHandler, new UpdateElement { AllTargets = allTargets, Reference = reference, RoleType = roleType, IsAutoDeferred = isAutoDeferred},
                    OnAffectedBindingsCommandExecuted, firstAllTarget);
            }
            else
            {
                Editor.Graph.ResumeLayout();
                ViewFrame.LockUnlock(null);
            }
        }

        /// <summary>
        /// Updates the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void Update(IViewModel sender, BaseTemplate reference)
        {
            Update(sender, reference, RoleType.NONE);
        }

        /// <summary>
        /// Exports this instance.
        /// </summary>
        public void ExportCurrent()
        {
            // Confirmation is needed only when there are unsaved changes and the editor is in edit
            // mode; in any other state the original is exported directly.
            if (BaseTemplate.IsModified && Editor.Mode == EditorMode.Edit)
            {
                if (ShowMessageBlockingAll(Strings.MsgxExportTemplateModified,
                        new MessageDialog {AssociatedTargets = new List<object> {Editor.Original}, CommandHeader = TextResources.Export},
                        MessageBoxButton.OKCancel, MessageBoxImage.Question) ==
                    MessageBoxResult.OK)
                {
                    // Export goes ahead only after a save that reports OK; any other save result
                    // aborts it.
                    if (Editor.Save(false) != MessageBoxResult.OK)
                    {
                        return;
                    }
                }
                else
                {
                    // Cancel on the question dialog aborts the export.
                    return;
                }
            }

            // The editor's original template is what gets exported, not the in-editor copy.
            Export(new List<object> {Editor.Original});
        }

        /// <summary>
        /// Determines whether this instance can copy.
        /// </summary>
        public override bool CanCopy()
        {
            // Example: a selection of two implicit parameters fails the last check, while one
            // implicit parameter plus one copyable element passes. An empty selection fails as
            // well.
            var selectedElements = Editor.SelectionStack.OfType<GraphElementViewModel>();
            return selectedElements.Any() && CanCopy(selectedElements) && !HasOnlyImplicitElements(selectedElements);
        }

        /// <summary>
        /// Determines whether this instance can copy the specified selected elements.
        /// </summary>
        /// <param name="selectedElements">The selected elements.</param>
        /// <returns><c>true</c> if this instance can copy the specified selected elements; otherwise, <c>false</c>.</returns>
        private bool CanCopy(IEnumerable<GraphElementViewModel> selectedElements)
        {
            // Any null entry, or any element that refuses copying, blocks the whole copy.
            return selectedElements.All(e => e != null && e.CanCopy());
        }

        /// <summary>
        /// Determines whether this instance has only implicit elements.
        /// </summary>
        /// <param name="selectedElements">The selected elements.</param>
        /// <returns><c>true</c> if this instance has only implicit elements; otherwise, <c>false</c>.</returns>
        private bool HasOnlyImplicitElements(IEnumerable<GraphElementViewModel> selectedElements)
        {
            // True only when every selected element is an implicit parameter; on an empty sequence
            // All yields true.
            return selectedElements.All(e =>
            {
                var paramater = e as GraphParameterViewModel;
                return paramater != null && paramater.IsImplicit;
            });
        }

        /// <summary>
        /// Gets the copy refinement.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns>XElement.</returns>
        private XElement GetCopyRefinement(IEnumerable<object> sender)
        {
            // Produces Catalog > Elements > Element nodes with X, Y and ID attributes, giving the
            // command the on-screen position of each automatically placed element.
            var catalog = new XElement("Catalog");

            var refinements = new XElement("Elements");

            //Add Position Refinements
            foreach (var element in sender.OfType<Element>()
                .Where(e => e.Position.Auto)
                .Select(item => Graph.Factories.GetEntityViewModel(item))
                .Where(element => element != null)
                .Select(element => (GraphElementViewModel) element))
            {
                // Coordinates are rounded to two decimals, so an X of 120.4567 becomes 120.46.
                // Elements with explicit positions, or without a graph view model, get no entry.
                refinements.Add(new XElement("Element",
                    new XAttribute("X", Math.Round(element.GraphicalPosition.X, 2)),
                    new XAttribute("Y", Math.Round(element.GraphicalPosition.Y, 2)),
                    new XAttribute("ID", element.Model.Key)));
            }

            // The Elements node is added even when it is empty, so the catalog always has the same
            // shape.
            catalog.Add(refinements);

            return catalog;
        }

        /// <summary>
        /// Copies this instance.
        /// </summary>
        public override void Copy(List<object> sender)
        {
            // Copying is a query rather than a command: no frame lock or layout pause is involved,
            // and CopyResult receives the string result.
            this.Query<string>(new Copy {Aggregate = (Entity) Aggregate, AllTargets = sender.ToList(), GraphicalCatalog = GetCopyRefinement(sender)},
                CopyResult);
        }

        /// <summary>
        /// Enforces per-type object limits on clipboard XML. It counts the "Object" nodes whose
        /// Type attribute matches a limit's template, removes those that would reach the limit, and
        /// writes the pruned XML back through the ref parameter. The returned map holds, per type,
        /// the count of matching objects found, including removed ones.
        /// </summary>
        private Dictionary<string, int> GetObjects(ref string clipboardData)
        {
            var doc = new XmlDocument();
            // With no resolver, the parse does not fetch external resources referenced by the
            // clipboard text.
            doc.XmlResolver = null;
            doc.LoadXml(clipboardData);
            var objectList = new Dictionary<string, int>();
            // Matches Object nodes at any depth in the document.
            XmlNodeList allTargets = doc.GetElementsByTagName("Object");
            List<XmlNode> objectsToRemove = new List<XmlNode>();
           
            // For aggregates that are not Templates, the data is left untouched and an empty map
            // is returned.
            if (!(Aggregate is Template aggregateAsTemplate))
                return  objectList;
           
            // Each limit entry is checked against every Object node, so the node list is walked
            // once per limit.
            ObjectsLimit.ForEach(objLimit =>
            {
                // Existing elements are matched by full runtime type name against the limit's
                // template name.
                var currentElement = aggregateAsTemplate.Elements.ToList().FindAll(e => e.GetType().FullName == objLimit.Template);
                foreach (XmlNode oe in allTargets)
                {
                    {
                        string objType = oe.Attributes["Type"].Value;
                        if (objType == objLimit.Template)
                        {
                            // Worked example: limit 3, one existing element of the type, three
                            // pasted objects. First object: count 1, and 1 >= 3 is false, so it is
                            // kept. Second: count 2, and 1 + 2 >= 3, so it is removed. Third:
                            // count 3, and 1 + 3 >= 3, so it is removed.
                            if (objectList.ContainsKey(objType))
                            {/*allready exists need to increment */
                                objectList[objType]++;
                                if ((currentElement.Count + objectList[objType]) >= objLimit.Count)
                                {
                                    objectsToRemove.Add(oe);
                                }
                            }
                            else
                            {/*first time of this type */
                                // The first object of a type is removed only when the template
                                // already holds the limit or more.
                                objectList.Add(objType, 1);

                                if (currentElement.Count >= objLimit.Count)
                                {
                                    objectsToRemove.Add(oe);
                                }
                            }
                        }
                    } }
            });


            // Removal happens after the loops, leaving the node list unchanged while it is being
            // enumerated.
            objectsToRemove.ForEach(participantObject =>/*remove extra object paset the limit*/
            {
                participantObject.ParentNode.RemoveChild(participantObject);
            });

            // The document is serialized to memory and read back as text to replace the caller's
            // string.
            MemoryStream stm = new MemoryStream();
            doc.Save(stm);
            stm.Seek(0, SeekOrigin.Begin);
            var sr = new StreamReader(stm);
            clipboardData = sr.ReadToEnd();
            return objectList;
        }
        /// <summary>
        /// Pastes this instance.
        /// </summary>
        public override void Paste()
        {
            // Pastes at the last canvas click position, reading the clipboard text at call time.
            var position = Editor.Graph.Binder.BaseGraph.GetCanvasClickPosition();

            var command = new Paste
            {
                Aggregate = (Entity) Aggregate,
                Position = position.ToPosition(),
                Data = Clipboard.GetText()
            };

            // Uses the expected-command path without bindings handling, so the pasted objects are
            // added to the graph and then selected once the binder registers them.
            ExecuteExpectedCommand(command);
        }

        /// <summary>
        /// Clones the specified all targets.
        /// </summary>
        /// <param name="allTargets">All targets.</param>
        /// <param name="position">The position.</param>
        /// <param name="offset">The offset.</param>
        public void Clone(List<object> allTargets, Position position, Position offset)
        {
            // Unlike Paste, Clone takes explicit targets, position and offset, and sends the same
            // graphical catalog that Copy builds.
            var command = new Clone
            {
                Aggregate = (Entity) Aggregate,
                Offset = offset,
                Position = position,
                AllTargets = allTargets,
                GraphicalCatalog = GetCopyRefinement(allTargets)
            };

            ExecuteExpectedCommand(command);
        }
        #endregion

        #region ExepectedCommandInvokation

        /// <summary>
        /// Executes the expected command.
        /// </summary>
        /// <param name="command">The command.</param>
        public void ExecuteExpectedCommand(CommandInfo command)
        {
            // The named arguments bind to the five-parameter overload, which adds membersAffected
            // as false.
            ExecuteExpectedCommand(command, bindingsAffected: false, isSourceDialog: false, callback: null, parameters: null);
        }

        /// <summary>
        /// Executes the expected command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="bindingsAffected">if set to <c>true</c> [bindings affected].</param>
        /// <param name="isSourceDialog">if set to <c>true</c> [is source dialog].</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification="Reviewed. Suppression is OK here.Want windows like message box API")]
        public void ExecuteExpectedCommand(CommandInfo command, bool bindingsAffected, bool membersAffected, bool isSourceDialog, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            // A source dialog keeps whatever lock state it has; otherwise the frame is locked
            // until completion.
            if (!isSourceDialog)
            {
                ViewFrame.LockUnlock(new FrameContentLock());
            }

            // membersAffected goes straight to PauseLayout; the shorter overloads always pass
            // false.
            Graph.PauseLayout(membersAffected);

            // bindingsAffected chooses the handler: OnAffectedBindingsCommandExecuted first
            // removes obsolete objects and then hands over to the expected-result handler, while
            // OnExpectResultExecuted only adds expected objects.
            Action<CommandInvocation, object[]> eventHandler = bindingsAffected ? OnAffectedBindingsCommandExecuted : OnExpectResultExecuted;

            if (callback != null)
            {
                // Parameters are captured now, so the stored callback needs only the invocation
                // later. Without a callback, the previous lastExpectedCallback is left as it was.
                lastExpectedCallback = (i) => callback(i, parameters);
            }

            Execute(command, eventHandler);
        }

        /// <summary>
        /// Executes the expected command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="bindingsAffected">if set to <c>true</c> [bindings affected].</param>
        /// <param name="isSourceDialog">if set to <c>true</c> [is source dialog].</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters"></param>
        public void ExecuteExpectedCommand(CommandInfo command, bool bindingsAffected, bool isSourceDialog = false, Action<CommandInvocation, object[]> callback = null, params object[] parameters)
        {
            // Every call through this overload pauses layout with membersAffected false.
            ExecuteExpectedCommand(command, bindingsAffected, false, isSourceDialog, callback, parameters);
        }

        /// <summary>
        /// Called when [expect result executed].
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="e">The <see cref="T:object[]"/> instance containing the event data.</param>
        private void OnExpectResultExecuted(CommandInvocation invocation, object[] e)
        {
            // Stored so that ExpectedCommandCallbackInvoke and IsExpectedBinding can inspect this
            // result later.
            LastExpectedInvocation = invocation;

            // A missing or failed result skips the graph work and goes straight to the callback
            // step.
            if (invocation.Result == null || !invocation.Result.IsSuccess)
            {
                ExpectedCommandCallbackInvoke();
                return;
            }

            // Hard cast: a successful result of any other type throws here.
            var result = (ResultObject<ExpectedObjectsResult>) invocation.Result;

            // With nothing to wait for, completion runs immediately, and a failure message carried
            // by an otherwise successful result is shown afterwards.
            if (result.Result.ExpectedObjects.Count == 0)
            {
                OnExpectedCommandCompleted();

                if (!string.IsNullOrEmpty(result.Result.FailureMessage))
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, result.Result.FailureMessage, BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Error,
                        MessageBoxResult.OK);
                }

                return;
            }

            // Only Elements and Bindings from the result are handed to the graph; other object
            // kinds are ignored.
            var templateGraphElements = result.Result.ExpectedObjects.OfType<Element>().ToList();

            var bindings = result.Result.ExpectedObjects.OfType<Binding>().ToList();

           // Both flags are set before any hook is added or any object handed over, so a hook that
           // fires during TryAdd sees the other flag's correct value.
           waitingElements = templateGraphElements.Any();
            waitingBindings = bindings.Any();

            if (waitingBindings)
            {
                // Hooks are added only for the kinds actually expected, so a result with elements
                // alone completes on the elements hook.
                Editor.Graph.Binder.PostBindingsRegistered.Add(GraphExpectedBindingsChanged);
            }

            if (waitingElements)
            {
                Editor.Graph.Binder.PostElementsRegistered.Add(GraphExpectedElementsChanged);
            }

            // Completion is now driven by the binder's hooks; this method returns without resuming
            // the layout.
            Graph.TryAddElements(templateGraphElements);

            Graph.TryAddBindings(bindings);
        }

        /// <summary>
        /// Called when [expect result executed].
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="e">The <see cref="T:object[]"/> instance containing the event data.</param>
        private void OnExpectResultExecutedAsync(CommandInvocation invocation, object[] e)
        {
            // Runs on a thread-pool task started by OnAffectedBindingsCommandExecuted, so every
            // step that touches the UI or the graph is queued to the dispatcher.
            LastExpectedInvocation = invocation;

            if (invocation.Result == null || !invocation.Result.IsSuccess)
            {
                // The callback step is queued to the dispatcher because this method runs off the
                // UI thread.
                DispatchHelper.DispatcherQueueBackground(() => { ExpectedCommandCallbackInvoke(); });

                return;
            }

            var result = (ResultObject<ExpectedObjectsResult>) invocation.Result;

            if (result.Result.ExpectedObjects.Count == 0)
            {
                DispatchHelper.DispatcherQueueBackground(() =>
                {
                    OnExpectedCommandCompleted();

                    if (!string.IsNullOrEmpty(result.Result.FailureMessage))
                    {
                        ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null,
                            result.Result.FailureMessage,
                            BrandingResourceMapper.ProductName, "StruxureWareGreenLogo16", MessageBoxButton.OK,
                            MessageBoxImage.Error,
                            MessageBoxResult.OK);
                    }
                });
                return;
            }

            // Blocks the worker thread for 1.5 seconds before queuing the graph update; the UI
            // thread is not held by this wait.
            System.Threading.Thread.Sleep(1500);

            DispatchHelper.DispatcherQueueBackground(() =>
            {
                var templateGraphElements = result.Result.ExpectedObjects.OfType<Element>().ToList();

                var bindings = result.Result.ExpectedObjects.OfType<Binding>().ToList();

                // Flags are set on the dispatcher, in the same queued action that adds the hooks
                // and hands over the objects.
                waitingElements = templateGraphElements.Any();
                waitingBindings = bindings.Any();

                if (waitingBindings)
                {
                    Editor.Graph.Binder.PostBindingsRegistered.Add(GraphExpectedBindingsChanged);
                }

                if (waitingElements)
                {
                    Editor.Graph.Binder.PostElementsRegistered.Add(GraphExpectedElementsChanged);
                }

                Graph.TryAddElements(templateGraphElements);

                Graph.TryAddBindings(bindings);
            });
        }

        /// <summary>
        /// Called when [affected bindings command executed].
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnAffectedBindingsCommandExecuted(CommandInvocation invocation, object[] e)
        {
            // Busy is set at once; the fault and completion handlers at the end of the method
            // clear it.
            Editor.IsBusy = true;
            LastExpectedInvocation = invocation;
            // Runs directly when already on the UI thread; otherwise the action is marshaled to
            // it.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
            {
                var result = invocation.Result as ResultObject<ExpectedObjectsResult>;

                // && binds tighter than ||, so the test reads: null, or failed, or (no non-null
                // expected objects and no non-null obsolete objects). Example: a successful result
                // holding only obsolete objects continues below.
                if (result == null || !result.IsSuccess || (result.Result.ExpectedObjects == null || result.Result.ExpectedObjects.All(o => o == null)) &&
                    (result.Result.ObsoleteObjects == null || result.Result.ObsoleteObjects.All(o => o == null)))
                {
                    // The layout resume is queued at background priority, while the lock release
                    // and the callback step happen right away.
                    DispatchHelper.DispatcherQueueBackground(() => { Editor.Graph.ResumeLayout(); });
                    if (lastExpectedCallback == null)
                    {
                        ViewFrame.LockUnlock(null);
                    }
                    ExpectedCommandCallbackInvoke();
                    return;
                }

                // Null obsolete lists become empty lists, so the delete calls below always receive
                // a collection.
                var templateGraphElements = result.Result.ObsoleteObjects?.OfType<Element>().ToList() ?? new List<Element>();

                var bindings = result.Result.ObsoleteObjects?.OfType<Binding>().ToList() ?? new List<Binding>();

                // Obsolete bindings are removed before obsolete elements.
                Graph.TryDeleteBindings(bindings);

                Graph.TryDeleteElements(templateGraphElements);

                // Only a UserCommand whose AdditionalInfo equals the SaveTemplatizer text takes
                // the thread-pool path; all other commands queue the synchronous handler on the
                // dispatcher.
                if ((invocation.CommandExecuted as UserCommand)?.AdditionalInfo == TextResources.SaveTemplatizer)
                {
                    // The task is not awaited: this marshaled action returns at once, and the
                    // handler continues on the thread pool.
                    Task.Run(() => OnExpectResultExecutedAsync(invocation, e));
                }
                else
                {
                    // Queued rather than called directly, so it runs after this marshaled action
                    // has returned.
                    DispatchHelper.DispatcherQueueBackground(() => { OnExpectResultExecuted(invocation, e); });
                }

            });

            // Clears the busy flag both on faults and on completion of the invocation.
            invocation.HandleFaults(args => Editor.IsBusy = false,true);
            invocation.OnInvocationCompleted(() => Editor.IsBusy = false);
        }

        /// <summary>
        /// Graphs the expected elements changed.
        /// </summary>
        /// <param name="elements">The elements.</param>
        private void GraphExpectedElementsChanged(IEnumerable<GraphObject> elements)
        {
            // Elements reported by the binder are collected for selection in
            // OnExpectedCommandCompleted.
            waitingElements = false;
            expectedGraphElements.AddRange(elements);
            TryResumeGraph();
        }

        /// <summary>
        /// Graphs the expected bindings changed.
        /// </summary>
        /// <param name="bindings">The bindings.</param>
        private void GraphExpectedBindingsChanged(IEnumerable<GraphObject> bindings)
        {
            // Bindings need no collecting; only the flag matters.
            waitingBindings = false;
            TryResumeGraph();
        }

        /// <summary>
        /// Tries the resume the graph.
        /// </summary>
        private void TryResumeGraph()
        {
            // Whichever of the two hooks fires last triggers completion. Dispatcher.Invoke runs it
            // on the UI thread and blocks the caller until it has run.
            if (!waitingElements && !waitingBindings)
            {
                Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, (Action) OnExpectedCommandCompleted);
            }
        }

        /// <summary>
        /// Called when [expected command completed].
        /// </summary>
        private void OnExpectedCommandCompleted()
        {
            // Freshly added deferred parameters are refreshed from the object store before the
            // selection changes.
            if (expectedGraphElements.Any())
            {
                var deferreds = expectedGraphElements.OfType<GraphDeferredParameterViewModel>().Select(v => v.Model).ToList();
                ReloadDeferredParameters(deferreds);

                // Binding selection is cleared so that it does not remain alongside the new
                // element selection.
                Graph.Context.Editor.ClearGraphBindingSelections();

                // Currently selected elements are gathered first so they can be deselected before
                // the new ones are selected.
                var previousSelection = Graph.Elements.OfType<GraphElementViewModel>().Where(e => e.IsSelected).ToList();

                Editor.ChangeSelection(previousSelection, false);

                Editor.ChangeSelection(expectedGraphElements.OfType<GraphElementViewModel>(), true);

                // A single new element gets an extra OnSingleObjectCreated call queued at
                // background priority; with two or more elements nothing extra happens.
                if (expectedGraphElements.Count == 1)
                {
                    // Captured into a local because the list is cleared just below, before the
                    // queued action runs.
                    var tempItem = expectedGraphElements.First();
                    DispatchHelper.DispatcherQueueBackground(() => Graph.OnSingleObjectCreated(tempItem));
                }
            }

            // Cleared on every completion, so the next expected command starts from an empty list.
            expectedGraphElements.Clear();

            // Resumed on every completion, whether or not any elements were added.
            Graph.ResumeLayout();

            // With a callback pending, the frame stays locked here.
            if (lastExpectedCallback == null)
            {
                ViewFrame.LockUnlock(null);
            }

            // The callback step runs last, after the layout has resumed.
            ExpectedCommandCallbackInvoke();
        }

        /// <summary>
        /// Reloads the deferred parameters.
        /// </summary>
        /// <param name="deferreds">The deferreds.</param>
        private void ReloadDeferredParameters(List<DeferredParameter> deferreds)
        {
            // One service call fetches uncached copies of all deferred parameters by their UIds;
            // the result is cast to List<object> and each item to DeferredParameter.
            var serviceObjects =
                ((List<object>) ClientContext.Instance.Host.CommunicationObject.GetService<IObjectStoreService>(ViewFrame.System, ViewFrame.Domain, Guid.Empty).GetUncachedObjects(
                    deferreds.Select(d => d.UId).ToList())).Cast<DeferredParameter>().ToList();

            foreach (var deferred in deferreds)
            {
                // Matched by the Id part of the UId; First throws InvalidOperationException if the
                // service returned no matching object.
                var serviceObject = serviceObjects.First(o => o.UId.Id == deferred.UId.Id);

                // Reflection with NonPublic flags lets these four properties be set even when
                // their setters are not public. The values are copied from the fresh service
                // object onto the instance already in the graph.
                typeof(DeferredParameter)
                    .InvokeMember("XOrigin", System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                        null, deferred, new object[] {serviceObject.XOrigin}, System.Globalization.CultureInfo.CurrentUICulture);
                typeof(DeferredParameter)
                    .InvokeMember("Type", System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                        null, deferred, new object[] {serviceObject.Type}, System.Globalization.CultureInfo.CurrentUICulture);
                typeof(DeferredParameter)
                    .InvokeMember("Enumerations",
                        System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                        null, deferred, new object[] {serviceObject.Enumerations}, System.Globalization.CultureInfo.CurrentUICulture);
                typeof(DeferredParameter)
                    .InvokeMember("DefaultValue",
                        System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance,
                        null, deferred, new object[] {serviceObject.DefaultValue}, System.Globalization.CultureInfo.CurrentUICulture);

                // Flushes the parameter's queued events only after all four properties are set.
                deferred.FlushEventsQueue();
            }
        }

        /// <summary>
        /// Expecteds the command callback invoke.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification="Reviewed. Suppression is OK here.")]
        private void ExpectedCommandCallbackInvoke()
        {
            // Only UpdateElement commands can trigger the already-updated message.
            var lastExpectedCommand = LastExpectedInvocation != null ? LastExpectedInvocation.CommandExecuted as UpdateElement : null;

            if (lastExpectedCommand != null)
            {
                var resultObject = LastExpectedInvocation?.Result as ResultObject<ExpectedObjectsResult>;

                if (resultObject != null)
                {
                    // Same empty-result test as in OnAffectedBindingsCommandExecuted. A failed
                    // update, or one with no non-null expected and no non-null obsolete objects,
                    // tells the user the target was already up to date.
                    if (!resultObject.IsSuccess || (resultObject.Result.ExpectedObjects == null || resultObject.Result.ExpectedObjects.All(o => o == null)) &&
                        (resultObject.Result.ObsoleteObjects == null || resultObject.Result.ObsoleteObjects.All(o => o == null)))
                    {
                        ShowMessageBlockingAll(Strings.MsgxUpdatexAlreadyUpdated,
                            new MessageDialog {CommandHeader = Strings.LxUpdate, AssociatedTargets = new List<object> {lastExpectedCommand.Target}});
                    }
                }
            }

            if (lastExpectedCallback != null)
            {
                // Invoked before LastExpectedInvocation is cleared, so the callback still sees the
                // invocation; the field is cleared afterwards so the callback cannot run twice.
                lastExpectedCallback(LastExpectedInvocation);

                lastExpectedCallback = null;
            }

            if (LastExpectedInvocation != null)
            {
                if (lastExpectedCommand != null)
                {
                    // Overlap is recomputed only after an UpdateElement command.
                    Graph.Binder.UpdateOverlapping(null);
                }
            }

            // Cleared on every path, which makes IsExpectedBinding return false until the next
            // command result arrives.
            LastExpectedInvocation = null;
        }

        internal bool IsExpectedBinding(Binding binding)
        {
            // True only while the last invocation's result is an expected-objects result that
            // lists this binding among its expected objects.
            bool result = false;
            if (LastExpectedInvocation == null)
            {
                result = false;
            }
            else
            {
                ResultObject<ExpectedObjectsResult> resultObject = LastExpectedInvocation.Result as ResultObject<ExpectedObjectsResult>;
                result = resultObject != null ? resultObject.Result.ExpectedObjects.Contains(binding) : false;
            }
            return result;
        }
        #endregion

        #endregion
    }
}
