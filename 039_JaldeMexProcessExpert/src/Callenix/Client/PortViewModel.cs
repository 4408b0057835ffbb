/*
 * Edits a communication port in a property grid with three rows: the port number, the special
 * options and the linked IO devices. The device rows list every device of the port's grandparent,
 * and the selected ones mirror port.IoDevices in both directions. When the user changes the
 * selection, OnDeviceChanged sends a link command to the domain object service. When the model
 * list changes, SelectedDeviceChanged rebuilds the selection on the UI thread. Each scalar edit
 * runs as an UpdateProperty command with IsBusy set until it completes. Validation errors are
 * cleared on success, and also when the command fails with a concurrent-usage fault. Cleanup
 * detaches the handlers the constructor attached.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class PortViewModel : ServiceBaseViewModel
    {
        private readonly CommunicationPort port;
        /// <summary>
        /// Mirrors the grandparent's device list through an identity projection and serves as the
        /// item source of the IoDevice row.
        /// </summary>
        public ObservableTransformedCollection<IoDevice> IoDevices { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PortViewModel"/> class: the devices of the
        /// port's server are offered, those of the port selected.
        /// </summary>
        public PortViewModel(CommunicationPort port, ProjectTreeItemViewModel parent, IViewFrame viewFrame)
            : base(port, parent, viewFrame)
        {
            this.port = port;
            IoDevices = new ObservableTransformedCollection<IoDevice>(notify => notify());
            // The grandparent's IoDevices must implement IObservableCollection<IoDevice>,
            // otherwise this cast throws.
            IoDevices.AddSource((IObservableCollection<IoDevice>)port.Parent.Parent.IoDevices, device => device);
            // The handler goes only on the devices present at construction, and cleanup later
            // detaches from whatever devices IoDevices holds at that time.
            foreach (var item in IoDevices)
                item.PropertyChanged += OnDevicePropertyChanged;
            // Model-side changes to the port's linked devices flow back into the grid's selection.
            port.IoDevices.CollectionChanged += SelectedDeviceChanged;
            // Properties already exists here because the ServiceBaseViewModel constructor created
            // it and added the Identifier and Description rows before this body runs.
            GetPortProperties();
        }

        private void SelectedDeviceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Dispatcher.Invoke runs the rebuild synchronously on the application's UI thread,
            // whichever thread raised the collection change.
            System.Windows.Application.Current.Dispatcher.Invoke(PropagateDevicesChange);
        }

        private void PropagateDevicesChange()
        {
            // The row is found by the DisplayName "IoDevice" given in GetPortProperties. First
            // throws if that row has not been added yet.
            var collectionPropertyDefinition =
                (CollectionPropertyDefinition)
                    Properties.First(property => property.DisplayName == "IoDevice");
            // Clearing and re-adding makes the selection exactly equal to the model's list. For
            // example, if the port links A and B, the selection becomes A and B whatever it held
            // before.
            collectionPropertyDefinition.SelectedItems.Clear();
            foreach (var device in port.IoDevices)
                collectionPropertyDefinition.SelectedItems.Add(device);
        }

        public string PortNumber
        {
            get { return port.PortNumber; }
            set
            {
                // An unchanged value sends no command and only clears any stale validation errors.
                if (port.PortNumber != value)
                {
                    // IsBusy stays true until OnInvocationCompleted resets it, whether the command
                    // succeeds or fails.
                    IsBusy = true;

                    var command = UpdateProperty(() => PortNumber, CommandInvokingEnvironments.UI, value);
                    // On success the errors are cleared and a change is raised, so the getter
                    // re-reads port.PortNumber. Faults are recorded against "PortNumber" as
                    // validation errors.
                    command
                        .ProceedWith(args =>
                        {
                            RemoveValidationErrors("PortNumber");
                            RaiseViewModelPropertyChanged(() => PortNumber);
                        })
                        .HandleFaults(args =>
                            ValidateObject(args, "PortNumber"))
                        .OnInvocationCompleted(() =>
                        {
                            // Only the exact ConcurrentUsageFault type matches, not subclasses.
                            // For that fault the validation error is dropped and the value is
                            // refreshed from the model.
                            if (command.Result != null && command.Result.Fault != null &&
                                command.Result.Fault.GetType() == typeof (ConcurrentUsageFault))
                            {
                                RemoveValidationErrors("PortNumber");
                                RaiseViewModelPropertyChanged(() => PortNumber);
                            }
                            IsBusy = false;
                        });
                }
                else RemoveValidationErrors("PortNumber");
            }
        }

        public string SpecialOptions
        {
            get { return port.SpecialOptions; }
            set
            {
                // This follows the same command pattern as PortNumber, except that IsBusy is reset
                // before the concurrent-usage check rather than after it.
                if (port.SpecialOptions != value)
                {
                    IsBusy = true;

                    var command = UpdateProperty(() => SpecialOptions, CommandInvokingEnvironments.UI, value);

                    command
                        .ProceedWith(args =>
                        {
                            RemoveValidationErrors("SpecialOptions");
                            RaiseViewModelPropertyChanged(() => SpecialOptions);
                        })
                        .HandleFaults(
                            args => ValidateObject(args, "SpecialOptions"))
                        .OnInvocationCompleted(() =>
                        {
                            IsBusy = false;
                            if (command.Result != null && command.Result.Fault != null &&
                                command.Result.Fault.GetType() == typeof (ConcurrentUsageFault))
                            {
                                RemoveValidationErrors("SpecialOptions");
                                RaiseViewModelPropertyChanged(() => SpecialOptions);
                            }
                        });
                }
                else RemoveValidationErrors("SpecialOptions");
            }
        }

        public void GetPortProperties()
        {
            // Each row binds by path to a property of this view model, so a grid edit goes through
            // the setters above.
            Properties.Add(new BasePropertyDefinition
            {
                Binding = new Binding {Source = this, Path = new PropertyPath("PortNumber")},
                DisplayName = "Port Number",
                GroupName = "Attributes"
            });
            Properties.Add(new BasePropertyDefinition
            {
                Binding = new Binding {Source = this, Path = new PropertyPath("SpecialOptions")},
                DisplayName = "Special Opt",
                GroupName = "Attributes"
            });

            // Devices are listed by Identifier and several can be selected. The DisplayName is the
            // key that PropagateDevicesChange searches for.
            var ioDevicesCollection = new CollectionPropertyDefinition
            {
                Binding = new Binding {Source = this, Path = new PropertyPath("IoDevices")},
                DisplayName = "IoDevice",
                GroupName = "Relationships",
                DisplayMemberPath = "Identifier",
                AllowMultiSelection = true
            };

            // The selection is seeded before the handler is attached, so these initial additions
            // cannot reach OnDeviceChanged.
            foreach (var device in port.IoDevices)
                ioDevicesCollection.SelectedItems.Add(device);

            // WeakEventManager keeps the definition from holding a strong reference to this view
            // model through the handler.
            WeakEventManager<CollectionPropertyDefinition, CollectionChangedEventArgs>.AddHandler(ioDevicesCollection,
                "SelectedItemsChangedEvent", OnDeviceChanged);
            Properties.Add(ioDevicesCollection);
        }

        private void OnDevicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the property named by the expression (Identifier) triggers a
            // rebuild, because the grid shows devices by Identifier.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => (sender as CommunicationPort).Identifier))
                PropagateDevicesChange();
        }

        private void OnDeviceChanged(object sender, CollectionChangedEventArgs e)
        {
            // The whole current selection is sent as one link command. For example, selecting A
            // and then B sends [A, B], not just B.
            var portToDeviceCommand = new LinkIoDeviceCommunicationPort
            {
                Target = Model,
                SelectedDevices = e.SelectedItems.OfType<IoDevice>().Select(device => device).ToList()
            };
            // Once the model updates port.IoDevices, SelectedDeviceChanged brings the result back
            // into the grid.
            Frame.DomainObjectService.ExecuteCommand(portToDeviceCommand);
        }

        protected override void CleanUpmanagedResources()
        {
            // The handlers are detached before the base cleanup runs.
            port.IoDevices.CollectionChanged -= SelectedDeviceChanged;
            foreach (var item in IoDevices)
                item.PropertyChanged -= OnDevicePropertyChanged;
            base.CleanUpmanagedResources();
        }

        public override string DisplayTypeName
        {
            get { return VjcTextResources.Port; }
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.Port");
        }
    }
}
