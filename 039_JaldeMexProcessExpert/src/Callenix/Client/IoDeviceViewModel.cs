using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using Telerik.Windows.Controls.Data.PropertyGrid;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// IoDevice view-model
    /// </summary>
    public partial class IoDeviceViewModel : ServiceBaseViewModel
    {
        #region Fields

        private readonly IoDevice device;
        private readonly ProjectTreeItemViewModel parent;
        private bool _addressTextReadOnly;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="IoDeviceViewModel"/> class: the ports of the
        /// server's boards and the tag containers of its cluster are offered in the property grid.
        /// </summary>
        public IoDeviceViewModel(IoDevice device, ProjectTreeItemViewModel parent, IViewFrame viewFrame)
            : base(device, parent, viewFrame)
        {
            this.device = device;
            this.parent = parent;
            var server = (IoServer)(this.parent.Parent as ViewModelBase).Model;
            this.TagContainers = new ObservableTransformedCollection<TagContainer>(notify => notify());
            this.TagContainers.AddSource(server.Parent.Tags, tag => tag);
            foreach (var tag in this.TagContainers)
            {
                tag.PropertyChanged += this.OnTagContainerPropertyChanged;
            }

            this.TagContainers.CollectionChanged += this.OnTagContainersCollectionChanged;
            this.LoadPorts(server);
            server.CommunicationBoards.CollectionChanged += this.BoardsCollectionChanged;
            this.device.PropertyChanged += this.OnPropertyChanged;
            this.GetDeviceProperties();
        }

        /// <summary>
        /// Offers the ports of the server's boards, each watched for changes.
        /// </summary>
        private void LoadPorts(IoServer server)
        {
            if (this.Ports != null)
            {
                foreach (CommunicationPort port in this.Ports)
                {
                    port.PropertyChanged -= this.OnPortPropertyChanged;
                }

                this.Ports.CollectionChanged -= this.OnPortsCollectionChanged;
                this.Ports.Dispose();
            }

            this.Ports = new ObservableTransformedCollection<CommunicationPort>(notify => notify());
            foreach (var board in server.CommunicationBoards)
            {
                this.Ports.AddSource((IObservableCollection<CommunicationPort>)board.CommunicationPorts, port => port);
            }

            foreach (CommunicationPort port in this.Ports)
            {
                port.PropertyChanged += this.OnPortPropertyChanged;
            }

            this.Ports.CollectionChanged += this.OnPortsCollectionChanged;
        }

        /// <summary>
        /// Method that is called when the boards of the server change: the ports are offered anew.
        /// </summary>
        private void BoardsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                this.LoadPorts((IoServer)(this.parent.Parent as ViewModelBase).Model);
                this.RaiseViewModelPropertyChanged(() => this.Ports);
            });
        }

        #region Properties

        /// <summary>
        /// Gets or sets the address of io device
        /// </summary>
        public string Address
        {
            // Reads go straight to the device model, so the grid shows whatever the model holds,
            // including values changed elsewhere or by undo.
            get
            {
                return this.device.Address;
            }

            set
            {
                // Setting the current value again creates no command, so repeated grid writes add
                // no empty undo steps.
                if (this.device.Address != value)
                {
                    // The change goes through UpdateProperty as an undoable command rather than
                    // writing to the device directly.
                    this.UpdateProperty(() => this.Address, CommandInvokingEnvironments.UndoableCommands, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets AddressTextReadOnly
        /// </summary>
        [RaisePropertyChanged]
        public bool AddressTextReadOnly
        {
            get { return _addressTextReadOnly; }

            // Unlike the device-backed properties, this flag is view state only and is kept in
            // this field, not in the model.
            set
            {
                // The change notice is raised only on a real change, so bindings refresh only when
                // the editable state actually flips.
                if (_addressTextReadOnly != value)
                {
                    _addressTextReadOnly = value;
                    this.RaiseViewModelPropertyChanged("AddressTextReadOnly");
                }
            }
        }

        /// <summary>
        /// Gets or sets the startup mode of io device
        /// </summary>
        public Mode StartupMode
        {
            get
            {
                return this.device.StartupMode;
            }

            set
            {
                if (this.device.StartupMode != value)
                {
                    this.UpdateProperty(() => this.StartupMode, CommandInvokingEnvironments.UndoableCommands, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the priority of io device
        /// </summary>
        public string Priority
        {
            get
            {
                return this.device.Priority;
            }

            set
            {
                if (this.device.Priority != value)
                {
                    this.UpdateProperty(() => this.Priority, CommandInvokingEnvironments.UndoableCommands, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the memory allocation of io device
        /// </summary>
        public string Memory
        {
            get
            {
                // The number is shown with the current culture, so the text the user sees depends
                // on regional settings.
                return this.device.Memory.ToString(CultureInfo.CurrentCulture);
            }

            set
            {
                // The comparison is made on the culture-formatted text, the same form the getter
                // returns, so an unchanged value is recognized.
                if (this.device.Memory.ToString(CultureInfo.CurrentCulture) != value)
                {
                    this.UpdateProperty(() => this.Memory, CommandInvokingEnvironments.UndoableCommands, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the tag container of io device
        /// </summary>
        public TagContainer TagContainer
        {
            get
            {
                return this.device.TagContainer;
            }

            set
            {
                if (this.device.TagContainer != value)
                {
                    this.UpdateProperty(() => this.TagContainer, CommandInvokingEnvironments.UndoableCommands, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ports of the communication board
        /// </summary>
        public CommunicationPort Port
        {
            get
            {
                return this.device.CommunicationPort;
            }

            set
            {
                if (this.device.CommunicationPort != value)
                {
                    this.UpdateProperty(() => this.Port, CommandInvokingEnvironments.UndoableCommands, value);
                }
            }
        }

        /// <summary>
        /// Gets the list of Tags
        /// </summary>
        public ObservableTransformedCollection<TagContainer> TagContainers
        { get; private set; }

        /// <summary>
        /// Gets the collection of Ports under board (<see cref="CommunicationPort"/>)
        /// </summary>
        public ObservableTransformedCollection<CommunicationPort> Ports
        {
            get; private set;
        }

        /// <summary>
        /// Gets a display string suitable for showing this item
        /// </summary>
        public override string DisplayTypeName
        {
            get
            {
                return VjcTextResources.IODevice;
            }
        }
        #endregion

        #region Public methods       

        /// <summary>
        /// Method that is called to obtain the device properties to be displayed in property grid.
        /// </summary>
        public void GetDeviceProperties()
        {
            // The Address, TagContainers and Ports display names below are lookup keys:
            // UpdateIoAddress and the Propagate methods find these definitions by them, so
            // renaming one breaks those lookups.
            this.Properties.Add(new BasePropertyDefinition { Binding = new System.Windows.Data.Binding("Address") { Source = this }, DisplayName = "Address", GroupName = "Attributes" });
            this.Properties.Add(new BasePropertyDefinition { Binding = new System.Windows.Data.Binding("StartupMode") { Source = this }, DisplayName = "StartupMode", GroupName = "Attributes" });
            this.Properties.Add(new BasePropertyDefinition { Binding = new System.Windows.Data.Binding("Priority") { Source = this }, DisplayName = "Priority", GroupName = "Attributes" });
            this.Properties.Add(new BasePropertyDefinition { Binding = new System.Windows.Data.Binding("Memory") { Source = this }, DisplayName = "Memory", GroupName = "Attributes" });

            CollectionPropertyDefinition connectedTagContainerProperty = new CollectionPropertyDefinition()
            {
                Binding = new System.Windows.Data.Binding("TagContainers") { Source = this },
                DisplayName = "TagContainers",
                GroupName = "Relationships",
                DisplayMemberPath = "Identifier"
            };

            // A device with no tag container starts with an empty selection rather than holding
            // null.
            if (this.TagContainer != null)
            {
                connectedTagContainerProperty.SelectedItems.Add(this.TagContainer);
            }

            // The weak subscription lets the definition hold this view-model without keeping it
            // alive after it is cleaned up.
            WeakEventManager<CollectionPropertyDefinition, CollectionChangedEventArgs>.AddHandler(connectedTagContainerProperty, "SelectedItemsChangedEvent", this.OnSelectedTagsChanged);
            this.Properties.Add(connectedTagContainerProperty);

            CollectionPropertyDefinition connectedPortContainerProperty = new CollectionPropertyDefinition()
            {
                Binding = new System.Windows.Data.Binding("Ports") { Source = this },
                DisplayName = "Ports",
                GroupName = "Relationships",
                DisplayMemberPath = "Identifier"
            };

            if (this.Port != null)
            {
                connectedPortContainerProperty.SelectedItems.Add(this.Port);
            }

            WeakEventManager<CollectionPropertyDefinition, CollectionChangedEventArgs>.AddHandler(connectedPortContainerProperty, "SelectedItemsChangedEvent", this.OnPortChanged);
            this.Properties.Add(connectedPortContainerProperty);
        }

        /// <summary>
        /// Method that is called when the underlying service device data is changed.
        /// </summary>
        /// <param name="sender">Specifies the source object.</param>
        /// <param name="e">PropertyChanged eventArgs</param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Model notices can arrive off the UI thread, and the grid selections and editor
            // template must only be touched on the dispatcher thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (e.PropertyName == "TagContainer")
                {
                    this.PropagateTagContainerChange();
                }

                if (e.PropertyName == "CommunicationPort")
                {
                    this.PropagatePortPropertyChange();
                }

                if (e.PropertyName == "Address")
                {
                    this.UpdateIoAddress();
                }
            });
        }

        /// <summary>
        /// Handle the port changed event
        /// </summary>
        /// <param name="sender">Specifies the event sender.</param>
        /// <param name="e">CollectionChanged event args</param>
        private void OnPortChanged(object sender, CollectionChangedEventArgs e)
        {
            // Only the first selected port is kept, so the device holds at most one port. An empty
            // selection sets it to null.
            this.Port = e.SelectedItems.OfType<CommunicationPort>().FirstOrDefault();
        }

        /// <summary>
        /// Method to get the Address property template
        /// </summary>
        /// <returns>A initialized instance of DataTemplate</returns>
        private DataTemplate GetAddressPropertyTemplate()
        {
            ResourceDictionary dataTemplateDictionary = new ResourceDictionary();
            // The template is loaded from the Vjc.Project.Client assembly's resource
            // dictionary, and each call builds a new dictionary.
            dataTemplateDictionary.Source = new Uri(string.Format(CultureInfo.InvariantCulture, "/{0};component/{1}", "Vjc.Project.Client", @"Source/Themes/ResDictionary.xaml"), UriKind.RelativeOrAbsolute);
            return (DataTemplate)dataTemplateDictionary["AddressProperty"];
        }

        /// <summary>
        /// Methos to update the address property
        /// </summary>
        private void UpdateIoAddress()
        {
            // Finds the definition added under the "Address" display name in GetDeviceProperties.
            var addressProperty = this.Properties.Where(ad => ad.DisplayName.Equals("Address")).FirstOrDefault();
            addressProperty.EditorTemplate = this.GetAddressPropertyTemplate();

            if (this.TagContainer != null)
            {
                // With an OPC UA protocol the address is made read-only. It can only be edited for
                // other protocols or when there is no tag container.
                if (this.device.TagContainer.Protocol.Equals(VjcTextResources.OPCUAProtocol) || this.device.TagContainer.Protocol.Equals(VjcTextResources.OPCUAEmbeeded))
                {
                    this.AddressTextReadOnly = true;
                }
                else
                {
                    this.AddressTextReadOnly = false;
                    // The busy flag is cleared only when this command completes.
                    if (this.Address != this.device.Address)
                    {
                        this.UpdateProperty(() => this.Address, CommandInvokingEnvironments.UndoableCommands, this.device.Address).OnInvocationCompleted(() => { this.IsBusy = false; });
                    }
                }
            }
            else
            {
                this.AddressTextReadOnly = false;
            }

            // This is always raised so the grid rereads the address even when no command was
            // issued.
            this.RaiseViewModelPropertyChanged(() => this.Address);
        }

        /// <summary>
        /// Called when the TagContainer selection changed.
        /// </summary>
        /// <param name="sender">Specifies the source object.</param>
        /// <param name="e">CollectionChanged eventArgs</param>
        private void OnSelectedTagsChanged(object sender, CollectionChangedEventArgs e)
        {
            // Only the first selected container is kept. An empty selection clears the device's
            // tag container.
            this.TagContainer = e.SelectedItems.OfType<TagContainer>().FirstOrDefault();
        }

        /// <summary>
        /// Method that is called when the TagContainer property of the device service is changed
        /// </summary>
        /// <param name="sender">Specifies the source object.</param>
        /// <param name="e">PropertyChanged eventArgs</param>
        private void OnTagContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A rename refreshes the selection so the grid shows the new identifier. A protocol
            // change decides again whether the address can be edited.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => ((TagContainer)sender).Identifier))
            {
                this.PropagateTagContainerChange();
            }
            else if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => ((TagContainer)sender).Protocol))
            {
                this.UpdateIoAddress();
            }
        }

        /// <summary>
        /// Method to propagate the tag container change.
        /// </summary>
        private void PropagateTagContainerChange()
        {
            // Clearing and then adding again forces the grid to redraw the selected item. The
            // device's container is added as it is, even when it is null.
            CollectionPropertyDefinition selected = this.Properties.First(property => property.DisplayName == "TagContainers") as CollectionPropertyDefinition;
            selected.SelectedItems.Clear();
            selected.SelectedItems.Add(this.device.TagContainer);
        }

        /// <summary>
        /// Method that is called when the Port property of the device service is changed
        /// </summary>
        /// <param name="sender">Specifies the source object.</param>
        /// <param name="e">PropertyChanged eventArgs</param>
        private void OnPortPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => ((CommunicationPort)sender).Identifier))
            {
                this.PropagatePortPropertyChange();
            }
        }

        /// <summary>
        /// Method to propagate port change
        /// </summary>
        private void PropagatePortPropertyChange()
        {
            CollectionPropertyDefinition selected = this.Properties.First(property => property.DisplayName == "Ports") as CollectionPropertyDefinition;
            // Unlike the tag container path, a null port leaves the selection empty instead of
            // adding null.
            selected.SelectedItems.Clear();
            if (this.Port != null)
            {
                selected.SelectedItems.Add(this.Port);
            }
        }

        /// <summary>
        /// Method that is called when the Ports collection of the board service is changed
        /// </summary>
        /// <param name="sender">Specifies the source object.</param>
        /// <param name="e">NotifyCollectionChanged eventArgs</param>
        private void OnPortsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled, so items that arrive through Replace or Reset get
            // no handler, and items that leave through them keep theirs.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var port in e.NewItems.OfType<CommunicationPort>())
                {
                    port.PropertyChanged += this.OnPortPropertyChanged;
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var port in e.OldItems.OfType<CommunicationPort>())
                {
                    port.PropertyChanged -= this.OnPortPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Method that is called when the TagContainers collection of the board service is changed
        /// </summary>
        /// <param name="sender">Specifies the source object.</param>
        /// <param name="e">NotifyCollectionChanged eventArgs</param>
        private void OnTagContainersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (var tagContainer in e.NewItems.OfType<TagContainer>())
                {
                    tagContainer.PropertyChanged += this.OnTagContainerPropertyChanged;
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (var tagContainer in e.OldItems.OfType<TagContainer>())
                {
                    tagContainer.PropertyChanged -= this.OnTagContainerPropertyChanged;
                }
            }
        }

        /// <summary>
        /// Cleanup all the events associated
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.device.PropertyChanged -= this.OnPropertyChanged;
            ((IoServer)(this.parent.Parent as ViewModelBase).Model).CommunicationBoards.CollectionChanged -= this.BoardsCollectionChanged;
            // Handlers must be removed from every port and container, or the model items keep this
            // view-model alive after it closes.
            foreach (CommunicationPort port in this.Ports)
            {
                port.PropertyChanged -= this.OnPortPropertyChanged;
            }

            foreach (var tag in this.TagContainers)
            {
                tag.PropertyChanged -= this.OnTagContainerPropertyChanged;
            }

            this.Ports.CollectionChanged -= this.OnPortsCollectionChanged;
            this.TagContainers.CollectionChanged -= this.OnTagContainersCollectionChanged;

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Overriding base Class GetHelpContext methode to provide the help context for the IoDevice element
        /// </summary>
        /// <param name="item">Current item</param>
        /// <param name="invokeContext">Invoke context</param>
        /// <returns>Help context for current item</returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The help topic is the same fixed key, whatever the item or invoke context.
            return new HelpContext("PE.IoDevices", false, string.Empty);
        }
        #endregion
    }
}
