using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import
{
    /// <summary>
    /// This class implements the node item used in detailed Tree View data.
    /// </summary>
    public class NodeItemViewModel : ObservableViewModelBase, ITreeViewItemViewModel
    {
        #region fields

        private bool expanded;
        private bool selected;
        private string identifier;
        private TemplateValidity selectionValidty;
        private string notAvailableTemplateTooltip;
        private Guid frameId;
        private GraphicDesign graphicDesign;
        private SuspendableObservableCollection<SortDescription> sortDescriptions;

        #endregion

        #region File Import / Export specific properties.
        /// <summary>
        /// Gets or sets the identifier of the template used to create this instance.
        /// </summary>
        /// <value>The template identifier.</value>
        public string TemplateIdentifier { get; set; }
        /// <summary>
        /// Gets or sets the version of the template used to create this instance.
        /// </summary>
        /// <value>The template version.</value>
        public string TemplateVersion { get; set; }
        /// <summary>
        /// Gets or sets the action to perform on instance (ADD/REMOVE).
        /// </summary>
        /// <value>The action.</value>
        public string Action { get; set; }
        /// <summary>
        /// Used to check the valid action while exporting the workspace,
        /// </summary>
        public bool IsValidAction { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the location of the the instance/folder.
        /// </summary>
        /// <value>The location.</value>
        public string Location { get; set; }
        /// <summary>
        /// Gets / sets the unique id.
        /// </summary>
        /// <value>The unique id.</value>
        public Guid UniqueId { get; set; }
        /// <summary>
        /// Gets or sets the template validation.
        /// </summary>
        /// <value>The template validation.</value>
        [RaisePropertyChanged]
        public TemplateValidity TemplateValidity
        {
            get
            {
                return selectionValidty;
            }
            set
            {
                // Assigning the same value raises no change notification.
                if (selectionValidty == value)
                    return;
                selectionValidty = value;
                RaiseViewModelPropertyChanged("TemplateValidity");
            }
        }

        /// <summary>
        /// Gets or sets the not available template tooltip.
        /// </summary>
        /// <value>The not available template tooltip.</value>
        [RaisePropertyChanged]
        public string NotAvailableTemplateTooltip
        {
            get
            {
                return notAvailableTemplateTooltip;
            }
            set
            {
                if (notAvailableTemplateTooltip == value)
                    return;
                notAvailableTemplateTooltip = value; 
                RaiseViewModelPropertyChanged("NotAvailableTemplateTooltip");
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the frame to be used to create/save this instance.
        /// </summary>
        /// <value>The frame identifier.</value>
        [RaisePropertyChanged]
        public Guid FrameId
        {
            get
            {
                return frameId;
            }
            set
            {
                if (frameId == value)
                    return;
                frameId = value;
                RaiseViewModelPropertyChanged("FrameId");
            }
        }
        /// <summary>
        /// Used to check the NodeItem is System 
        /// </summary>
        public bool IsSystemNode { get; set; }

        /// <summary>
        /// Gets or sets the Graphic Design.
        /// </summary>
        /// <value>Graphic Design.</value>
        [RaisePropertyChanged]
        public GraphicDesign GraphicDesign
        {
            get
            {
                return graphicDesign;
            }
            set
            {
                if (graphicDesign == value)
                    return;
                graphicDesign = value;
                RaiseViewModelPropertyChanged("GraphicDesign");
            }
        }
        /// <summary>
        /// Gets / sets number of Row Items Count column.
        /// </summary>
        /// <value>The Row Items Count column.</value>
        public int RowItemCount { get; set; }
        /// <summary>
        /// Check whether the row item is matching
        /// </summary>
        public bool IsRowItemNotMatching { get; set; }

        /// <summary>
        /// Check whether the folder is exits
        /// </summary>
        public bool ParentFolderNotExists { get; set; }

        /// <summary>
        /// Check whether the template is valid
        /// </summary>
        public bool InvalidTemplate { get; set; }

        /// <summary>
        /// Check whether the Non Template Fields are valid
        /// </summary>
        public bool InvalidNonTemplateFields { get; set; }

        /// <summary>
        /// Check whether the folder is in Csv
        /// </summary>
        public bool FolderMissingInCsv { get; set; }

        /// <summary>
        /// Check whether the current import data is valid
        /// </summary>
        public bool InvalidWorkspaceInCsv { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeItemViewModel"/> class.
        /// </summary>
        public NodeItemViewModel()
        {
            // ChildrenList holds the working, sortable order that sorting and reset rearrange.
            ChildrenList = new SuspendableObservableCollection<NodeItemViewModel>();
            FailedChildrenList = new List<NodeItemViewModel>();
            Children = new SuspendableObservableCollection<NodeItemViewModel>();
            SortDescriptions = new SuspendableObservableCollection<SortDescription>();

            // Only additions to ChildrenList are copied into Children; removals, moves and resets
            // are not mirrored, so Children keeps the order in which items were first added.
            ChildrenList.CollectionChanged += OnChildrenCollectionChanged;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NodeItemViewModel"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public NodeItemViewModel(NodeItemViewModel parent)
            : this()
        {
            // Setting a parent makes this node read the parent's sort settings instead of its own.
            Parent = parent;
        }

        #endregion

        #region properties
        
        public event EventHandler CheckBoxSelected;
        public bool IsCheckEventFromUserInterface { get; set; }
        public SuspendableObservableCollection<NodeItemViewModel> ChildrenList { get; private set; }        
        public List<NodeItemViewModel> FailedChildrenList { get; private set; }
        public SuspendableObservableCollection<NodeItemViewModel> Children { get; private set; }
        /// <summary>
        /// Gets / sets whether the node item is an instance.
        /// </summary>
        /// <value><c>true</c> if it is an instance; otherwise, <c>false</c>.</value>
        public bool IsInstance { get; set; }
        /// <summary>
        /// Gets / sets whether the node item is an workspace.
        /// </summary>
        /// <value><c>true</c> if it is an workspace; otherwise, <c>false</c>.</value>
        public bool IsWorkspace { get; set; }
        /// <summary>
        /// Gets a value indicating whether the CheckBox will be Enabled or Not
        /// </summary>
        /// <value><c>true</c> if it is ; otherwise, <c>false</c>.</value>
        public bool IsCheckboxEnabled { get { return (IsInstance || (IsWorkspace && (TemplateValidity == TemplateValidity.Valid))); } }

        /// <summary>
        /// Gets / sets the identifier.
        /// </summary>
        public string Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                if (identifier == value)
                    return;
                identifier = value;
                RaiseViewModelPropertyChanged(() => Identifier);
            }
        }
        /// <summary>
        /// Gets / sets whether the node item IsSelected Or Not
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return selected;
            }
            set
            {
                if (selected == value)
                    return;
                selected = value;
                // The event fires only when the UI flag is set, so code can change the selection
                // without starting the checkbox handling; it fires before the property change is
                // raised.
                if (CheckBoxSelected != null && IsCheckEventFromUserInterface)
                    CheckBoxSelected(this, null);
                RaiseViewModelPropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// Gets / sets whether the node item IsExpanded Or Not
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return expanded;
            }
            set
            {
                if (expanded == value)
                    return;
                // The field is set before sorting so that ResetTreeItems, which only recurses into
                // expanded folders, sees this node as expanded.
                expanded = value;
                if (value)
                {
                    if (SortDescriptions.Any())
                    {
                        foreach (var s in SortDescriptions)
                        {
                            // Each sort description is applied in turn as a full sort of the
                            // subtree, so the last description in the list decides the final
                            // order.
                            Sort(new TreeItemCollectionComparer(s));
                        }
                    }
                    else
                    {
                        // With no sort settings, the children are put back into their original
                        // order instead of being sorted.
                        this.ResetTreeItems();
                    }
                }
                // Sorting happens only on expanding; collapsing just records the new state and
                // raises the change.
                RaiseViewModelPropertyChanged(() => IsExpanded);
            }
        }
        /// <summary>
        /// Gets / sets whether the node item is an folder,
        /// Folder will be Instance(If Empty Folder) or Workspace or Root folder.
        /// </summary>
        /// <value><c>true</c> if it is an folder; otherwise, <c>false</c>.</value>
        public bool IsFolder
        {
            get
            {
                // A node that is neither an instance nor a workspace counts as a folder, so an
                // empty instance folder with both flags false is treated as a folder too.
                return !(IsInstance || IsWorkspace);
            }
        }
        /// <summary>
        /// Gets / sets the Parent
        /// </summary>
        public NodeItemViewModel Parent { get; set; }

        /// <summary>
        /// Gets / sets Sort Commands
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public SuspendableObservableCollection<SortDescription> SortDescriptions
        {
            get
            {
                // Only the root node keeps its own list; every other node reads its parent's, so
                // all nodes in one tree share a single set of sort settings and changing them at
                // the root affects every descendant.
                return Parent == null ? sortDescriptions : Parent.SortDescriptions;
            }
            private set
            {
                // The collection assigned here replaces whatever this check created, so the stored
                // list is whatever the caller passed, including null.
                if (sortDescriptions == null)
                    sortDescriptions = new SuspendableObservableCollection<SortDescription>();
                sortDescriptions = value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Sorts the specified comparer.
        /// </summary>
        /// <param name="comparer">The comparer.</param>
        public void Sort(TreeItemCollectionComparer comparer)
        {
            // Children are sorted before this node's own list, so every subtree is ordered on the
            // way back up the recursion.
            foreach (var child in ChildrenList)
            {
                child.Sort(comparer);
            }
            // Sorting goes through ChildrenList only; Children is not reordered, because the
            // change handler mirrors only additions.
            ChildrenList.Sort(item => item, comparer);
        }

        ///<summary>
        /// Represents the method that will handle the collection changes.
        ///</summary>
        ///<param name="sender">The source of the event.</param>
        ///<param name="e">An System.Collections.Specialized.NotifyCollectionChangedEventArgs that contains the event data.</param>
        private void OnChildrenCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                    // Children keeps the original insertion order and serves as the reference that
                    // ResetTreeItems uses to rebuild the initial order.
                    Children.AddRange(e.NewItems.Cast<NodeItemViewModel>());
                    break;
            }
        }

        #endregion
    }
}
