/*
 * View-model for a template group node in the explorer tree. Until the node is first expanded,
 * Children holds only the virtualizedNode entry, kept in step with Model.HasFolders. On first
 * expansion, Initialize builds a view-model for each Folder child through the frame's factory. It
 * then subscribes to the model's Children collection, so later adds and removes are mirrored on
 * the UI dispatcher. The template list shown as inner content (currentList) is created on expand
 * and disposed on collapse, and Rename and Select delegate to it. Drags are refused for the
 * explorer root, and drops are forwarded to the explorer context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Data.Contract;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization.Feedbacks;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.Utilities.WPF;
using Group = JaldeMex.ProcessExpert.Templatization.Group;
using Strings = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    /// <summary>
    /// Graph node
    /// </summary>
    public abstract class GraphGroup : InnerContentContainerTreeItemViewModel
        , IContextualizedObject
        , IDropHandler
    {
        /// <summary>
        /// Gets or sets the model node.
        /// </summary>
        /// <value>
        /// The model node.
        /// </value>
        public new Group Model => (Templatization.Group) base.Model;

        /// <summary>
        /// Gets the node context.
        /// </summary>
        /// <value>
        /// The node context.
        /// </value>
        public TemplateExplorerContext ExplorerContext => (TemplateExplorerContext) Frame.ContextInfo;

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>
        /// The context.
        /// </value>
        public TemplatizationContext Context => (TemplatizationContext) Frame.ContextInfo;

        /// <summary>
        /// Backing field for IsExplorerRoot; it also blocks dragging this node (CanHandle,
        /// CanDrag).
        /// </summary>
        private bool isExplorerRoot;
        /// <summary>
        /// Gets or sets a value indicating whether this group is the explorer root.
        /// </summary>
        public bool IsExplorerRoot
        {
            get { return isExplorerRoot; }
            set
            {
                // The value is stored before expanding, and the change event is raised even when
                // the value is unchanged. Setting true expands the node, passing whether the model
                // has any Group and any Reference children.
                isExplorerRoot = value;
                if (value)
                    TemplateExplorer.Expand(this, Model.Children.OfType<Group>().Any(), Model.Children.OfType<Reference>().Any());

                RaiseViewModelPropertyChanged("IsExplorerRoot");
            }
        }


        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public override string Identifier => Model.Identifier;

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public object LogicParent => PackageContext.LocalContext.Parent;

        /// <summary>
        /// Gets or sets the package context.
        /// </summary>
        public PackageContext PackageContext { get; set; }


        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>
        /// The commands.
        /// </value>
        public override IEnumerable<ICommand> Commands => ExplorerContext.Editor.GetCommands(this);

        public static int GraphicalLocation => int.MinValue;


        /// <summary>
        /// Initializes a new instance of the <see cref="GraphGroup"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="context">The context.</param>
        protected GraphGroup(Group model, IExplorerTreeItemViewModel parent, PackageContext context)
            : base(model, parent, context.GlobalContext.ViewFrame)
        {
            AllowDragDrop = true;
            ShowDropPosition = true;
            PackageContext = context;

            // Before loading, Children is an ObservableCollection<object> holding at most the
            // virtualizedNode entry. Initialize later replaces it with an
            // ObservableCollection<IExplorerTreeItemViewModel>, and the casts elsewhere depend on
            // which phase the node is in.
            Children = !Model.HasFolders ? new ObservableCollection<object>() : new ObservableCollection<object>{virtualizedNode};
            
            HasInnerContentToExpand = Model.HasReferences;
        }

        /// <summary>
        /// After added to the GraphView tree load the data
        /// </summary>
        public void Initialize()
        {
            InnerContentCollapsedToolTip = Strings.ShowTemplates;
            InnerContentExpandedToolTip = Strings.HideTemplates;
            // Only Folder children get view-models here. Each one receives a new PackageContext
            // whose parent is this group, which LogicParent and GetLocation later walk up.
            var children = new ObservableCollection<IExplorerTreeItemViewModel>(Model.Children.OfType<Folder>().Select(cl => Frame.ViewModelFactory.CreateViewModel(cl, Frame, new PackageContext(ExplorerContext, this), new ViewModelExtraConstructionStateInfo()) as IExplorerTreeItemViewModel));
            Children = children;
            // Subscribing only after Children holds real view-models keeps
            // ChildrenCollectionChanged's cast valid. Setting loaded stops HasFoldersChanged from
            // touching the new collection.
            ChildrenInitialize();
            loaded = true;
            OnGroupInitialize();
        }

        /// <summary>
        /// Called when [graph initialize].
        /// </summary>
        protected virtual void OnGroupInitialize()
        {
        }

        /// <summary>
        /// Assumes the inner content is expanded, since currentList is only set while the template
        /// list is shown.
        /// </summary>
        internal void Rename(BaseTemplate sender)
        {
            currentList.Rename(sender);
        }

        public override void OnIsExpandedChanged()
        {
            // Lazy loading: folder view-models are built on the first expansion only.
            if (!loaded)
                Initialize();
            base.OnIsExpandedChanged();
        }

        private bool loaded = false;
        private ListBaseTemplates currentList;
        private readonly object virtualizedNode;

        private void ChildrenInitialize()
        {
            ((INotifyCollectionChanged)Model.Children).CollectionChanged += ChildrenCollectionChanged;
        }

        private void ChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //View is not initialized
            if (Children == null)
                return;

            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var item in e.NewItems.OfType<Folder>())
                {
                    // Skips a folder that already has a view-model, so a repeated add does not
                    // create a duplicate node.
                    if(((ObservableCollection<IExplorerTreeItemViewModel>) Children).OfType<GraphFolder>().FirstOrDefault(v => v.Model == item)!=null)
                        continue;
                    var reference = item;
                    // Model notifications may arrive off the UI thread, so the add is marshalled
                    // to the application dispatcher.
                    DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => ((ObservableCollection<IExplorerTreeItemViewModel>) Children).Add(Frame.ViewModelFactory.CreateViewModel(reference, Frame, new PackageContext(ExplorerContext, this), new ViewModelExtraConstructionStateInfo()) as IExplorerTreeItemViewModel));

                    // If this folder is the one recorded in LatestGroup, it is selected and put
                    // into rename mode once its view-model exists.
                    if (LatestGroup == reference)
                        New(reference);
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Remove)
                foreach (var item in e.OldItems.OfType<Folder>())
                {
                    var collection = (ObservableCollection<IExplorerTreeItemViewModel>) Children;
                    var viewModel = collection.OfType<GraphFolder>().FirstOrDefault(v => v.Model == item);
                    // If no view-model matched, viewModel is null and Remove finds nothing to
                    // remove.
                    DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => collection.Remove(viewModel));
                }
        }

        private void HasFoldersChanged()
        {
            // After loading, Children holds real view-models, so the placeholder logic no longer
            // applies.
            if (loaded) return;
            var children = ((ObservableCollection<object>) Children);

            // Example: HasFolders turns true with no children, so the entry is added and the node
            // can be expanded; it turns false with one entry, so the entry is removed.
            if (Model.HasFolders && children.Count == 0)
                children.Add(virtualizedNode);

            else if (!Model.HasFolders && children.Count > 0)
                children.Remove(virtualizedNode);
        }

        private void HasReferencesChanged()
        {
            // When the last reference goes, the inner content is also collapsed so an empty
            // template list is not left open.
            HasInnerContentToExpand = Model.HasReferences;
            if (HasInnerContentToExpand == false)
                OnInnerContentExpanded(new ExpandedEventArgs(null) { IsExpanded = false });
        }

        public bool CanHandle(IDragSource dragSource)
        {
            return !IsExplorerRoot;
        }

        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            if (!IsExplorerRoot)
                return Helper.ValidDrag();
            return Helper.InvalidDrag();
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {

            // The drop decision is delegated to a static check on TemplateExplorerContext and does
            // not depend on this group.
            return TemplateExplorerContext.GetDropMoveStatus(dragDropInformation);
        }




        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            return CanDrop(dragDropInformation);
		}

        /// <summary>
        /// Gets the location.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns></returns>
        public string GetLocation(GraphGroup sender)
        {
            var parent = LogicParent as GraphGroup;
            // The path is built recursively from the root down. If sender is A under P under root
            // R, A.GetLocation(A) yields "\R\P", because sender's own segment is replaced by an
            // empty string. The root always contributes its own segment.
            var relative = "\\" + Identifier;
            if (parent == null)
                return relative;
            return parent.GetLocation(sender) + (Equals(sender) ? string.Empty : relative);
        }

        internal bool CanPaste()
        {
            return Context.CanPaste(Model);
        }

        internal Group LatestGroup { get; set; }
        internal void New(Group group)
        {
            // LatestGroup is cleared first so a later collection event does not trigger this
            // again. The work is queued at background priority so the child view-model, added
            // through the dispatcher, exists before it is looked up.
            LatestGroup = null;
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                var node = ((ObservableCollection<IExplorerTreeItemViewModel>) Children).OfType<GraphGroup>().FirstOrDefault(g => g.Model == group);
                if (node == null) return;
                // Nothing is done if the node is missing or already selected; otherwise it is
                // selected and then renamed.
                if (node.IsSelected) return;
                node.IsSelected = true;
                node.Rename();
            });
        }

        /// <summary>
        /// Called when [drop] action happen in this item
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            ExplorerContext.OnDrop(dragDropInformation);
        }

        protected override void ProcessChangeName(ChangeValueEventArgs args)
        {

        }

        public override void OnInnerContentExpanded(ExpandedEventArgs args)
        {
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
            {
                if (args.IsExpanded)
                {
                    // Each expansion creates a new template list bound to this group and its
                    // package context.
                    currentList = new ListBaseTemplates(this, PackageContext);
                    TryChangeInnerContent(currentList, HasInnerContentToExpand);
                }
                else
                {
                    // On collapse the list is disposed and cleared, so Rename and Select have
                    // nothing to act on until the next expansion.
                    if(currentList != null)
                        currentList.Dispose();
                    currentList = null;
                    TryChangeInnerContent(null, Model.HasReferences);
                }
            });
        }

        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // Only ItemNotFound feedback is handled; any other request is ignored.
            var item = feedback as ItemNotFound;
            if (item != null) Context.Feedbacks.ItemNotFound(item);
        }


        internal void Paste()
        {
            Context.Paste(this, PasteExecuted);
        }

        private void PasteExecuted(CommandInvocation result, object[] e)
        {
            if (result != null && result.Result.IsSuccess)
            {
                // Assumes a successful paste result carries an ExpectedObjectsResult listing the
                // pasted objects.
                var expectedObjects = (ResultObject<Templatization.Commands.Generic.ExpectedObjectsResult>)result.Result;
                var groups = expectedObjects.Result.ExpectedObjects.OfType<Group>();
                var references = expectedObjects.Result.ExpectedObjects.OfType<Reference>();
                // Pasted groups make the tree node expand; pasted references make the template
                // list expand.
                if (groups.Any() && !IsExpanded)
                    IsExpanded = true;
                if (references.Any() && !IsInnerContentExpanded)
                    ExpandInnerContent();
            }
        }

        /// <summary>
        /// The top of the stack is this group's model and the next entry is the node to reveal.
        /// Example: stack [this, C, X], where C is a child group and X a reference. This pops
        /// itself, expands, finds C's view-model and recurses. C pops itself, sees X, expands its
        /// template list and returns itself. The result is null if a group on the path has no
        /// view-model.
        /// </summary>
        internal GraphGroup FocusStack(Stack<Node> stack, Node sender)
        {
            GraphGroup result = null;
            //Pop the current node and get the next on stack.
            stack.Pop();
            var next = stack.Count != 0 ? stack.Peek() : null;
            if (next != null)
            {
                IsExpanded = true;
                switch (next)
                {
                    case Group groupnode:
                        var node = ((ObservableCollection<IExplorerTreeItemViewModel>) Children).OfType<GraphGroup>().FirstOrDefault(v => v.Model.Equals(next));
                        if (node != null)
                            result = node.FocusStack(stack, sender);
                        break;
                    case Reference _:
                        ExpandInnerContent();
                        result = this;
                        break;
                }
            }
            else
            {
                result = this;
            }
            return result;
        }

        public void Select(Reference reference)
        {
            // Ignored while the template list is not shown.
            if (currentList != null)
                currentList.Select(reference);
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An identifier change alters the node's text, so the explorer layout is refreshed.
            if (e.PropertyName == "Identifier")
                TemplateExplorerContext.UpdateLayout();
            if (e.PropertyName == "HasReferences")
                HasReferencesChanged();
            if (e.PropertyName == "HasFolders")
                DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, HasFoldersChanged);

            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Clean up the managed elements
        /// </summary>
        protected override void CleanUpmanagedResources()
		{
			// The list is disposed and the model subscription removed, so collection changes stop
			// reaching this view-model after cleanup.
			currentList?.Dispose();
			((INotifyCollectionChanged)Model.Children).CollectionChanged -= ChildrenCollectionChanged;
			base.CleanUpmanagedResources();
        }

        public override Tuple<bool, bool> CanRename()
        {
            // The root can never be renamed; both flags are false for it.
            return IsRoot ? new Tuple<bool, bool>(false, false) : base.CanRename();
        }
    }
}
