/*
 * Builds a tree of save locations and keeps track of which nodes the user has checked. A
 * constructor creates the grid model and sends a GetRoot query for the current model, passing the
 * list of groups along with it. The OnRoot callback then builds the root node, focuses it on each
 * group's path, adds it to RootCollection and clears IsLoading. Each node reports check changes
 * back through OnSelectionChange, which keeps SelectedLocations and IsDisable in step.
 * CleanUpmanagedResources releases the menu commands, empties the selection and disposes every
 * root node.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Repository;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Queries;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The Select a location viewmodel.
    /// </summary>
    public class SaveLocationViewModel : InteractiveViewModelBase, ISaveLocationOwner
    {
        /// <summary>
        /// Starts as true so the view shows its loading state until OnRoot adds the root node.
        /// </summary>
        private bool isLoading = true;
        private string loadingInformation = string.Empty;
        private bool isDisable;
        /// <summary>
        /// Filled only by OnRoot, which adds one root node for each GetRoot query answered; each
        /// constructor sends at most one query.
        /// </summary>
        private readonly ObservableCollection<SaveLocationNodeViewModel> rootCollection = new ObservableCollection<SaveLocationNodeViewModel>();
        /// <summary>
        /// Holds the checked nodes with no duplicates, kept in step by OnSelectionChange.
        /// </summary>
        private readonly ObservableCollection<SaveLocationNodeViewModel> selectedLocations = new ObservableCollection<SaveLocationNodeViewModel>();
        private List<IContextMenuCommand> menuCommands;
        private Visibility checkBoxVisibility;
        private bool isSetParentPathForAllSelected;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveLocationViewModel"/> class.
        /// </summary>
        /// <param name="sender">the sender model</param>
        /// <param name="isDuplicate">Indicates whether should load all active seletion locations option</param>
        /// <param name="frame">the view frame</param>
        public SaveLocationViewModel(List<Group> sender, bool isDuplicate, IViewFrame frame) : base(frame)
        {
            this.IsLoading = true;
            // Check boxes stay hidden unless isDuplicate turns them on below. The other
            // constructor never sets this field, so there it keeps its default value,
            // Visibility.Visible.
            this.CheckBoxVisibility = Visibility.Collapsed;
            this.LoadingInformation = Strings.Loading;
            this.GridDataModel = new GridViewDataControlViewModel(this.Context.Aggregate, frame, null);
            // The sender list goes in as the extra query argument and reaches OnRoot as e[0];
            // OnRoot casts it back to List<Group>.
            this.Context.Query<Root>(new GetRoot { Target = this.Model }, this.OnRoot, sender);
            // Fetches the context menu commands for this.Model, independent of whether the root
            // has loaded yet.
            this.UpdateMenu();

            if (isDuplicate)
            {
                this.CheckBoxVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveLocationViewModel"/> class.
        /// </summary>
        /// <param name="sender">the sender model</param>
        /// <param name="frame">the view frame</param>
        /// <param name="loadLocations">indicates whether should load locations or not</param>
        public SaveLocationViewModel(List<Group> sender, IViewFrame frame, bool loadLocations) : base(frame)
        {
            this.IsLoading = true;
            this.LoadingInformation = Strings.Loading;
            this.GridDataModel = new GridViewDataControlViewModel(this.Context.Aggregate, frame, null);

            // When loadLocations is false, no query is sent, so OnRoot never runs, RootCollection
            // stays empty and IsLoading stays true.
            if (loadLocations)
            {
                this.Context.Query<Root>(new GetRoot { Target = this.Model }, this.OnRoot, sender);
            }

            this.UpdateMenu();
        }

        /// <summary>
        /// Gets or sets a value indicating whether its in loading mode.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return this.isLoading;
            }

            set
            {
                this.isLoading = value;
                this.RaiseViewModelPropertyChanged(() => this.IsLoading);
            }
        }

        /// <summary>
        /// Gets or sets the save location view context menu.
        /// </summary>
        [RaisePropertyChanged]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Setter is used indirectly when props are changed and required.")]
        public List<IContextMenuCommand> MenuCommands
        {
            get
            {
                return this.menuCommands;
            }

            set
            {
                // Comparing references means assigning the same list again raises no change
                // notification.
                if (this.menuCommands != value)
                {
                    this.menuCommands = value;
                    this.RaiseViewModelPropertyChanged(() => this.MenuCommands);
                }
            }
        }

        /// <summary>
        /// Gets the RootCollection object.
        /// </summary>
        public ObservableCollection<SaveLocationNodeViewModel> RootCollection
        {
            get
            {
                return this.rootCollection;
            }
        }

        /// <summary>
        /// Gets the SelectedLocations object.
        /// </summary>
        public ObservableCollection<SaveLocationNodeViewModel> SelectedLocations
        {
            get
            {
                return this.selectedLocations;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the CheckBoxes should be shown.
        /// </summary>
        [RaisePropertyChanged]
        public Visibility CheckBoxVisibility
        {
            get
            {
                return this.checkBoxVisibility;
            }

            set
            {
                if (this.checkBoxVisibility != value)
                {
                    this.checkBoxVisibility = value;
                    this.RaiseViewModelPropertyChanged(() => this.CheckBoxVisibility);
                }
            }
        }

        /// <summary>
        /// Gets or sets the LoadingInformation.
        /// </summary>
        public string LoadingInformation
        {
            get
            {
                return this.loadingInformation;
            }

            set
            {
                // Skips the notification when the text is unchanged.
                if (this.loadingInformation == value)
                {
                    return;
                }

                this.loadingInformation = value;
                this.RaiseViewModelPropertyChanged(() => this.LoadingInformation);
            }
        }

        /// <summary>
        /// Gets the status indicates if the checkbox is checked for one node in any location tree or not.
        /// </summary>
        /// <value>
        /// The status true or false.
        /// </value>
        public bool IsDisable
        {
            // Set by OnSelectionChange to true while at least one location is checked.
            get { return this.isDisable; }
            set
            {
                this.isDisable = value;
                this.RaiseViewModelPropertyChanged(() => this.IsDisable);
            }
        }

        /// <summary>
        /// Is set parent path for all selected instances.
        /// </summary>
        public bool IsSetParentPathForAllSelected
        {
            get
            {
                return this.isSetParentPathForAllSelected;
            }

            set
            {
                this.isSetParentPathForAllSelected = value;
                this.RaiseViewModelPropertyChanged(() => this.IsSetParentPathForAllSelected);
            }
        }

        /// <summary>
        /// Gets the GridDataModel object.
        /// </summary>
        public GridViewDataControlViewModel GridDataModel { get; private set; }

        /// <summary>
        /// Gets the Context object.
        /// </summary>
        public TemplatizationContext Context
        {
            get
            {
                TemplatizationContext context = null;
                // Picks the cast from the runtime type of Frame.ContextInfo; both casts are
                // assigned to a TemplatizationContext.
                if (this.Frame.ContextInfo is BaseTemplateEditorContext)
                {
                    context = (BaseTemplateEditorContext)this.Frame.ContextInfo;
                }
                else
                {
                    context = (TemplateExplorerContext)this.Frame.ContextInfo;
                }

                return context;
            }
        }

        private void OnRoot(Root root, params object[] e)
        {
            // e[0] is the group list passed at the constructor's query call.
            var sender = (List<Group>)e[0];
            // The root node starts expanded, whether or not any groups were passed.
            var viewModel = new SaveLocationNodeViewModel(root, this, this.Context.ViewFrame) { IsExpanded = true };
            if (sender.Any())
            {
                // For each group, Helper.GetRootStack fills a fresh stack through the ref
                // argument. That stack and the group go to FocusStack on the same root node, so
                // two groups mean two FocusStack calls on one node.
                foreach (var item in sender)
                {
                    var target = new Stack<Node>();
                    Helper.GetRootStack(item, ref target);
                    viewModel.FocusStack(target, item);
                }
            }
            else
            {
                viewModel.IsExpanded = true;
            }

            // The root is added before IsLoading is cleared, so the tree already holds it when the
            // loading state ends.
            this.RootCollection.Add(viewModel);
            this.IsLoading = false;
        }

        /// <summary>
        /// Adds a checked node only if it is missing and removes an unchecked node only if present.
        /// For example, reporting an already listed checked node twice leaves the count at 1, and
        /// reporting an unchecked node that was never listed does nothing.
        /// </summary>
        public void OnSelectionChange(SaveLocationNodeViewModel sender)
        {
            if (sender.IsChecked && !this.SelectedLocations.Contains(sender))
            {
                this.SelectedLocations.Add(sender);
            }

            if (!sender.IsChecked && this.SelectedLocations.Contains(sender))
            {
                this.SelectedLocations.Remove(sender);
            }

            // Recomputed from the list after every change: 0 entries gives false, 1 or more gives
            // true.
            this.IsDisable = this.SelectedLocations.Any();
        }

        internal void RemoveSelectedLocations()
        {
            // Unchecks only nodes that are both checked and IsSelected. ToList takes a copy so the
            // loop does not enumerate SelectedLocations itself, which OnSelectionChange changes.
            foreach (var location in this.SelectedLocations.Where(l => l.IsSelected).ToList())
            {
                location.IsChecked = false;
            }
        }

        protected void UpdateMenu()
        {
            // Clears the current command list before it is replaced. On the first call, from a
            // constructor, the list is still null.
            Helper.CleanCommands(this.MenuCommands);
            // Asks the domain object service for the ContextMenu trigger commands of this.Model
            // and stores them as a new list, which raises MenuCommands.
            this.MenuCommands = this.Frame.DomainObjectService.GetCommandTriggersCommands(this.Model, this, null, CommandTriggers.ContextMenu, true).ToList();
        }

        /// <summary>
        /// The clean up managed resource method
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Commands are cleaned before the reference is dropped, since CleanCommands needs the
            // list.
            Helper.CleanCommands(this.MenuCommands);
            this.MenuCommands = null;
            this.SelectedLocations.Clear();

            // Each root node is disposed before the collection is cleared; after Clear the nodes
            // could no longer be reached here.
            foreach (var node in this.RootCollection)
            {
                node.Dispose();
            }

            this.RootCollection.Clear();
            // Runs the base cleanup last, after this class has released its own state.
            base.CleanUpmanagedResources();
        }
    }
}
