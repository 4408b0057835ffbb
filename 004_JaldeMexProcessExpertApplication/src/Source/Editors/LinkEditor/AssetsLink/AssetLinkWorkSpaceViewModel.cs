/*
 * View model for the asset link workspace pane. It holds the list of workspace view models, the
 * single selected item and the collection of selected workspaces, and it turns the current
 * selection into context menu commands. Commands uses the multi-selection menu when more than one
 * workspace is selected, uses the single-item menu otherwise, and returns null while the view
 * model has errors or nothing is selected. Contextual help for the pane resolves to the same help
 * context whatever item is asked about.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.AssetsLink
{
    public class AssetLinkWorkSpaceViewModel : InteractiveViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// Both constructors create this list empty.
        /// </summary>
        public JaldeMex.ProcessExpert.Collections.ObservableCollection<WorkSpaceViewModel> LinksWorkSpace { get; set; }

        [RaisePropertyChanged]
        public WorkSpaceViewModel SelectedItem
        {
            get { return selectedItem; }
            set
            {
                // Notifies only on a real change, so reassigning the same item is silent.
                if (selectedItem != value)
                {
                    selectedItem = value;
                    RaiseViewModelPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// The UI replaces this through the SelectedWorkSpaces setter and may set it to null.
        /// </summary>
        ObservableCollection<object> selectedWorkSpaces = new ObservableCollection<object>();
        WorkSpaceViewModel selectedItem;

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK, property is set from UI when user selects instances")]
        public ObservableCollection<object> SelectedWorkSpaces
        {
            // When the field is null, each read returns a new empty collection that is not stored,
            // so items added to it are not kept.
            get { return selectedWorkSpaces ?? new ObservableCollection<object>(); }
            set { selectedWorkSpaces = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssetLinkWorkSpaceViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        public AssetLinkWorkSpaceViewModel(object model, IViewFrame frame) : base(model, frame)
        {
            // This constructor sets no InputCommand and keeps the selection collection from the
            // field initializer.
            LinksWorkSpace = new JaldeMex.ProcessExpert.Collections.ObservableCollection<WorkSpaceViewModel>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AssetLinkWorkSpaceViewModel" /> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public AssetLinkWorkSpaceViewModel(IViewFrame frame) : base(frame)
        {
            selectedWorkSpaces = new ObservableCollection<object>();
            LinksWorkSpace = new JaldeMex.ProcessExpert.Collections.ObservableCollection<WorkSpaceViewModel>();
            // Only the frame-only constructor wires up keyboard input handling for the selected
            // items.
            InputCommand = new MultiItemsInputBindingCommand(frame, Model, null)
            {
                IsSourceViewModelParent = true
            };
        }


        /// <summary>
        /// Provides the commands that are associated with the selected tree items
        /// </summary>
        /// <value>The commands</value>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                IEnumerable<ICommand> commands = null;
                if (!HasErrors)
                {
                    // More than one selection takes the multi-select menu; otherwise the single
                    // SelectedItem is used, when there is one.
                    if (SelectedWorkSpaces != null && SelectedWorkSpaces.Count > 1)
                    {
                        // Only selected entries that implement IViewModel are included in the
                        // selection map.
                        List<IViewModel> selectedViewModels = SelectedWorkSpaces.OfType<IViewModel>().ToList();

                        WorkSpaceViewModel selected = SelectedItem;
                        // When a workspace root is among the selected entries, the first root
                        // found replaces SelectedItem as the anchor for the menu.
                        if (SelectedWorkSpaces.OfType<AssetWorkSpaceRootViewModel>().Any())
                        {
                            selected = SelectedWorkSpaces.OfType<AssetWorkSpaceRootViewModel>().First();
                        }

                        // The anchor's model and view model are passed together with a map built
                        // from all selected view models.
                        commands = Frame.DomainObjectService.GetContextMenuCommandsForSelection(selected.Model, selected, ObservableViewModelBase.SelectedModelToViewModelMap(selectedViewModels));
                    }
                    else if (SelectedItem != null)
                        commands = Frame.DomainObjectService.GetContextMenuCommands(SelectedItem.Model, SelectedItem);
                }

                return commands;
            }
        }

        #region IContextualHelpProvider implementation

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns the same context for every item and invocation context.
            return new HelpContext("AE.AssetWorkspacePane", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every help request for this pane.
            return true;
        }

        #endregion
    }
}
