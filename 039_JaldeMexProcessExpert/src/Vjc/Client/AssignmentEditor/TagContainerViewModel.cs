// <summary>
// TagContainerViewModel class.
// </summary>

namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
    #region Namespaces

    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Collections;
    using Communication;
    using Controls;
    using CommonResources.Resources;
    using Contract;
    using ClientEssentials.Contract;
    using Core.ObjectContracts;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.FaultContracts;
    using FoundationEssentials.Queries;
    using FoundationUtils;
    using Project;
    using Project.Contract.Queries;
    using ProjectWorkArea.AssignmentEditor;
    using ProjectWorkArea.Contract.AssignmentEditor;
    using ProjectWorkArea.Contract.DataGridControlling;
    using ProjectWorkArea.Contract.Events;
    using ProjectWorkArea.Resources;
    using Resources;
    using Utilities.MVVM;
    using Vjc.Project;
    using Vjc.Project.Commands;
    using Vjc.Project.Contract.Queries;
    using Vjc.Project.Queries;
    using Vjc.Project.Source.Commands;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;
    using Data;
    using HierarchyExplorerPane;
    using Project.Queries;
    using System.Globalization;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Queries;
    using Telerik.Windows.Controls.Data.PropertyGrid;
    #endregion

    /// <summary>
    /// Provides the view model for user interface representing container used in assignment editor grid.
    /// </summary>
    public partial class TagContainerViewModel : AEContainerViewModelBase
    {
        #region Fields
        private readonly Cluster cluster;
        private string newIdentifierValue;
        private string associatedControlProjectIdentifier;
        private string oldIdentifierValue;
        private readonly VjcProject project;
        private readonly List<string> protocols;
        private readonly List<string> deviceAddresses;
        private readonly List<string> deviceAddressesUa;
        private SupervisionContainersPaneViewModel containersPaneViewModel;
        private TagParentContext tagParentContext;
        private string protocolValue;
        private readonly TagContainer tagContainer;
        private ObservableCollection<string> deviceAddressPlcCollection;
        private ObservableCollection<string> associatedControlProjects;
        private ObservableCollection<string> optimizeModbusValues;
        private string deviceAddressPlc;
        private ObservableCollection<string> protocolValuesCollection;
        private RelayCommand<SelectionChangedEventArgs> updateProtocolCommand;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TagContainerViewModel"/> class.
        /// </summary>
        public TagContainerViewModel(TagContainer tagContainer, SupervisionContainersPaneViewModel containersPaneViewModel, TagParentContext tagParentContext, IViewFrame view)
            : base(containersPaneViewModel, tagContainer, view)
        {
            // Kept so CleanUpmanagedResources can detach the IoDevices handler, and so
            // GetTagContainerProperties can seed the selection from the container's linked
            // devices.
            this.tagContainer = tagContainer;
            this.containersPaneViewModel = containersPaneViewModel;
            this.tagParentContext = tagParentContext;
            // The cluster comes from the parent context. Its IoServices supply the devices offered
            // in IoDevices, and its Identifier is part of FullPath.
            this.cluster = tagParentContext.Cluster;
            // The cast requires the pane's project to be a VjcProject. A project of any other type
            // throws InvalidCastException here.
            this.project = (VjcProject)containersPaneViewModel.Project;
            // These two names are the built-in protocols. Later membership tests against this list
            // ignore case.
            this.protocols = new List<string> { "OFSOPC", "OPCUA" };
            // This is the device address list for protocols other than OPC UA. The constructor and
            // OnModelPropertyChanged copy it into deviceAddressPlcCollection.
            this.deviceAddresses = new List<string> { VjcTextResources.OfsUnity, VjcTextResources.OfsPl7, VjcTextResources.OfsPl7Option, VjcTextResources.OfsConcept, VjcTextResources.OfsConcept32Bit };
            // This is the shorter address list offered when the protocol is the OPC UA resource
            // value.
            this.deviceAddressesUa = new List<string> { VjcTextResources.OfsUnity, VjcTextResources.OpcUAConcept32Bit };
            this.deviceAddressPlcCollection = new ObservableCollection<string>();
            // The comparison is a case-sensitive string.Equals. Only an exact match with the
            // OPCUAProtocol resource selects the OPC UA list. A null or differently cased protocol
            // gets the full list.
            this.deviceAddressPlcCollection.AddRange(VjcTextResources.OPCUAProtocol.Equals(tagContainer.Protocol) ? this.deviceAddressesUa : this.deviceAddresses);
            this.protocolValuesCollection = new ObservableCollection<string>();
            this.protocolValuesCollection.AddRange(this.protocols);
            // A protocol outside the two built-ins is appended so the drop-down can still show the
            // container's current value. For example, a model protocol "Custom" gives three
            // entries, but "opcua" adds nothing because the test ignores case.
            if (!string.IsNullOrEmpty(tagContainer.Protocol) && !this.protocols.Contains(tagContainer.Protocol, StringComparer.OrdinalIgnoreCase))
            {
                this.protocolValuesCollection.Add(tagContainer.Protocol);
            }

            // The displayed protocol starts as the model's value. After that it changes only
            // through the Protocol setter.
            this.protocolValue = tagContainer.Protocol;
            // The displayed identifier starts as the model's value. The Identifier setter and
            // OnModelPropertyChanged move it afterwards.
            this.newIdentifierValue = tagContainer.Identifier;
            IconResourceKey = "Vjc_Tags";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            // The path is built from the current project and cluster identifiers. For example,
            // project "P1" and cluster "C1" give ".\P1\C1\Tags". OnProjectPropertiesChanged
            // rebuilds it when either identifier changes.
            FullPath = @".\" + this.project.Identifier + @"\" + this.cluster.Identifier + @"\Tags";
            // This runs a server query and reads its Result while the constructor is still
            // running.
            this.LoadAssociatedProjectsList();
            // This must come after cluster is assigned, because the device list is drawn from the
            // cluster's I/O servers.
            this.LoadIoDevices();
            // These four subscriptions are removed again in CleanUpmanagedResources.
            this.cluster.IoServices.CollectionChanged += this.ServicesCollectionChanged;
            tagContainer.IoDevices.CollectionChanged += this.IoDevicesCollectionChanged;
            this.project.PropertyChanged += OnProjectPropertiesChanged;
            this.cluster.PropertyChanged += OnProjectPropertiesChanged;
            // The collection must exist before GetTagContainerProperties fills it.
            // PropagateIoDevicesChange later finds its IoDevices entry there by display name.
            this.Properties = new PropertyDefinitionCollection();
            this.GetTagContainerProperties();
        }

        /// <summary>
        /// Offers the devices of the cluster's I/O servers, each watched for changes.
        /// </summary>
        private void LoadIoDevices()
        {
            // On a reload, the handlers are detached from the previous device set and the old
            // collection is disposed. Without this, the old devices would keep calling
            // OnIoDevicePropertyChanged.
            if (this.IoDevices != null)
            {
                foreach (IoDevice device in this.IoDevices)
                {
                    device.PropertyChanged -= this.OnIoDevicePropertyChanged;
                }

                this.IoDevices.Dispose();
            }

            // The notify delegate simply invokes the callback it receives. The collection's change
            // notifications therefore run on whatever thread raises them.
            this.IoDevices = new ObservableTransformedCollection<IoDevice>(notify => notify());
            // Only services that are IoServer instances contribute devices. Other entries in
            // IoServices are skipped.
            foreach (IoServer server in this.cluster.IoServices.OfType<IoServer>())
            {
                // Each server's device list is added as a source with an identity mapping. The
                // cast throws if a server's IoDevices is not an IObservableCollection<IoDevice>.
                this.IoDevices.AddSource((IObservableCollection<IoDevice>)server.IoDevices, device => device);
            }

            // The property handler is attached only to devices present at this moment. A later
            // reload re-attaches it to the set that is current then.
            foreach (IoDevice device in this.IoDevices)
            {
                device.PropertyChanged += this.OnIoDevicePropertyChanged;
            }
        }

        /// <summary>
        /// Reloads the offered devices when the cluster's I/O servers change.
        /// </summary>
        private void ServicesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Invoke runs the reload on the application's dispatcher and waits for it to finish.
            // The bindings are therefore notified on the UI thread, whichever thread changed the
            // services.
            Application.Current.Dispatcher.Invoke(() =>
            {
                this.LoadIoDevices();
                this.RaiseViewModelPropertyChanged(() => this.IoDevices);
            });
        }

        /// <summary>
        /// Gets a value indicating whether if the AutoAssignFacets is on, to be displayed in grid.
        /// </summary>
        public override bool AutoAssignFacets
        {
            get
            {
                // The value is read from the project on each access and is never cached here.
                return this.project.AutoAssignFacets;
            }
        }

        /// <summary>
        /// Load list of associated projects for drop down
        /// </summary>
        void LoadAssociatedProjectsList()
        {
            // The query asks for the control projects under the container's parent project. A
            // result of another type makes the cast throw, and a null result leaves only the
            // NotAssigned entry.
            var result = (ResultObjectList<Project>)Frame.DomainObjectService.ExecuteQuery(new GetControlProjectsList { ProjectName = ((ProjectItem)this.tagContainer.ParentProject).Identifier }).Result;
            var associatedProjects = result == null ? null : result.Result.ToList();

            associatedControlProjects = new ObservableCollection<string>();
            // NotAssigned is always the first entry, so the drop-down can always clear the
            // association.
            associatedControlProjects.Insert(0, TextResources.NotAssigned);
            if (associatedProjects != null)
            {
                foreach (ProjectItem proj in associatedProjects)
                {
                    // Projects are added by identifier, in the order the query returned them.
                    associatedControlProjects.Add(proj.Identifier);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the previous identifier is kept when the model identifier changes.
        /// </summary>
        public bool RevertOldIdentifier { get; set; }

        /// <summary>
        /// Called when [project properties changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        public void OnProjectPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Renames of both the project and the cluster arrive here, because the constructor
            // subscribed this handler to both objects.
            if (e.PropertyName == "Identifier")
            {
                this.FullPath = @".\" + this.project.Identifier + @"\" + this.cluster.Identifier + @"\Tags";
            }
        }

        /// <summary>
        /// Implements the logic for releasing unmanaged resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Each device handler attached by LoadIoDevices is detached here.
            foreach (IoDevice handler in this.IoDevices)
            {
                handler.PropertyChanged -= this.OnIoDevicePropertyChanged;
            }

            (from cluster in project.Clusters
             where ((VjcRecordContainer)tagContainer).Parent == cluster
             select cluster).First().IoServices.CollectionChanged -= this.ServicesCollectionChanged;

            // After this, the container's device collection no longer reaches
            // IoDevicesCollectionChanged.
            tagContainer.IoDevices.CollectionChanged -= this.IoDevicesCollectionChanged;
            IoDevices.Dispose();

            // The base cleanup runs before the project and cluster handlers are removed.
            base.CleanUpmanagedResources();

            project.PropertyChanged -= OnProjectPropertiesChanged;
            this.cluster.PropertyChanged -= OnProjectPropertiesChanged;
        }

        /// <summary>
        /// Gets the last generated.
        /// </summary>
        /// <value>The last generated.</value>
        public string LastGenerated
        {
            get
            {
                // A default timestamp is shown as an empty string. Any other value is formatted
                // with the invariant culture, so the text does not depend on the user's locale.
                return !DataTimeHelper.IsDefault(tagContainer.LastGenerated) ? this.tagContainer.LastGenerated.ToString(CultureInfo.InvariantCulture) : string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the scan time of the tag container.
        /// </summary>
        /// <value>The scan time.</value>
        public int ScanTime
        {
            get
            {
                return tagContainer.ScanTime;
            }

            set
            {
                // Setting an unchanged value sends no command and leaves IsBusy untouched.
                if (tagContainer.ScanTime == value)
                {
                    return;
                }

                // IsBusy is cleared only in the completion callback below, once the command has
                // finished.
                IsBusy = true;
                // UpdateProperty sends the update command. The property is named by the lambda
                // expression.
                CommandInvocation commandInvocation = UpdateProperty(() => this.ScanTime, FoundationEssentials.Commands.CommandInvokingEnvironments.Ui, value);

                commandInvocation.OnInvocationCompleted(
                    () =>
                    {
                        IsBusy = false;

                        // On a ConcurrentUsageFault the property is raised again. The view then
                        // re-reads ScanTime from the model instead of keeping the rejected edit.
                        if (commandInvocation.Result != null
                            && commandInvocation.Result.Fault != null
                            && commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                        {
                            RaiseViewModelPropertyChanged(() => this.ScanTime);
                        }
                    });
            }
        }

        /// <summary>
        /// Gets or sets the UpdateProtocol command
        /// </summary>
        public RelayCommand<SelectionChangedEventArgs> UpdateProtocolCommand
        {
            get
            {
                // The command is created on the first get and the same instance is returned
                // afterwards.
                if (updateProtocolCommand == null)
                {
                    updateProtocolCommand = new RelayCommand<SelectionChangedEventArgs>(RefreshProtocol);
                }

                return updateProtocolCommand;
            }

            set
            {
                // The setter ignores its value and only raises the change notification.
                RaiseViewModelPropertyChanged("UpdateProtocolCommand");
            }
        }

        /// <summary>
        /// Raise property changed event to refresh Protocol property's value in UI
        /// </summary>
        /// <param name="args">EventArgs</param>
        private void RefreshProtocol(SelectionChangedEventArgs args)
        {
            // Raising Protocol on a selection change makes the combo box re-read protocolValue.
            // This matters, for example, after the Protocol setter has reverted the value because
            // the user answered No.
            RaiseViewModelPropertyChanged(() => this.Protocol);
        }

        /// <summary>
        /// Gets or sets the name of the model item.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return this.newIdentifierValue;
            }

            set
            {

                // Null, empty or unchanged names are ignored. Nothing is sent, and IsBusy is not
                // touched.
                if (this.newIdentifierValue != value && !string.IsNullOrEmpty(value))
                {
                    CommandInvocation commandInvocation = null;

                    this.IsBusy = true;
                    // The old name is captured from the model, not from newIdentifierValue.
                    // OnModelPropertyChanged uses it if the rename is declined.
                    this.oldIdentifierValue = this.tagContainer.Identifier;
                    // The new name is shown immediately, before the user confirms and before the
                    // server answers.
                    this.newIdentifierValue = value;
                   
                    // A confirmation is asked for only when the facet-status query returns true
                    // and the model protocol equals the OPC UA resource, ignoring case. In every
                    // other case the rename is sent directly.
                    if (((ResultValue<bool>)(Frame.DomainObjectService.ExecuteQuery(new GetTagContainerFacetStatus { TagContainer = tagContainer }).Result)).Result && tagContainer.Protocol.Equals(VjcTextResources.OPCUAProtocol, StringComparison.OrdinalIgnoreCase))
                    {
                        // Both name slots in the message use this.Identifier, which already
                        // returns the new name at this point.
                        if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, VjcTextResources.ChangeIdentifier + " " + this.Identifier + " " + VjcTextResources.ProtocolChanged + " " + this.Identifier + " " + VjcTextResources.RenameIdentifierAlert, this.project.Identifier, this.IconResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.No)
                        {
                            // On No, the shown name goes back to the old one. No command is
                            // created, so commandInvocation stays null.
                            this.newIdentifierValue = this.oldIdentifierValue;
                            // This flag makes the next model Identifier notification keep the old
                            // name. OnModelPropertyChanged then resets it to false.
                            RevertOldIdentifier = true;
                            this.IsBusy = false;
                            this.RemoveValidationErrors("Identifier");
                        }
                        else
                        {
                            // On Yes the flag is cleared, so the model's new identifier is taken
                            // over when it arrives.
                            RevertOldIdentifier = false;
                            commandInvocation = UpdateIdentifier(this.newIdentifierValue);
                        }
                    }
                    else
                    {
                        commandInvocation = UpdateIdentifier(this.newIdentifierValue);
                    }

                    // commandInvocation is null only on the declined path.
                    if (commandInvocation != null)
                    {
                        commandInvocation.OnInvocationCompleted(
                          () =>
                          {
                              // IsBusy is cleared once the command completes, whatever the result.
                              IsBusy = false;

                              // On a ConcurrentUsageFault the validation errors are dropped.
                              // NodeIdentifier is set to the model's current identifier, provided
                              // the Model implements IIdentifiable.
                              if (commandInvocation.Result != null
                                  && commandInvocation.Result.Fault != null
                                  && commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                              {
                                  this.RemoveValidationErrors("Identifier");
                                  (this.Model as IIdentifiable).IfNotNull(o => this.NodeIdentifier = o.Identifier);
                              }
                              else if (commandInvocation.Result != null)
                              {
                                  // This passes through the setter again. Because of the guard at
                                  // the top, it acts only if newIdentifierValue no longer equals
                                  // value, for example after OnModelPropertyChanged has changed
                                  // it.
                                  this.Identifier = value;
                              }

                              RaiseViewModelPropertyChanged(() => this.Identifier);
                          });

                        commandInvocation.ProceedWith(
                            args =>
                            {
                                RemoveValidationErrors("Identifier");
                                RaiseViewModelPropertyChanged(() => this.Identifier);
                            });

                        // A faulted rename becomes a validation error on Identifier. IsEditing is
                        // set so the cell stays in edit mode and the name can be corrected.
                        commandInvocation.HandleFaults(
                           args =>
                           {
                                 ValidateObject(args, "Identifier");
                                 this.IsEditing = true;
                           });
                    }
                    
                    // IsBusy is cleared here on every path, without waiting for the completion
                    // callback, which clears it again.
                    IsBusy = false;
                    RaiseViewModelPropertyChanged(() => this.Identifier);
                }
            }
        }

        /// <summary>
        /// Gets or sets the protocol.
        /// </summary>
        public string Protocol
        {
            get
            {
                return protocolValue;
            }

            set
            {
                // Null, empty or unchanged values are ignored.
                if (protocolValue != value && !string.IsNullOrEmpty(value))
                {
                    IsBusy = true;
                    // The model's current protocol is captured so the value can be restored if the
                    // user declines.
                    var currentProtocol = tagContainer.Protocol;
                    // The displayed value changes before the user confirms and before any command
                    // runs.
                    protocolValue = value;
                    // Unlike the Identifier setter, the confirmation is asked for whenever the
                    // facet-status query returns true, whatever the protocol.
                    if (((ResultValue<bool>)(Frame.DomainObjectService.ExecuteQuery(new GetTagContainerFacetStatus { TagContainer = tagContainer }).Result)).Result)
                    {
                        if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, VjcTextResources.Changeprotocol + " " + this.Identifier + " " + Vjc.Client.Resources.VjcTextResources.ProtocolChanged + " " + this.Identifier + " " + Vjc.Client.Resources.VjcTextResources.IncompatibleMapping, this.project.Identifier, this.IconResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.OK) == MessageBoxResult.No)
                        {
                            // IsBusy is cleared on this path, because no command runs and so
                            // no completion callback resets it.
                            protocolValue = currentProtocol;
                            IsBusy = false;
                        }
                        else
                        {
                            // On Yes, updateProtocol sends the change to the server.
                            updateProtocol(protocolValue);
                        }
                    }
                    else
                    {
                        updateProtocol(protocolValue);
                    }
                    
                    // The notification is raised on every path. The view therefore shows either
                    // the new value or the restored one.
                    RaiseViewModelPropertyChanged(() => this.Protocol);
                }
            }
        }

        protected void updateProtocol(string value)
        {
            // The command is issued first, and the model's protocol is read afterwards as
            // previousValue.
            var commandInvocation = UpdateProperty(() => Protocol, FoundationEssentials.Commands.CommandInvokingEnvironments.Ui, value);
            var previousValue = tagContainer.Protocol;
            commandInvocation.OnInvocationCompleted(
               () =>
               {
                   // IsBusy is cleared here. On the confirmed and unconfirmed paths of the
                   // Protocol setter, this is the only place it is reset.
                   IsBusy = false;

                   if (commandInvocation.Result != null
                       && commandInvocation.Result.Fault != null
                       && commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                   {
                       // After a concurrency fault the drop-down list is left unchanged.
                       return;
                   }

                   // These two steps keep the list at the two built-ins plus the current
                   // nonstandard protocol. For example, going from "Custom" to "OPCUA" removes
                   // "Custom" and adds nothing.
                   if (!protocols.Contains(previousValue, StringComparer.OrdinalIgnoreCase))
                   {
                       protocolValuesCollection.Remove(previousValue);
                   }

                   if (!protocols.Contains(value, StringComparer.OrdinalIgnoreCase))
                   {
                       protocolValuesCollection.Add(value);
                   }
               });
            // When called from the Protocol setter, protocolValue already equals value, so the
            // setter's guard returns at once. Any other caller runs the full setter, including its
            // confirmation.
            Protocol = value;
            RaiseViewModelPropertyChanged(() => this.Protocol);
        }

        /// <summary>
        /// Updates the identifier.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns><see cref="CommandInvocation"/></returns>
        private CommandInvocation UpdateIdentifier(string value)
        {
            // The command result is returned to the caller, which attaches its own completion and
            // fault callbacks.
            return UpdateProperty(() => Identifier, FoundationEssentials.Commands.CommandInvokingEnvironments.Ui, value);
        }

        /// <summary>
        /// Called when [associated project property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        private void OnAssociatedProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The tooltip text includes the project identifier, so renaming the associated project
            // refreshes the icon and tooltip.
            if (e.PropertyName == "Identifier")
            {
                UpdateTagContainerIconBorder();
            }
        }

        /// <summary>
        /// Called when the models property has changed.
        /// </summary>
        /// <param name="sender">Represent the sender.</param>
        /// <param name="e">Represent the event args.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model's protocol changes whether this view model or another one changed it. Each
            // such change rebuilds the address choices.
            if (e.PropertyName == "Protocol")
            {
                RaiseViewModelPropertyChanged(() => this.Protocol);

                // The test uses this.Protocol, the displayed value, with a case-sensitive Equals
                // against the OPC UA resource.
                if (this.Protocol.Equals(VjcTextResources.OPCUAProtocol))
                {
                    deviceAddressPlcCollection.Clear();
                    deviceAddressPlcCollection.AddRange(deviceAddressesUa);
                    // Switching to OPC UA resets the address to OfsUnity. This goes through the
                    // DeviceAddressPlc setter and sends a command when the value differs.
                    this.DeviceAddressPlc = VjcTextResources.OfsUnity;
                }
                else if (this.Protocol.Equals(VjcTextResources.OPCUAEmbeeded))
                {
                    // For the embedded variant the address list is left as it is. The address is
                    // set to an empty string, which the setter accepts because it rejects only
                    // null.
                    DeviceAddressPlc = string.Empty;
                }
                else
                {
                    // Any other protocol gets the full address list, and the address is reset to
                    // OfsUnity.
                    deviceAddressPlcCollection.Clear();
                    deviceAddressPlcCollection.AddRange(deviceAddresses);
                    this.DeviceAddressPlc = VjcTextResources.OfsUnity;
                }

                RaiseViewModelPropertyChanged(() => this.DeviceAddressPlc);
            }
            else if (e.PropertyName == "Identifier")
            {
                // If the sender is not a TagContainer, identifier is null.
                string identifier = (sender as TagContainer)?.Identifier;
                // When the user declined a rename, the old name is kept. Otherwise the model's
                // name is taken over. Either way, oldIdentifierValue then tracks the shown name.
                newIdentifierValue = RevertOldIdentifier ? oldIdentifierValue : identifier;
                oldIdentifierValue = newIdentifierValue;
                // The flag applies to one notification only.
                RevertOldIdentifier = false; // set to default value.
            }
            else if(e.PropertyName == "AssociatedControlProject")
            {
                UpdateTagContainerIconBorder();
            }

            // The base handler runs after the local handling, for every property name.
            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Updates the Tag Container Icon Border based on its AssociateProject value
        /// </summary>
        void UpdateTagContainerIconBorder()
        {
            // If Associated Project has been assigned to Tag Container
            if (((tagContainer.AssociatedControlProject)?.Identifier != TextResources.NotAssigned) && (tagContainer.AssociatedControlProject)?.Identifier != null)
            {
                // An assigned project other than NotAssigned gives the blue brush and a tooltip
                // that names the project.
                this.IconBrushKey = "BR_SE_Sky_Blue";
                this.IdentifierToolTip = "Associated Control Project: " + tagContainer.AssociatedControlProject.Identifier;
            }
            else
            {
                // If no Associated Project has been assigned to Tag Container
                this.IconBrushKey = "BR_SE_Honeysuckle_orange";
                // A missing or NotAssigned project gives the default orange brush and no tooltip.
                this.IdentifierToolTip = null;
            }

            if (tagContainer.AssociatedControlProject != null)
            {
                // The handler is removed before it is added, so repeated calls for the same
                // project do not stack handlers.
                tagContainer.AssociatedControlProject.PropertyChanged -= this.OnAssociatedProjectPropertyChanged;
                tagContainer.AssociatedControlProject.PropertyChanged += this.OnAssociatedProjectPropertyChanged;
            }

            // Both values are raised on every call, even when they did not change.
            RaiseViewModelPropertyChanged(() => this.IconBrushKey);
            RaiseViewModelPropertyChanged(() => this.IdentifierToolTip);
        }
        /// <summary>
        /// Gets Address PLC Device Collection
        /// </summary>
        public ObservableCollection<string> DeviceAddressPlcCollection
        {
            get
            {
                // Each read of the list also raises DeviceAddressPlc, so the selected item is
                // re-bound after the list is fetched.
                RaiseViewModelPropertyChanged(() => this.DeviceAddressPlc);
                return deviceAddressPlcCollection;
            }
        }

        /// <summary>
        /// Gets or sets value for Address PLC
        /// </summary>
        public string DeviceAddressPlc
        {
            get
            {
                // Until the setter stores a value, the model's OfsExtension is returned as it is.
                return deviceAddressPlc ?? tagContainer.OfsExtension;
            }

            set
            {
                // Null values are ignored, but empty strings are accepted. OnModelPropertyChanged
                // relies on this for the embedded protocol.
                if (deviceAddressPlc != value && value != null)
                {
                    IsBusy = true;
                    var commandInvocation = UpdateProperty(() => DeviceAddressPlc, FoundationEssentials.Commands.CommandInvokingEnvironments.Ui, value);
                    // The field is updated right after the command is issued, without waiting for
                    // its result.
                    deviceAddressPlc = value;

                    commandInvocation.OnInvocationCompleted(
                        () =>
                        {
                            IsBusy = false;

                            if (commandInvocation.Result != null
                                && commandInvocation.Result.Fault != null
                                && commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                            {
                                RaiseViewModelPropertyChanged(() => this.DeviceAddressPlc);
                            }
                        });
                }
            }
        }
        /// <summary>
        /// Gets Protocol collection
        /// </summary>
        public ObservableCollection<string> ProtocolCollection
        {
            get
            {
                // The same instance is always returned. updateProtocol changes its contents in
                // place.
                return protocolValuesCollection;
            }
        }

        /// <summary>
        /// Gets the optimize modbus related values.
        /// </summary>
        /// <value>The value combinations for optimziemodbus.</value>
        public ObservableCollection<string> OptimizeModbusValues
        {
            get
            {
                // Each read builds a new two-item collection, so the binding receives a fresh
                // instance every time.
                optimizeModbusValues = new ObservableCollection<string>();
                optimizeModbusValues.Add("Off");
                optimizeModbusValues.Add("On");
                return optimizeModbusValues;
            }
        }


        /// <summary>
        /// Gets the associated projects.
        /// </summary>
        /// <value>
        /// The associated projects.
        /// </value>
        public ObservableCollection<string> AssociatedControlProjects
        {
            get
            {
                // Like DeviceAddressPlcCollection, reading the list re-raises the selected value
                // so the selection is re-bound.
                RaiseViewModelPropertyChanged(() => this.AssociatedControlProject);
                return associatedControlProjects;
            }
        }

        /// <summary>
        /// Gets or sets the associated Control project.
        /// </summary>
        /// <value>
        /// The associated control project.
        /// </value>
        public string AssociatedControlProject
        {
            get
            {
                // The field starts null and changes only through the setter below.
                return associatedControlProjectIdentifier;
            }

            set
            {
                // Null, empty or unchanged values are ignored.
                if (associatedControlProjectIdentifier != value && !string.IsNullOrEmpty(value))
                {
                    // check for already existing
                    if (tagContainer.AssociatedControlProject != null && !associatedControlProjects.Contains(tagContainer.AssociatedControlProject.Identifier))
                    {
                        // The model's current association is appended if the list lacks it, so it
                        // stays selectable.
                        associatedControlProjects.Add(tagContainer.AssociatedControlProject.Identifier);
                    }

                    var controlProjectName = value;

                    // The list of control projects is queried again on every change. It is not
                    // taken from the cached drop-down entries.
                    var results = Frame.DomainObjectService.ExecuteQuery(new GetControlProjectsList { ProjectName = ((ProjectItem)this.tagContainer.ParentProject).Identifier }).Result;

                    var controlProjects = results == null ? null : ((ResultObjectList<Project>)results).Result.ToList();
                    Project controlProj = null;
                    if (controlProjects != null)
                    {
                        foreach (var controlProject in controlProjects)
                        {
                            // Identifiers are matched exactly. If more than one matches, the last
                            // wins. NotAssigned or an unknown name leaves controlProj null, so the
                            // command clears the association.
                            if (controlProject.Identifier == controlProjectName)
                            {
                                controlProj = controlProject;
                            }
                        }
                    }

                    // A command is sent when the model has no association, when its identifier
                    // differs from value, or when clearing an existing one. For example, choosing
                    // NotAssigned while the model has none still sends a command with a null
                    // project.
                    if ((TextResources.NotAssigned == value && tagContainer.AssociatedControlProject != null) ||
                            tagContainer.AssociatedControlProject == null || tagContainer.AssociatedControlProject?.Identifier != value)
                    {
                        var command = new UpdateAssociatedControlProject { Target = Model, ControlProject = controlProj };

                        // The command is not awaited. The field and the icon are updated at once.
                        Frame.DomainObjectService.ExecuteCommand(command);
                    }

                    associatedControlProjectIdentifier = value;

                    RaiseViewModelPropertyChanged(() => this.AssociatedControlProject);
                    // The icon and tooltip are derived from the model's association, not from
                    // value.
                    UpdateTagContainerIconBorder();
                }
            }
        }

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        [RaisePropertyChanged]
        public PropertyDefinitionCollection Properties { get; private set; }

        /// <summary>
        /// Gets the IoDevices
        /// </summary>
        public ObservableTransformedCollection<IoDevice> IoDevices { get; private set; }

        /// <summary>
        /// Gets or sets the optimize modbus value.
        /// </summary>
        /// <value>The optimize modbus value.</value>
        public string OptimizeModbusValue
        {
            get
            {
                // A null model value is shown as "Off".
                if (tagContainer.OptimizeModbusValue != null)
                {
                    return tagContainer.OptimizeModbusValue;
                }

                return "Off";
            }

            set
            {
                // The comparison is made against the model, since this property has no local
                // field.
                if (tagContainer.OptimizeModbusValue != value && value != null)
                {
                    IsBusy = true;
                    var commandInvocation = UpdateProperty(() => OptimizeModbusValue, FoundationEssentials.Commands.CommandInvokingEnvironments.Ui, value);

                    commandInvocation.OnInvocationCompleted(
                        () =>
                        {
                            IsBusy = false;

                            if (commandInvocation.Result != null
                                && commandInvocation.Result.Fault != null
                                && commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                            {
                                // After a concurrency fault, raising the property makes the view
                                // re-read the model's value.
                                RaiseViewModelPropertyChanged(() => this.OptimizeModbusValue);
                            }
                        });
                }
            }
        }

        #region Private methods

        /// <summary>
        /// For the raise of the event IoDevicesCollectionChanged.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void IoDevicesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Invoke marshals the resync to the UI dispatcher and waits for it to finish.
            Application.Current.Dispatcher.Invoke(this.PropagateIoDevicesChange);
        }

        /// <summary>
        /// Coverts the OFS extension.
        /// </summary>
        /// <param name="ofsExtension">The OFS extension.</param>
        /// <returns>Converted string value.</returns>
        private static string ConvertToDeviceAddressPlc(string ofsExtension)
        {
            // Each known extension code maps to a device address resource. Null or any unknown
            // code falls through to OfsUnity.
            switch (ofsExtension)
            {
                case @"/U":
                    return VjcTextResources.OfsUnity;
                case @"/T":
                    return VjcTextResources.OfsPl7;
                case @"/NT":
                    return VjcTextResources.OfsPl7Option;
                case @"/Q":
                    return VjcTextResources.OfsConcept;
                case @"/QW":
                    return VjcTextResources.OfsConcept32Bit;
                case @"/NQ":
                    // This code maps to the OPC UA address variant, which appears only in
                    // deviceAddressesUa.
                    return VjcTextResources.OpcUAConcept32Bit;
                default:
                    return VjcTextResources.OfsUnity;
            }
        }

        /// <summary>
        /// Gets the IO service sub items.
        /// </summary>
        private void GetTagContainerProperties()
        {
            // The binding is two-way, so an edit in the grid runs the Identifier setter, including
            // its confirmation dialog.
            this.Properties.Add(
                new BasePropertyDefinition
                    {
                        Binding =
                            new Binding("Identifier") { Source = this, Mode = BindingMode.TwoWay },
                        DisplayName = TextResources.SWIdentifier,
                        GroupName = @"General"
                    });
            this.Properties.Add(
                new BasePropertyDefinition
                    {
                        Binding = new Binding("Description") { Source = this },
                        DisplayName = TextResources.SWDescription,
                        GroupName = @"General"
                    });
            // This entry is read-only, because LastGenerated has no setter.
            this.Properties.Add(
                new BasePropertyDefinition
                    {
                        Binding = new Binding("LastGenerated") { Source = this },
                        DisplayName = TextResources.SWGeneratedOn,
                        GroupName = @"General",
                        IsReadOnly = true
                    });

            // The display name is a literal, not a text resource.
            this.Properties.Add(
                new BasePropertyDefinition
                {
                    Binding = new Binding("ScanTime") { Source = this },
                    DisplayName = "ScanTime",
                    GroupName = @"Attributes"
                });

            // PropagateIoDevicesChange finds this entry by its DisplayName "IoDevices". Changing
            // that text would make its First call throw InvalidOperationException.
            var ioDevicePropertyDefinitions = new CollectionPropertyDefinition
            {
                Binding = new Binding("IoDevices") { Source = this },
                DisplayName = "IoDevices",
                GroupName = @"Relationships",
                DisplayMemberPath = "Identifier",
                AllowMultiSelection = true
            };

            // The selection starts as the devices the container is linked to now, out of all
            // devices offered by IoDevices.
            ioDevicePropertyDefinitions.SelectedItems.Clear();
            ioDevicePropertyDefinitions.SelectedItems.AddRange(tagContainer.IoDevices);

            // WeakEventManager holds this view model only through a weak reference from the
            // property definition.
            WeakEventManager<CollectionPropertyDefinition, CollectionChangedEventArgs>.AddHandler(ioDevicePropertyDefinitions, "SelectedItemsChangedEvent", this.OnDeviceChanged);

            this.Properties.Add(ioDevicePropertyDefinitions);
        }

        /// <summary>
        /// Called when [device changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CollectionChangedEventArgs" /> instance containing the event data.</param>
        private void OnDeviceChanged(object sender, CollectionChangedEventArgs e)
        {
            var identifierFails = string.Empty;
            // The event carries the whole selection, not just the items that were added or
            // removed.
            var ioDevices = e.SelectedItems.Cast<IoDevice>().ToList();

            foreach (IoDevice ioDevice in ioDevices)
            {
                if (ioDevice.TagContainer != null)
                {
                    // A selected device already linked to a container with another name is
                    // recorded as "device(container)". For example, device D1 in container T2 adds
                    // "D1(T2)". Entries are joined without a separator.
                    if (ioDevice.TagContainer.Identifier != this.Identifier)
                    {
                        var tagResult = ioDevice.TagContainer.Identifier;
                        identifierFails = identifierFails + ioDevice.Identifier + @"(" + tagResult + @")";
                    }
                }
            }

            // The link command is sent with the full selection even when conflicts were found.
            // Faults go to FaultHandler.
            var command = new LinkIoDeviceTagContainer { Target = Model, SelectedDevices = ioDevices };

            Frame.DomainObjectService.ExecuteCommand(command).HandleFaults(this.FaultHandler, true);

            // The conflict message is shown only when at least one conflict was recorded, and only
            // after the command has been issued.
            if (identifierFails.Length != 0)
            {
                string validationMessageTitle = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", tagContainer.Identifier, VjcTextResources.AddIoDevices);
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, VjcTextResources.AlreadyMappedIODevices + "\n\n" + identifierFails, validationMessageTitle, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Faults the handler.
        /// </summary>
        /// <param name="result">The result.</param>
        private void FaultHandler(Result result)
        {
            // Only a ConcurrentUsageFault produces a dialog. Other faults only trigger the reload
            // below.
            var fault = result.Fault as ConcurrentUsageFault;

            if (fault != null)
            {
                // The dialog text is taken from the fault message with the "please try again
                // later" resource text removed.
                var message = fault.Message.Replace(TextResources.LabelPleaseTryAgainLater, string.Empty);
                string validationMessageTitle = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", tagContainer.Identifier, Vjc.Client.Resources.VjcTextResources.UpdateIoDevices);
                // The fault's Message is overwritten with the lock's system name before the fault
                // is passed on for the lock details. The dialog still shows the earlier text.
                fault.Message = fault.EntityLockDetails.SystemName;
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.ParentItemViewModel.Frame, message, validationMessageTitle, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.No, ViewModelMessageServiceHelper.GetLockMessageBoxDetails(fault, this.ParentItemViewModel.Frame));
            }

            // After any fault, the offered devices are reloaded and the binding refreshed.
            this.LoadIoDevices();
            this.RaiseViewModelPropertyChanged(() => this.IoDevices);
        }

        /// <summary>
        /// Method to propagate IO Device change. 
        /// </summary>
        /// <param name="sender">Represent the sender.</param>
        /// <param name="e">Represent the event args.</param>
        private void OnIoDevicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to any property of any offered device triggers a full resync of the
            // selection.
            this.PropagateIoDevicesChange();
        }

        /// <summary>
        /// Update the TagContainer grid when the selection changes on the IOService grid.
        /// </summary>
        private void PropagateIoDevicesChange()
        {
            // First throws if the IoDevices entry is missing. This is why
            // GetTagContainerProperties must have run first.
            var ioDevices = (CollectionPropertyDefinition)this.Properties.First(property => property.DisplayName == "IoDevices");

            // The selection is rebuilt from the model's linked devices, not from the user's last
            // choice. The grid therefore follows the model.
            ioDevices.SelectedItems.Clear();

            foreach (IoDevice ioDevice in tagContainer.IoDevices)
            {
                ioDevices.SelectedItems.Add(ioDevice);
            }
        }

        /// <summary>
        /// Shows the container properties.
        /// </summary>
        public void ShowContainerProperties()
        {
            var workArea = Frame.Owner;

            // The frame is keyed by the container's Key. Its factory builds a separate
            // TagContainerViewModel with the same context, and that instance has its own
            // subscriptions.
            var frameDefinition =
                new FrameCreationParameters(
                    Frame.System,
                    "TagContainer",
                    "TagContainerProperties",
                    typeof(TagContainerPropertiesFrameViewModel),
                    tagContainer.Key,
                    () => new TagContainerPropertiesFrameViewModel(new TagContainerViewModel(tagContainer, this.containersPaneViewModel, this.tagParentContext, Frame)));

            var viewFrame = workArea.OpenFrame(frameDefinition);
            // The container is locked for viewing while the properties frame is open.
            viewFrame.LockForViewing(tagContainer, ProjectTextResources.ContainerPropertiesLock);
            viewFrame.Content.Title = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.PropertiesTitleWithProjectName, tagContainer.Identifier, tagContainer.ParentProject.Identifier);
            // The tooltip joins the project, cluster and container identifiers. For example, P1,
            // C1 and T1 give "'P1.C1.T1' Properties". The cast requires the container to be a
            // VjcRecordContainer.
            viewFrame.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}' {1}", tagContainer.ParentProject.Identifier + "." + ((VjcRecordContainer)tagContainer).Parent.Identifier + "." + tagContainer.Identifier, "Properties");
            viewFrame.IconResourceKey = @"EditProperties";

            viewFrame.IsClosable = true;
            // Data is loaded only after the lock, title, icon and closable flag have been set.
            viewFrame.LoadData();
        }

        /// <summary>
        /// Checks if the tag container has the passed cluster as parent.
        /// </summary>
        /// <param name="cluster">The Cluster.</param>
        /// <returns>
        /// True if the parent of the tag container is input cluster; otherwise false.
        /// </returns>
        private bool FindClusterByServices(Cluster cluster)
        {
            // The result is true when the container's parent, read through the VjcRecordContainer
            // cast, equals cluster under ==.
            return ((VjcRecordContainer)tagContainer).Parent == cluster;
        }

        /// <summary>
        /// Checks if the tag container has the passed cluster as parent.
        /// </summary>
        /// <param name="cluster">The Cluster.</param>
        /// <returns>
        /// True if the parent of the tag container is input cluster; otherwise false.
        /// </returns>
        private bool IsClusterExistsInServices(Cluster cluster)
        {
            // This is the same test as FindClusterByServices.
            return ((VjcRecordContainer)tagContainer).Parent == cluster;
        }
        #endregion
    }
}
