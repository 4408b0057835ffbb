namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    using Data.DataObjects;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ProgressStatus;
    using JaldeMex.ProcessExpert.Collections;
    using JaldeMex.ProcessExpert.Controls;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
    using JaldeMex.ProcessExpert.Vjc.Client.Resources;
    using JaldeMex.ProcessExpert.Vjc.Project;

    using Telerik.Windows.Controls.Data.PropertyGrid;

    /// <summary>
    /// Board 
    /// </summary>
    public class BoardViewModel : TransientItemViewModel, IProgressStateProvider, IContextualHelpProvider
    {
        /// <summary>
        /// Board.
        /// </summary>
        private readonly CommunicationBoard board;

        /// <summary>
        /// Holds property definition for the property grid
        /// </summary>
        private PropertyDefinitionCollection properties;

        /// <summary>
        /// Holds the Address value.
        /// </summary>
        private int addressValue;

        /// <summary>
        /// The protocol value holds the protocol selected in protocol type combobox.
        /// </summary>
        private string protocolValue = "OFSOPC";

        /// <summary>
        /// Holds the list of protocols supported
        /// </summary>
        private readonly List<string> protocols = new List<string> { "OFSOPC", "OPCUA" };

        /// <summary>
        /// Protocol values holds the collection of protocols
        /// </summary>
        private ObservableCollection<string> protocolValuesCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="BoardViewModel"/> class.
        /// </summary>
        /// <param name="board">A board entity</param>
        /// <param name="parent">Parent of this board.</param>
        /// <param name="viewFrame">The view frame where this item is rendered.</param>
        public BoardViewModel(CommunicationBoard board, ITreeListViewItemViewModel parent, IViewFrame viewFrame)
            : base(board, parent, viewFrame)
        {
            this.board = board;

            this.IconResourceKey = "Vjc_CommunicationBoard";
            this.IconBrushKey = "BR_SE_Honeysuckle_orange";
            this.BackgroundBrushKey = "ContainerGray";

            // Ports are observed for the lifetime of this item; CleanUpmanagedResources detaches
            // the same handler so the board does not keep this view model alive.
            ((System.Collections.Specialized.INotifyCollectionChanged)this.board.CommunicationPorts).CollectionChanged += this.PortCollectionChanged;
            // The combo box source starts with the two known protocols, so the list is never empty
            // even before the board's own value is read.
            this.protocolValuesCollection = new ObservableCollection<string>();
            this.protocolValuesCollection.AddRange(this.protocols);
            // Type returns protocolValue, read from the board here, so this check only adds an
            // entry if the stored protocol is not one of the known protocols.
            this.protocolValue = this.board.ProtocolType;
            if (!string.IsNullOrEmpty(this.Type) && !this.protocolValuesCollection.Contains(this.Type))
            {
                this.protocolValuesCollection.Add(this.Type);
            }

            // Property definitions bind to this instance, so they are built last, once the fields
            // they read are set.
            this.InitializeProperties();
        }

        /// <summary>
        /// Gets the collection of protocols
        /// </summary>
        public ObservableCollection<string> ProtocolCollection
        {
            get
            {
                return this.protocolValuesCollection;
            }
        }

        /// <summary>
        /// Gets a value indicating whether given entity is locked.
        /// </summary>
        public bool IsBaseEntityLocked
        {
            get { return this.EntityLocked(); }
        }

        /// <summary>
        /// Method to check if entity is locked
        /// </summary>
        /// <returns>true- if locked ,else false</returns>
        public bool EntityLocked()
        {
            // Any model that is not a CommunicationBoard is reported as unlocked.
            bool isLock = false;
            var boardItem = this.Model as CommunicationBoard;
            if (boardItem != null)
            {
                isLock = boardItem.ShowLock;
            }

            return isLock;
        }

        #region IProgressStateProvider Members

        /// <summary>
        /// Gets the progress icon to be rendered with this item.
        /// </summary>
        public System.Windows.Media.Geometry ProgressIcon
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets a value indicating whether progress of this state is visible or not.
        /// </summary>
        public bool IsProgressStateVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the tool tip to be used with the progress icon.
        /// </summary>
        public string ProgressTooltip
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Property change event handler for the controlled Model
        /// </summary>
        /// <param name="sender">The object raise the event.</param>
        /// <param name="e">Event parameters</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "ShowLock":
                    // The lock flag is computed from ShowLock, so the view must re-read it
                    // whenever ShowLock changes on the model.
                    this.RaiseViewModelPropertyChanged("IsBaseEntityLocked");
                    break;
            }

            // The base handler still runs for every property, including ShowLock.
            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Gets or sets the properties that should be shown in the property grid
        /// </summary>
        public PropertyDefinitionCollection Properties
        {
            get
            {
                return this.properties;
            }

            private set
            {
                this.properties = value;

                // The expression names the backing field, not the Properties property, so the
                // change notification carries that member's name.
                this.RaiseViewModelPropertyChanged(() => this.properties);
            }
        }

        /// <summary>
        /// Gets the display type name which is showned in the tool tips.
        /// </summary>
        public override string DisplayTypeName
        {
            get
            {
                return VjcTextResources.Board;
            }
        }

        /// <summary>
        /// Indicates whether the board can be deleted.
        /// </summary>
        /// <returns>
        /// An Object of the DeleteConfirmationData class providing the details about the CanDelete status,Message content to be shown and other view items visbility in and the Message box
        /// </returns>
        public override DeleteConfirmationData CanDelete()
        {
            return new DeleteConfirmationData { CanDelete = true, IsVisible = true };
        }

        /// <summary>
        /// Indicates whether the item is showing properties.
        /// </summary>
        /// <returns>True if the its able to show properties; otherwise false.</returns>
        public override bool CanShowProperties()
        {
            return true;
        }

        /// <summary>
        /// Shows the properties of the board item.
        /// </summary>
        public override void ShowProperties()
        {
            CommunicationBoard board = (CommunicationBoard)this.Model;
            // The board key identifies the frame, and the delegate creates the content only when
            // the frame needs it.
            FrameCreationParameters creationParameters = new FrameCreationParameters(this.Frame.System, "Project", "CommunicationBoardProperties", typeof(BoardPropertiesViewModel), board.Key, delegate { return new BoardPropertiesViewModel(this); })
                {
                };
            // The project view model is found five levels up the tree; a different nesting depth
            // makes the cast yield null and this line throw.
            IViewFrame searchResultsFrame = (this.Parent.Parent.Parent.Parent.Parent as ProjectViewModel).GetInnerWorkSpace().FirstOrDefaultWorkArea.OpenFrame(creationParameters);

            // The board stays locked for viewing while its properties frame is open.
            searchResultsFrame.LockForViewing(board, "editing properties");
            searchResultsFrame.Content.Title = string.Format(CultureInfo.CurrentCulture, ProjectWorkArea.Resources.ProjectTextResources.PropertiesTitleWithProjectName, this.Identifier, this.Parent.Parent.Parent.Parent.Parent.Identifier);
            // The tooltip lists the full dotted path of all five ancestors ending with this board,
            // e.g. "'P.C.S.I.B.Board1' Properties".
            searchResultsFrame.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}' {1}", this.Parent.Parent.Parent.Parent.Parent.Identifier + "." + this.Parent.Parent.Parent.Parent.Identifier + "." + this.Parent.Parent.Parent.Identifier + "." + this.Parent.Parent.Identifier + "." + this.Parent.Identifier + "." + this.Identifier, "Properties");
            searchResultsFrame.IconResourceKey = "EditProperties";
            // The cached protocol is refreshed from the board before the frame loads, so the grid
            // shows the stored type and not a stale selection.
            this.protocolValue = this.board.ProtocolType;
            searchResultsFrame.LoadData();
        }
        
        private void InitializeProperties()
        {
            this.Properties = new PropertyDefinitionCollection();

            foreach (var propertyDef in this.GetProperties())
            {
                this.Properties.Add(propertyDef);
            }
        }

        private IEnumerable<PropertyDefinition> GetProperties()
        {
            List<PropertyDefinition> properties = new List<PropertyDefinition>();

            properties.Add(new BasePropertyDefinition()
            {
                Binding = new Binding("Identifier") { Source = this },
                DisplayName = "Identifier",
                GroupName = "General"
            });

            properties.Add(new BasePropertyDefinition()
            {
                Binding = new Binding("Description") { Source = this },
                DisplayName = "Description",
                GroupName = "General"
            });
            // This binds to the Type property on this view model.
            properties.Add(new BasePropertyDefinition
            {
                Binding = new Binding("Type") { Source = this },
                DisplayName = "Type",
                GroupName = "Attributes"
            });

            properties.Add(new BasePropertyDefinition
            {
                Binding = new Binding("Address") { Source = this },
                DisplayName = "Address",
                GroupName = "Attributes"
            });
            return properties;
        }

        /// <summary>
        /// Cleans up the unmanaged resources of the derived view model.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            // This is the unsubscription paired with the one in the constructor.
            ((System.Collections.Specialized.INotifyCollectionChanged)board.CommunicationPorts).CollectionChanged -= this.PortCollectionChanged;
        }

        /// <summary>
        /// Port Collection Changed
        /// </summary>
        /// <param name="sender">The object raising the event.</param>
        /// <param name="e">Event parameters</param>
        private void PortCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Indicates whether the renaming is possible.
        /// </summary>
        /// <returns>Returns true if renaming is possible, otherwise false</returns>
        public override Tuple<bool, bool> CanRename()
        {
            // Both flags are always true, so renaming is never refused for a board.
            return new Tuple<bool, bool>(true, true);
        }

        /// <summary>
        /// Method to display Communication Ports of the board
        /// </summary>
        public void openPortsFrame()
        {
            // The parent chain is walked as BoardsViewModel, then IoServerViewModel,
            // ServicesViewModel, ClusterViewModel and VjcProjectViewModel; any other shape ends in
            // a null dereference.
            IoServerViewModel ioServer = (((this.Parent as BoardsViewModel).Parent) as IoServerViewModel);
            ClusterViewModel cluster = (ioServer.Parent as ServicesViewModel).Parent as ClusterViewModel;
            VjcProjectViewModel vjcProjectViewModel = cluster.Parent as VjcProjectViewModel;
            IWorkspace workSpace = vjcProjectViewModel.GetInnerWorkSpace();
            // The workspace height is set before the frame is opened.
            workSpace.InitialHeight = 263d;
            IWorkArea workArea = workSpace.FirstOrDefaultWorkArea;
            
            FrameCreationParameters creationParameters = new FrameCreationParameters(this.Frame.System, this.Frame.Domain, "ProjectExplorer", typeof(PortListFrameViewModel), this.board.Key, delegate { return new PortListFrameViewModel(this); })
            {
                ViewTitle = string.Format(CultureInfo.CurrentCulture, ProjectWorkArea.Resources.ProjectTextResources.PropertiesTitleWithProjectName,
                                                                                                                      this.Identifier,
                                                                                                                      vjcProjectViewModel.Identifier)

            };
            IViewFrame portFrame = workArea.OpenFrame(creationParameters);
            // The port list locks both the I/O server and the board, so neither can be edited
            // elsewhere while it is open.
            portFrame.LockForViewing(ioServer.Model, VjcTextResources.BoardLockMessage);
            portFrame.LockForViewing(this.board, VjcTextResources.BoardLockMessage);
            // The project name goes inside the quotes first, followed by the dotted path from the
            // next ancestor down to this board.
            portFrame.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}.{1}' {2}", this.Parent.Parent.Parent.Parent.Parent.Identifier, this.Parent.Parent.Parent.Parent.Identifier + "." + this.Parent.Parent.Parent.Identifier + "." + this.Parent.Parent.Identifier + "." + this.Parent.Identifier + "." + this.Identifier, "Ports");
            portFrame.IconResourceKey = this.IconResourceKey;
            portFrame.LoadData();
        }

        /// <summary>
        /// Name Property for the Board.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return this.board.Identifier;
            }
            set
            {
                // An unchanged name sends no update command.
                if (this.board.Identifier != value)
                {
                    this.UpdateProperty(() => this.Identifier, CommandInvokingEnvironments.View, value, null);
                }
            }
        }

        /// <summary>
        /// Address Edit Control.
        /// </summary>
        public int Address
        {
            get
            {
                // The getter also re-syncs the cached address from the board on every read.
                this.addressValue = this.board.Address;
                return this.board.Address;
            }

            set
            {
                if (this.board.Address != value)
                {
                    // An int converted to a string always parses back, so the else branch is not
                    // reached for any int input.
                    if (this.ValidateAddress(value.ToString()))
                    {
                        this.addressValue = value;
                        this.UpdateProperty(() => this.Address, CommandInvokingEnvironments.View, value, null);
                    }
                    else
                    {
                        // When a value is rejected, the cache goes back to the stored address and
                        // the notification below makes the editor show it again.
                        this.addressValue = this.board.Address;
                    }

                    // The view is notified on both paths, so the bound editor always re-reads the
                    // board's address.
                    this.RaiseViewModelPropertyChanged(() => this.Address);
                }
            }
        }

        /// <summary>
        /// Validates the string address value.
        /// </summary>
        /// <param name="addressValue">The <see cref="System.String"/>string value that has to be validated.</param>
        /// <returns>True if the string value is valid as address value; otherwise false.</returns>
        private bool ValidateAddress(string addressValue)
        {
            int address = 0;
            if (int.TryParse(addressValue, out address))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Type edit control
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "OK here. Since at server side the property name used is type and at this point schema cannot be changed")]
        public string Type
        {
            get
            {
                return this.protocolValue;
            }

            set
            {
                // Null, empty or unchanged values are ignored, so the protocol is never cleared
                // from this property.
                if (this.protocolValue != value && !string.IsNullOrEmpty(value))
                {
                    // The previous value is captured before the field is overwritten, so it can be
                    // taken out of the combo list below.
                    string protocol = this.Type;
                    this.protocolValue = value;
                    this.UpdateProperty<string>(() => this.Type, CommandInvokingEnvironments.View, value, null);

                    // Only custom entries are added or removed; the two built-in protocols always
                    // stay in the list.
                    if (!(this.protocols.Contains(protocol)))
                    {
                        this.protocolValuesCollection.Remove(protocol);
                    }
                    
                    if (!this.protocols.Contains(value))
                    {
                        this.protocolValuesCollection.Add(value);
                    }

                    this.RaiseViewModelPropertyChanged(() => this.Type);
                }
            }
        }

        /// <summary>
        /// Returns true if this instance can handle the specified item and context.
        /// </summary>
        /// <param name="item">The item model associated with the object that is invoking contextual help.</param>
        /// <param name="invokeContext">The context in which contextual help was invoked.</param>
        /// <returns>true or false</returns>
        /// <remarks>
        /// This method is invoked prior to GetHelpContext. If false is returned, GetHelpContext will NOT be invoked on this instance
        /// at which time Launching event on AdxsContextualHelpMenu will be extracted until another instance of ICondextualHelpProvider returns true.
        /// </remarks>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help is handled only when no more specific help item has been given.
            return item.HelpItem == null;
        }

        /// <summary>
        /// Gets the help context for help invocation by this instance for the specified item and context.
        /// </summary>
        /// <param name="item">The item model associated with the object that is invoking contextual help.</param>
        /// <param name="invokeContext">The context in which contextual help was invoked.</param>
        /// <returns>help context</returns>
        /// <remarks>
        /// This methid is invoked only when CanHandle returns true.
        /// </remarks>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.Board", false, "");
        }
    }
}
