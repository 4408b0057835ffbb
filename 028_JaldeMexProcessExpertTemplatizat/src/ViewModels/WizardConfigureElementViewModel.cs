/*
 * Backs the configure-elements step of a wizard. It keeps the element variable groups, a flat list
 * of wizard items, the selected item, the connection-type properties shown for that item, and a
 * map of trimmed identifiers. Selecting an item copies that item's connection-type property view
 * models into SelectedConnectionTypePropertyViewModels. The query methods either scan the flat
 * WizardItemViewModels list or recurse through the group tree. In each scan they skip hidden items
 * and the selected item, and they collect identifiers in use, items whose identifier clashes with
 * a given one, or the pin names the selected item could connect to. Loading is left to derived
 * classes through the virtual Load methods, and the first of these runs from the constructor.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.Explorer.Wizard;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class WizardConfigureElementViewModel : ObservableViewModelBase
    {
        /// <summary>
        /// Frame passed in at construction. It is used as the owner when the trimmed-identifiers
        /// dialog is shown.
        /// </summary>
        private IViewFrame frame;

        /// <summary>
        /// Finds a group by an exact, case-sensitive match on both name and type. It returns null
        /// when none matches and the first group when several do.
        /// </summary>
        protected WizardConfigureElementVariableGroupViewModel GetVariableGroupViewModel(string name, string type)
        {
            return this.ElementVariableGroups.FirstOrDefault(x => x.Name.Equals(name) && x.Type.Equals(type));
        }

        private WizardItemViewModel selectedVariableItem;

        /// <summary>
        /// Title for the step. Derived classes may override it.
        /// </summary>
        public virtual string TitleText
        {
            get { return "Configure Elements"; }
        }

        /// <summary>
        /// Top-level groups. GetCompatiblePins starts from these and descends through each item's
        /// VariablesCollection.
        /// </summary>
        public ObservableCollection<WizardConfigureElementVariableGroupViewModel> ElementVariableGroups { get; private set; }

        public ObservableCollection<ConnectionTypePropertyViewModel> SelectedConnectionTypePropertyViewModels { get; set; }


        /// <summary>
        /// Flat list filled through AddVariableViewModel and kept separate from the group tree. The
        /// identifier and conflict queries scan this list, not the tree.
        /// </summary>
        public IList<WizardItemViewModel> WizardItemViewModels { get; private set; }

        /// <summary>
        /// Setting it raises the change and then refreshes
        /// SelectedConnectionTypePropertyViewModels, so the shown properties follow the last item
        /// set. Setting null empties them.
        /// </summary>
        public WizardItemViewModel SelectedVariableItem
        {
            get { return selectedVariableItem; }
            set
            {
                this.selectedVariableItem = value;
                RaiseViewModelPropertyChanged(nameof(SelectedVariableItem));
                UpdateConnectionTypes();
            }
        }

        private RelayCommand showTrimmedIdentifiersInfo;

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public RelayCommand ShowTrimmedIdentifiersInfo
        {
            get { return showTrimmedIdentifiersInfo = showTrimmedIdentifiersInfo ?? new RelayCommand(ShowTrimmedIdentifiers); }
        }

        /// <summary>
        /// Fixed list built in the constructor from three resource strings.
        /// </summary>
        public List<string> SupportedSystemParameters { get; private set; }

        private bool canShowTrimmedIdentifiersInfo;

        /// <summary>
        /// Raises the change only when the value actually changes.
        /// HandleCanShowTrimmedIdentifiersInfo keeps it in step with TrimmedIdentifiers.
        /// </summary>
        [RaisePropertyChanged]
        public bool CanShowTrimmedIdentifiersInfo
        {
            get { return canShowTrimmedIdentifiersInfo; }

            set
            {
                if (canShowTrimmedIdentifiersInfo != value)
                {
                    canShowTrimmedIdentifiersInfo = value;
                    RaiseViewModelPropertyChanged(nameof(CanShowTrimmedIdentifiersInfo));
                }
            }
        }

        /// <summary>
        /// Each entry maps a string key to a variable. The map feeds the trimmed-identifiers
        /// dialog, and RemoveFromTrimmedIdentifierInfo looks entries up by their value.
        /// </summary>
        public Dictionary<string, WizardConfigureElementVariableViewModel> TrimmedIdentifiers { get; private set; }

        public WizardConfigureElementViewModel(IViewFrame frame)
        {
            this.frame = frame;
            TrimmedIdentifiers = new Dictionary<string, WizardConfigureElementVariableViewModel>();
            ElementVariableGroups = new ObservableCollection<WizardConfigureElementVariableGroupViewModel>();
            SelectedConnectionTypePropertyViewModels = new ObservableCollection<ConnectionTypePropertyViewModel>();
            WizardItemViewModels = new List<WizardItemViewModel>();
            SupportedSystemParameters = new List<string> { Strings.SystemParameterInstanceID, Strings.SystemParameterArea, Strings.SystemParameterDescription };
            // The collections are created before this virtual load runs, so an override can fill
            // them. It runs before the body of any derived constructor.
            LoadWizardConfigureElements(frame);
        }



        private void ShowTrimmedIdentifiers()
        {
            // Shows the trimmed map in a dialog owned by this step's frame. The dialog view model
            // is disposed when the show call returns.
            var dialog = new ShowTrimmedIdentifiersDialog
            {
                Title = Strings.ModifiedIdentifiersDialogTitle
            };
            using (var viewModel = new ShowTrimmedIdentifiersDialogViewModel(TrimmedIdentifiers))
            {
                dialog.DataContext = viewModel;
                ClientContext.Instance.Host.MessageService.ShowDialogBlockingOnlyOwnerFrame(this.frame, dialog);
            }
        }

        /// <summary>
        /// Adds the item to the flat list only, not to ElementVariableGroups, so the item takes
        /// part in identifier queries but not in pin searches unless it is also placed in the tree.
        /// </summary>
        internal void AddVariableViewModel(WizardItemViewModel wizardItemViewModel)
        {
            WizardItemViewModels.Add(wizardItemViewModel);
        }

        /// <summary>
        /// Collects the Identifier values of every other shown variable whose connection type is
        /// set and is neither input value nor not connected. Binding variables are kept here,
        /// unlike in GetConflictingViewModels. Values are added as stored, so duplicate, empty or
        /// null values can appear.
        /// </summary>
        public List<string> GetAllAttributeIdentifiersExceptSelected()
        {
            List<string> result = new List<string>();
            foreach (var item in WizardItemViewModels)
            {
                if (!ReferenceEquals(this.SelectedVariableItem, item))
                {
                    var variableViewModel = item as WizardConfigureElementVariableViewModel;

                    if (variableViewModel != null)
                    {
                        if (variableViewModel.IsConnectionTypeHidden || variableViewModel.SelectedConnectionType == null)
                            continue;

                        if (!variableViewModel.SelectedConnectionType.Equals(Strings.InputValue) &&
                            !variableViewModel.SelectedConnectionType.Equals(Strings.ConnectionTypeNotConnected))
                        {
                            var identifierAttributeViewModel = variableViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals("Identifier"));

                            if (identifierAttributeViewModel != null)
                                result.Add(identifierAttributeViewModel.AttributeValue);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the other shown variables whose Identifier matches the given one ignoring case;
        /// for example, 'Pump1' matches 'PUMP1'. Variables set to input value, not connected or
        /// binding never count, and blank identifiers never match.
        /// </summary>
        public List<WizardConfigureElementVariableViewModel> GetConflictingViewModels(string identifier)
        {
            List<WizardConfigureElementVariableViewModel> conflictingViewModels = new List<WizardConfigureElementVariableViewModel>();
            // OfType drops null entries and items that are not variable view models, so the later
            // cast always yields a value.
            var  variables = this.WizardItemViewModels.OfType<WizardConfigureElementVariableViewModel>();
            foreach (var item in variables)
            {
                if (!ReferenceEquals(this.SelectedVariableItem, item))
                {
                    var variableViewModel = item as WizardConfigureElementVariableViewModel;

                    if (variableViewModel != null)
                    {
                        if (variableViewModel.IsConnectionTypeHidden || variableViewModel.SelectedConnectionType == null)
                            continue;

                        if (!variableViewModel.SelectedConnectionType.Equals(Strings.InputValue) &&
                            !variableViewModel.SelectedConnectionType.Equals(Strings.ConnectionTypeNotConnected) && !variableViewModel.SelectedConnectionType.Equals(Strings.Binding))
                        {
                            var identifierAttributeViewModel = variableViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals("Identifier") &&
                                !string.IsNullOrWhiteSpace(x.AttributeValue) && x.AttributeValue.Equals(identifier, StringComparison.OrdinalIgnoreCase));

                            if (identifierAttributeViewModel != null)
                                conflictingViewModels.Add(variableViewModel);
                        }
                    }
                }
            }
            return conflictingViewModels;
        }

        /// <summary>
        /// Lazily filters the shown variables by connection type, ignoring case. The query is
        /// re-run on each enumeration, so it reflects changes made after this call.
        /// </summary>
        public IEnumerable<WizardConfigureElementVariableViewModel> GetWizardItemViewModelsFromConnectionType(string connectionType)
        {
            var variables = this.WizardItemViewModels.OfType<WizardConfigureElementVariableViewModel>();
            return variables.Where(x => x != null && !x.IsConnectionTypeHidden && !string.IsNullOrWhiteSpace(x.SelectedConnectionType) && 
                                                       x.SelectedConnectionType.Equals(connectionType, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Builds a map from pin name to pin kind (element, interface or parameter) for pins the
        /// selected item could connect to in the given direction. The first entry added for a name
        /// wins.
        /// </summary>
        public Dictionary<string, string> GetCompatiblePins(DirectionType directionType)
        {
           var pins = new Dictionary<string, string>();
            foreach (var variableViewModel in this.ElementVariableGroups)
            {
                GetPinsFromVariables(pins, variableViewModel, directionType);
            }
            return pins;
        }

        
        /// <summary>
        /// Walks one item's children depth-first and adds pins to the shared map. For Output, the
        /// candidates are unconnected variables that take input and the free ports of interface
        /// variables. For Input or Both, the candidates are variables that can output, plus their
        /// parameter identifier or interface ports.
        /// </summary>
        private void GetPinsFromVariables(Dictionary<string, string> pins, WizardItemViewModel parentVariableViewModel, DirectionType directionType)
        {
            foreach (var variableItemViewModel in parentVariableViewModel.VariablesCollection.OfType<WizardConfigureElementVariableViewModel>())
            {
                // Output case: the selected item needs a pin that accepts input.
                if (directionType == DirectionType.Output)
                {
                    if (!variableItemViewModel.IsConnectionTypeHidden && !ReferenceEquals(variableItemViewModel, this.SelectedVariableItem))
                    {
                        if (variableItemViewModel.SelectedConnectionType == Strings.ConnectionTypeNotConnected)
                        {
                           
                            // An unconnected variable that takes input gives its full path; for
                            // example, variable 'Level' under 'Tank' gives 'Tank\Level'.
                            if ((variableItemViewModel.PinDirectionType == DirectionType.Input  || variableItemViewModel.PinDirectionType == DirectionType.Both))
                            {
                                
                                // Like the other branches, ContainsKey is checked first, so two
                                // variables whose calculated pin names match add the pin once.
                                string variablePin = variableItemViewModel.GetCalculatedPinName(variableItemViewModel, "\\");
                                if (!pins.ContainsKey(variablePin))
                                    pins.Add(variablePin, Strings.Element);
                            }
                        }

                        else if (variableItemViewModel.SelectedConnectionType == Strings.ConnectionTypeInterface)
                        {
                             // The Interface attribute must be the interface-specific view model
                             // with an interface chosen. Otherwise this variable adds no pins.
                             var interfaceConnectionPropertyViewModel = variableItemViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals("Interface")) as InterfaceConnectionTypePropertyViewModel;

                            if (interfaceConnectionPropertyViewModel != null && interfaceConnectionPropertyViewModel.SelectedInterface != null)
                            {
                                // Interface Key
                                var interfaceKey = interfaceConnectionPropertyViewModel.SelectedInterface.Key;

                                var connectedPorts = new List<string>();
                                // Ports already in use on this interface are excluded below, so
                                // only free ports are offered as targets.
                                GetConnectedPortsForInterface(variableItemViewModel, interfaceKey, connectedPorts);

                                // Compatible interface list
                                List<string> compatibleInterfacePorts = new List<string>();
                                variableItemViewModel.GetCompatibleIntefacePorts(interfaceConnectionPropertyViewModel.SelectedInterface, compatibleInterfacePorts);

                                // Port identifier
                                string variableIdentifier = GetConnectionPropertyViewModelForAttribute(variableItemViewModel, "Identifier")?.AttributeValue;

                                // Each pin name is the identifier, a backslash and the port; for
                                // example, identifier 'Valve1' and port 'Open' give 'Valve1\Open'.
                                // A null identifier gives '\Open'.
                                foreach (string port in compatibleInterfacePorts)
                                {
                                    var pinName = variableIdentifier + "\\" + port;

                                    if (!connectedPorts.Contains(port) && !pins.ContainsKey(pinName))
                                    {
                                        pins.Add(pinName, Strings.ConnectionTypeInterface);
                                    }
                                }
                            }
                        }
                    }
                    // The recursion sits outside the filters, so the children of hidden or
                    // selected items are still searched.
                    GetPinsFromVariables(pins, variableItemViewModel, directionType);
                }
                else if (directionType == DirectionType.Input || directionType == DirectionType.Both)
                {
                    // Input or Both case: the candidates are variables that can output, whatever
                    // their connection type.
                    if (!variableItemViewModel.IsConnectionTypeHidden && !ReferenceEquals(variableItemViewModel, this.SelectedVariableItem))
                    {
                        // A variable that can output always adds its element path. Parameter and
                        // interface variables then add further pins.
                        if (variableItemViewModel.PinDirectionType == DirectionType.Both || variableItemViewModel.PinDirectionType == DirectionType.Output)
                        {
                            // Local var
                            string variablePin = variableItemViewModel.GetCalculatedPinName(variableItemViewModel, "\\");
                            if (!pins.ContainsKey(variablePin))
                            {
                                pins.Add(variablePin, Strings.Element);
                            }

                            // Parameter type
                            if (Strings.ConnectionTypeParameter.Equals(variableItemViewModel.SelectedConnectionType))
                            {
                                string identifierAttribute = GetConnectionPropertyViewModelForAttribute(variableItemViewModel, "Identifier")?.AttributeValue;
                                // Blank identifiers are skipped. An identifier that equals an
                                // existing pin name is not added again, so the kind recorded first
                                // is kept.
                                if (!string.IsNullOrWhiteSpace(identifierAttribute) && !pins.ContainsKey(identifierAttribute))
                                {
                                    pins.Add(identifierAttribute, Strings.ConnectionTypeParameter);
                                }
                            }

                            // Interface
                            else if (Strings.ConnectionTypeInterface.Equals(variableItemViewModel.SelectedConnectionType))
                            {
                                var interfaceConnectionPropertyViewModel =
                                    variableItemViewModel.VariableConnectionTypePropertyViewModels
                                        .FirstOrDefault(x => x.AttributeName.Equals("Interface")) as
                                        InterfaceConnectionTypePropertyViewModel;

                                if (interfaceConnectionPropertyViewModel != null &&
                                    interfaceConnectionPropertyViewModel.SelectedInterface != null)
                                {
                                    var compatibleIntefacePorts = new List<string>();

                                    variableItemViewModel.GetCompatibleIntefacePorts(
                                        interfaceConnectionPropertyViewModel.SelectedInterface, compatibleIntefacePorts);

                                    //port identifier
                                    string variableIdentifier =
                                        GetConnectionPropertyViewModelForAttribute(variableItemViewModel, "Identifier")
                                            ?.AttributeValue;

                                    // Unlike the output case, ports already in use are not
                                    // filtered out here.
                                    foreach (var port in compatibleIntefacePorts)
                                    {
                                        var pinName = variableIdentifier + "\\" + port;
                                        if (!pins.ContainsKey(pinName))
                                        {
                                            pins.Add(pinName, Strings.ConnectionTypeInterface);
                                        }
                                    }
                                }
                            }
                            
                        }
                    }
                    // Recurses whatever the filters above decided, as in the output branch.
                    GetPinsFromVariables(pins, variableItemViewModel, directionType);
                }
            }
        }
        /// <summary>
        /// Fills connectedPorts first with the variable's own Port value, which is added even when
        /// null. It then adds the Port of every other shown, unselected interface variable that has
        /// the same interface key and the same non-empty Identifier and Role. For example, two
        /// variables on one interface with identifier 'Mix', role 'A' and ports 'P1' and 'P2' give
        /// ['P1', 'P2'].
        /// </summary>
        private void GetConnectedPortsForInterface(WizardConfigureElementVariableViewModel variableItemViewModel, long interfaceKey,
            List<string> connectedPorts)
        {
            string role = GetConnectionPropertyViewModelForAttribute(variableItemViewModel, "Role")?.AttributeValue;
            string port = GetConnectionPropertyViewModelForAttribute(variableItemViewModel, "Port")?.AttributeValue;
            string identifier = GetConnectionPropertyViewModelForAttribute(variableItemViewModel, "Identifier")?.AttributeValue;

            connectedPorts.Add(port);

            //From a yWorks graph point of view, if we assume we have 2 linked ports, two magnetics ball will appear, however if we have this situation:
            //mpcB direction sensor linked to var1, if we want to link mpcC direction sensor linked to var1, only one ball will be displayed
            var otherWizardItemViewModels = this.WizardItemViewModels.OfType<WizardConfigureElementVariableViewModel>();
            foreach (var wizardItemViewModel in otherWizardItemViewModels)
            {
                if (wizardItemViewModel.IsConnectionTypeHidden || ReferenceEquals(wizardItemViewModel, this.SelectedVariableItem))
                    continue;
                // A null SelectedConnectionType is not an interface and is skipped.
                if (Strings.ConnectionTypeInterface.Equals(wizardItemViewModel.SelectedConnectionType))
                {
                    var interfaceConnectionPropertyViewModel =
                        wizardItemViewModel.VariableConnectionTypePropertyViewModels
                            .FirstOrDefault(x => x.AttributeName.Equals("Interface")) as
                            InterfaceConnectionTypePropertyViewModel;

                    if (interfaceConnectionPropertyViewModel != null &&
                        interfaceConnectionPropertyViewModel.SelectedInterface != null)
                    {
                        if (interfaceConnectionPropertyViewModel.SelectedInterface.Key.Equals(interfaceKey))
                        {
                            //upon testing synthesisSettings show sometimes defined port only when linking is already done
                            string tmpIdentifier =
                                            wizardItemViewModel.VariableConnectionTypePropertyViewModels
                                                .FirstOrDefault(x => x.AttributeName.Equals("Identifier"))?.AttributeValue;
                            // Identifier and Role must be non-empty on this variable and equal,
                            // case-sensitively, on the other variable.
                            if (!string.IsNullOrEmpty(identifier) && identifier.Equals(tmpIdentifier))
                            {
                                string tmpRole = wizardItemViewModel.VariableConnectionTypePropertyViewModels
                                            .FirstOrDefault(x => x.AttributeName.Equals("Role"))?.AttributeValue;
                                if (!string.IsNullOrEmpty(role) && role.Equals(tmpRole))
                                {
                                    string port2 =
                                        wizardItemViewModel.VariableConnectionTypePropertyViewModels
                                            .FirstOrDefault(x => x.AttributeName.Equals("Port"))?.AttributeValue;
                                    // Each port is added only once.
                                    if (!string.IsNullOrEmpty(port2) && !connectedPorts.Contains(port2))
                                        connectedPorts.Add(port2);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first property view model whose attribute name matches exactly, or null when
        /// there is none.
        /// </summary>
        private static ConnectionTypePropertyViewModel GetConnectionPropertyViewModelForAttribute(WizardConfigureElementVariableViewModel variableItemViewModel, string attributeName)
        {
            return variableItemViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(
                    x => x.AttributeName.Equals(attributeName));
        }



        /// <summary>
        /// Empty hook called from the constructor. Derived classes fill the groups and items here.
        /// </summary>
        public virtual void LoadWizardConfigureElements(IViewFrame frame)
        {
        }

        /// <summary>
        /// Empty hook for loading properties from XML elements into an item.
        /// </summary>
        public virtual void LoadProperties(WizardItemViewModel elementGroupViewModel, List<XElement> propertyElements, IViewFrame frame)
        {
        }


        /// <summary>
        /// The flag is true only while at least one trimmed entry exists.
        /// </summary>
        public void HandleCanShowTrimmedIdentifiersInfo()
        {
            CanShowTrimmedIdentifiersInfo = TrimmedIdentifiers.Count > 0;
        }

        public void RemoveFromTrimmedIdentifierInfo(WizardConfigureElementVariableViewModel toRemove)
        {
            // When no value matches, FirstOrDefault yields a default pair whose key is null, so
            // nothing is removed. Only the first matching entry is removed.
            var keyToRemove = TrimmedIdentifiers.FirstOrDefault(x => x.Value.Equals(toRemove)).Key;
            if (keyToRemove != null)
                TrimmedIdentifiers.Remove(keyToRemove);
            // The flag is refreshed whether or not an entry was removed.
            HandleCanShowTrimmedIdentifiersInfo();
        }

        /// <summary>
        /// Replaces the shown property list with the selected variable's own property view models.
        /// Any other selection, including null or a group item, just clears the list.
        /// </summary>
        public void UpdateConnectionTypes()
        {
            var wizardConfigureElementVariableViewModel = this.selectedVariableItem as WizardConfigureElementVariableViewModel;
            if (wizardConfigureElementVariableViewModel != null)
            {
                SelectedConnectionTypePropertyViewModels.Clear();
                foreach (var connectionTypePropertyViewModel in wizardConfigureElementVariableViewModel.VariableConnectionTypePropertyViewModels)
                {
                    SelectedConnectionTypePropertyViewModels.Add(connectionTypePropertyViewModel);
                }
            }
            else
            {
                SelectedConnectionTypePropertyViewModels.Clear();
            }
        }

        /// <summary>
        /// Empties the groups, shown properties and flat list before the base cleanup.
        /// TrimmedIdentifiers and SupportedSystemParameters are not cleared here.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            ElementVariableGroups.Clear();
            SelectedConnectionTypePropertyViewModels.Clear();
            WizardItemViewModels.Clear();
            base.CleanUpmanagedResources();
        }
    }
}
