/*
 * Models one element variable in the templatization wizard. The constructor fixes its pin
 * direction, picks which connection types are offered from that direction, and registers a table
 * of functions that compute attribute values (category, identifier, type, default value,
 * description) on demand; SetAttributeValues applies these to property view models by attribute
 * name. For interface connections, SetInterfaceRoles fills and selects the Role choices,
 * LoadInterfacePorts then lists the elements compatible with that selected role, and
 * ValidateInterfacePins removes elements that other output variables already chose. It shares
 * state with the parent WizardConfigureElementViewModel: it registers itself there, reads the
 * other identifiers to keep its own unique, and writes TrimmedIdentifiers.
 */
using JaldeMex.ProcessExpert.Base.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Templatization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class WizardConfigureElementVariableViewModel : WizardItemViewModel
    {
        #region Static fields

        /// <summary>
        /// Keys are upper case because Map upper-cases the input type before lookup; several source
        /// names share one canonical type, e.g. WORD and UINT both give DataValue4, and any name
        /// not listed falls back to String.
        /// </summary>
        private static readonly Dictionary<string, CanonicalType> Mapping = new Dictionary<string, CanonicalType>
                                                                                {
                                                                                    { "BOOL", CanonicalType.Boolean },
                                                                                    { "EBOOL", CanonicalType.Boolean },
                                                                                    { "BYTE", CanonicalType.DataValue5 },
                                                                                    { "WORD", CanonicalType.DataValue4 },
                                                                                    { "DWORD", CanonicalType.DataValue3 },
                                                                                    { "INT", CanonicalType.Integer },
                                                                                    { "UINT", CanonicalType.DataValue4 },
                                                                                    { "DINT", CanonicalType.DoubleInteger },
                                                                                    { "UDINT", CanonicalType.DataValue3 },
                                                                                    { "REAL", CanonicalType.RealNumber },
                                                                                    { "DT", CanonicalType.DateAndTime },
                                                                                    { "DATE", CanonicalType.Date },
                                                                                    { "TOD", CanonicalType.TimeOfDay },
                                                                                    { "TIME", CanonicalType.Time },
                                                                                    { "STRING", CanonicalType.String },
                                                                                };

        /// <summary>
        /// The Identifier action trims any computed identifier longer than this to its first 47
        /// characters before making it unique.
        /// </summary>
        private const int elementIdentifierMaxLength = 50;

        #endregion

        private IViewFrame frame;

        private string selectedConnectionType;

        /// <summary>
        /// Maps an attribute name to a function that computes its value when called, so values
        /// reflect Name, Parent and other variables at the time SetAttributeValues runs rather than
        /// at construction.
        /// </summary>
        protected IDictionary<string, Func<string>> AttributesActions;

        /// <summary>
        /// Fixed in the constructor and read by the connection type list, SetInterfaceRoles,
        /// CanAddInterfacePin and ValidateInterfacePins; when the caller passes None it is derived
        /// from Name, so it ends up as the given value, OUT or Undefined.
        /// </summary>
        public DirectionType PinDirectionType { get; private set; }

        public virtual ObservableCollection<string> ConnectionTypes { get; private set; }

        /// <summary>
        /// Gets or sets the currently selected connection type.
        /// </summary>
        public string SelectedConnectionType
        {
            get
            {
                return selectedConnectionType;
            }

            // There is no equality check here, so every assignment, even of the same value, raises
            // notification and runs OnConnectionTypeChanged.
            set
            {
                selectedConnectionType = value;
                RaiseViewModelPropertyChanged("SelectedConnectionType");

                OnConnectionTypeChanged();
            }
        }

        /// <summary>
        /// Other methods find entries by AttributeName (Identifier, Role, Interface, Element), so
        /// at most the first entry with a given name is used.
        /// </summary>
        public ObservableCollection<ConnectionTypePropertyViewModel> VariableConnectionTypePropertyViewModels { get; set; }

        private bool isConnectionChangeEnabled;

        [RaisePropertyChanged]
        public bool IsConnectionChangeEnabled
        {
            get
            {
                return isConnectionChangeEnabled;
            }
            set
            {
                if (isConnectionChangeEnabled != value)
                {
                    isConnectionChangeEnabled = value;
                    RaiseViewModelPropertyChanged("IsConnectionChangeEnabled");
                }
            }
        }

        /// <summary>
        /// Holds the untrimmed identifier, and is set only when a computed identifier exceeds the
        /// length limit; it is not reset when a later computation fits.
        /// </summary>
        public string DefaultGeneratedConnectionIdentifier { get; private set; }

        #region Constructors and destructors

        /// <summary>
        /// Direction is decided first because the connection type list below depends on it; after
        /// that the variable registers itself with the parent wizard view model and builds the
        /// attribute functions.
        /// </summary>
        public WizardConfigureElementVariableViewModel(string name, string type, WizardItemViewModel parent, IViewFrame frame, DirectionType pinDirectionType = DirectionType.None)
            : base(name, type, parent, frame)
        {
            this.frame = frame;

            IsConnectionChangeEnabled = true;

            // None means no direction was given, so SetPinDirection derives it from Name.
            if (pinDirectionType != DirectionType.None)
            {
                PinDirectionType = pinDirectionType;
            }
            else
            {
                SetPinDirection();
            }

            this.VariableConnectionTypePropertyViewModels = new ObservableCollection<ConnectionTypePropertyViewModel>();
            this.ConnectionTypes = new ObservableCollection<string>();

            // Input and undefined pins get five choices (Parameter, InputValue, Interface,
            // Binding, NotConnected); output pins get only the last three.
            if (PinDirectionType == DirectionType.Undefined || PinDirectionType == DirectionType.IN)
            {
                this.ConnectionTypes.Add(Strings.ConnectionTypeParameter);
                this.ConnectionTypes.Add(Strings.ConnectionTypeInputValue);
            }

            this.ConnectionTypes.Add(Strings.ConnectionTypeInterface);
            this.ConnectionTypes.Add(Strings.ConnectionTypeBinding);
            this.ConnectionTypes.Add(Strings.ConnectionTypeNotConnected);

            this.WizardConfigureElementViewModel.AddVariableViewModel(this);

            AttributesActions = new Dictionary<string, Func<string>>();
            AttributesActions.Add(Strings.Category, () =>
            {
                return this.Parent.Name;
            });

            // Computes the pin name joined with "_", strips "." and "$", and, if it is longer than
            // 50 characters, shortens and uniquifies it. Each call that trims also records the
            // result in TrimmedIdentifiers (once per identifier) and notifies the parent, so
            // invoking this function has side effects.
            AttributesActions.Add(Strings.Identifier, () =>
            {
                string pinIdentifier = GetCalculatedPinName(this, "_", "");
                if (!string.IsNullOrWhiteSpace(pinIdentifier))
                {
                    // Remove unnecessary characters in the end of pinIdentifier before appending to ConnectionIdentifier
                    pinIdentifier = RemoveInvalidCharacters(pinIdentifier);
                }

                // Example: a 60 character name is stored in DefaultGeneratedConnectionIdentifier,
                // cut to its first 47 characters, then passed to GenerateIdentifier together with
                // the other attribute identifiers so the result does not clash.
                if (pinIdentifier.Length > elementIdentifierMaxLength)
                {
                    // mark that default name exceeds limit
                    DefaultGeneratedConnectionIdentifier = pinIdentifier;

                    // shorten the default name approximately, take 47  characters only.
                    pinIdentifier = pinIdentifier.Substring(0, 47);

                    // GetAllAttributeIdentifiersExceptSelected() method may return the modified Identifier 
                    // of "this" WizardConfigureElementVariableViewModel object if user changes the identifier in UI. 
                    // Hence, currently selected identifier needs to be ignored to generate new identifier.

                    pinIdentifier = Domain.GenerateIdentifier(pinIdentifier, WizardConfigureElementViewModel.GetAllAttributeIdentifiersExceptSelected(), true);

                    // Remember trimmed identifiers collection
                    if (!this.WizardConfigureElementViewModel.TrimmedIdentifiers.Keys.Contains(pinIdentifier))
                    {
                        this.WizardConfigureElementViewModel.TrimmedIdentifiers.Add(pinIdentifier, this);
                    }

                    // Notify new identifiers trimmed to UI
                    this.WizardConfigureElementViewModel.HandleCanShowTrimmedIdentifiersInfo();
                }

                return pinIdentifier;
            });

            // Returns the CanonicalType member name as text, e.g. "RealNumber" for type "real".
            AttributesActions.Add(Strings.Type, () =>
            {
                return Map(Name, Type);
            });

            // Maps to the canonical name first and then parses it back inside GetTypeDefaultValue,
            // so Type and DefaultValue always agree.
            AttributesActions.Add(Strings.DefaultValue, () =>
            {
                return GetTypeDefaultValue(Map(Name, Type));
            });

            // Uses Parent.Name and Name joined by "_", or Name alone without a parent. Example:
            // parent "Motor1" and name "$In.Speed" give "Motor1_$In.Speed", which becomes
            // "Motor1_InSpeed" after stripping.
            AttributesActions.Add(Strings.Description, () =>
            {
                var pinIdentifier = string.Empty;

                if (!(this.Parent is null))
                {
                    pinIdentifier = this.Parent.Name + "_" + this.Name;
                }
                else
                {
                    pinIdentifier = this.Name;
                }

                if (!string.IsNullOrWhiteSpace(pinIdentifier))
                {
                    // Remove unnecessary characters in the end of pinIdentifier before appending to ConnectionIdentifier
                    pinIdentifier = RemoveInvalidCharacters(pinIdentifier);
                }

                return pinIdentifier;
            });
        }

        /// <summary>
        /// Get rid of invalid characters namely "." and "$" which causes rendering issue in UI.
        /// </summary>
        /// <param name="desc"></param>
        /// <returns></returns>
        private string RemoveInvalidCharacters(string desc)
        {
            // Inside a character class "." and "$" are literal, so every dot and dollar anywhere
            // in the string is removed, e.g. "a.b$c" becomes "abc".
            Regex reg = new Regex(@"[.$]");
            desc = reg.Replace(desc, string.Empty);
            return desc;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The base version returns a new empty dictionary; overrides supply the mapping.
        /// </summary>
        public virtual Dictionary<string, string> SetHmiInterfaceConnections()
        {
            // Derived Classes implement the functionality.
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// An attribute with no registered function keeps its current value. IsReadOnly is set on
        /// every call: true only for the Type attribute, false for all others, overwriting any
        /// earlier flag.
        /// </summary>
        protected void SetAttributeValues(ConnectionTypePropertyViewModel connectionTypePropertyViewModel)
        {
            var attributeName = connectionTypePropertyViewModel.AttributeName;
            Func<string> func;
            if (AttributesActions.TryGetValue(attributeName, out func))
            {
                connectionTypePropertyViewModel.AttributeValue = func.Invoke();
            }

            connectionTypePropertyViewModel.IsReadOnly = attributeName.Equals(Strings.Type);
        }

        /// <summary>
        /// Expects a CanonicalType member name as produced by Map. If parsing fails, type keeps
        /// default(CanonicalType) and gets whatever value the switch gives that member, or an empty
        /// string.
        /// </summary>
        internal static string GetTypeDefaultValue(string inputType)
        {
            CanonicalType type;
            Enum.TryParse(inputType, out type);

            string defaultValue = string.Empty;
            switch (type)
            {
                case CanonicalType.Boolean:
                    defaultValue = "False";
                    break;

                case CanonicalType.DataValue1:
                case CanonicalType.Integer:
                case CanonicalType.DataValue2:
                case CanonicalType.DoubleInteger:
                case CanonicalType.DataValue3:
                case CanonicalType.DataValue4:
                case CanonicalType.DataValue5:
                case CanonicalType.DataValue6:
                    defaultValue = "0";
                    break;

                case CanonicalType.RealNumber:
                case CanonicalType.LongRealNumber:
                case CanonicalType.DataValue7:
                    defaultValue = "0.0";
                    break;

                case CanonicalType.Date:
                    defaultValue = "01-01-0001";
                    break;

                case CanonicalType.DateAndTime:
                    // Formatted with the current culture, so the text differs between machines,
                    // unlike the fixed strings used for the other types.
                    defaultValue = DateTime.MinValue.ToString();
                    break;

                case CanonicalType.TimeOfDay:
                    defaultValue = "00:00:00.000";
                    break;

                case CanonicalType.Time:
                    defaultValue = "00:00:00.000";
                    break;

                case CanonicalType.String:
                    defaultValue = string.Empty;
                    break;

                case CanonicalType.DataValue1_String:
                    defaultValue = string.Empty;
                    break;

                case CanonicalType.DataValue2_String:
                    defaultValue = string.Empty;
                    break;

                default:
                    defaultValue = string.Empty;
                    break;
            }

            return defaultValue;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This function maps the input type selected from the dropdown to supported canonical type names.
        /// </summary>
        /// <param name="identifier">identifier of the variable.</param>
        /// <param name="type">input type selected from the dropdown.</param>
        /// <returns>Canonical type corresponding to the input type selected.</returns>
        private string Map(string identifier, string type)
        {
            CanonicalType canonicalType;

            if (identifier.StartsWith("$In.", StringComparison.OrdinalIgnoreCase) ||
                identifier.StartsWith("$Out.", StringComparison.OrdinalIgnoreCase))
            {
                canonicalType = CanonicalType.String;
            }
            else
            {
                // TryGetValue overwrites canonicalType on a miss, so the ternary restores String
                // for unknown types.
                canonicalType = Mapping.TryGetValue(type.ToUpper(), out canonicalType) ? canonicalType : CanonicalType.String;
            }

            return canonicalType.ToString();
        }

        /// <summary>
        /// Empty hook run by the SelectedConnectionType setter after notification; derived classes
        /// react to a connection type change here.
        /// </summary>
        public virtual void OnConnectionTypeChanged()
        {
        }

        /// <summary>
        /// Name is split on '.'; if there is more than one segment and the last is exactly
        /// "$FullName" (case-sensitive), the pin is OUT, otherwise Undefined. Example:
        /// "Pump.$FullName" gives OUT, "$FullName" alone or a null Name gives Undefined.
        /// </summary>
        private void SetPinDirection()
        {
            if (this.Name?.Split('.') is string[] attributes)
            {
                if (attributes.Length > 1)
                {
                    PinDirectionType = (attributes[(attributes.Length - 1)] == "$FullName") ? DirectionType.OUT : DirectionType.Undefined;
                }
                else
                {
                    PinDirectionType = DirectionType.Undefined;
                }
            }
            else
            {
                PinDirectionType = DirectionType.Undefined;
            }
        }

        public void SetInterfaceIdentifier(Interface selectedInterface)
        {
            var connectionType = this.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Identifier));
            if (connectionType != null)
            {
                string identifer = selectedInterface.Identifier;
                // Leading dollars are removed and the remaining dollars and spaces become
                // underscores, e.g. "$$My Iface$A" becomes "My_Iface_A", before it is made unique
                // against the other identifiers.
                identifer = identifer.TrimStart('$').Replace('$', '_').Replace(' ', '_');

                connectionType.AttributeValue = Domain.GenerateIdentifier(identifer, WizardConfigureElementViewModel.GetAllAttributeIdentifiersExceptSelected(), false);
            }
        }

        /// <summary>
        /// Does nothing if there is no Role attribute of the interface kind. Input pins are offered
        /// PortB, output pins PortA, undefined pins PortA then PortB. Any other direction leaves
        /// the list empty and the previous selection unchanged.
        /// </summary>
        public void SetInterfaceRoles(Interface selectedTemplate)
        {
            var connectionType = this.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Role)) as InterfaceConnectionTypePropertyViewModel;
            if (connectionType != null)
            {
                connectionType.ItemsSource.Clear();

                switch (PinDirectionType)
                {
                    case DirectionType.IN:
                        connectionType.ItemsSource.Add(selectedTemplate.PortB);
                        break;
                    case DirectionType.OUT:
                        connectionType.ItemsSource.Add(selectedTemplate.PortA);
                        break;
                    case DirectionType.Undefined:
                        connectionType.ItemsSource.Add(selectedTemplate.PortA);
                        connectionType.ItemsSource.Add(selectedTemplate.PortB);
                        break;
                }

                if (connectionType.ItemsSource.Any())
                {
                    connectionType.SelectedItem = connectionType.ItemsSource.First();
                }
            }
        }

        /// <summary>
        /// Requires an Interface attribute that is an InterfaceConnectionTypePropertyViewModel,
        /// because First and the cast are not guarded. It reads the Role selection, which
        /// SetInterfaceRoles sets, so roles must be loaded first; the first compatible element is
        /// selected, or null when there is none.
        /// </summary>
        public void LoadInterfacePorts()
        {
            var selectedInterface = (this.VariableConnectionTypePropertyViewModels.First(x => x.AttributeName.Equals(Strings.Interface)) as InterfaceConnectionTypePropertyViewModel).SelectedInterface;
            if (selectedInterface != null)
            {
                var interfacePortsConnectiontypePropertyViewModel = this.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Element)) as InterfaceConnectionTypePropertyViewModel;
                if (interfacePortsConnectiontypePropertyViewModel != null)
                {
                    List<string> interfacePorts = new List<string>();

                    interfacePortsConnectiontypePropertyViewModel.ItemsSource.Clear();

                    GetCompatibleIntefacePorts(selectedInterface, interfacePorts);

                    interfacePortsConnectiontypePropertyViewModel.ItemsSource.AddRange(interfacePorts);
                    interfacePortsConnectiontypePropertyViewModel.SelectedItem = interfacePortsConnectiontypePropertyViewModel.ItemsSource.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Appends to interfacePorts without clearing it. Only the first port whose identifier
        /// matches the selected role (ignoring case) is used, and a null role selection matches
        /// nothing. Elementary members pass through CanAddInterfacePin, and nested members are
        /// expanded recursively.
        /// </summary>
        public void GetCompatibleIntefacePorts(Interface interfaceTemplate, List<string> interfacePorts)
        {
            var connectionType = this.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Role)) as InterfaceConnectionTypePropertyViewModel;
            if (connectionType != null)
            {
                foreach (var element in interfaceTemplate.Elements)
                {
                    var port = element as Port;
                    if ((port != null) && port.Identifier.Equals(connectionType.SelectedItem, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (var member in port.Members)
                        {
                            if (member is Elementary)
                            {
                                if (CanAddInterfacePin(member as Elementary))
                                {
                                    interfacePorts.Add(member.Identifier);
                                }
                            }
                            else if (member is Nested)
                            {
                                AddNestedInterfacePins(member.Identifier, ((Nested)member).Interface, ((Nested)member).Role, interfacePorts);
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Flips the member's direction: IN becomes OUT and anything else becomes IN. In effect an
        /// input pin accepts members whose Direction is IN, an output pin accepts members whose
        /// Direction is not IN, an undefined pin accepts all, and any other pin direction accepts
        /// none.
        /// </summary>
        private bool CanAddInterfacePin(Elementary elementary)
        {
            var elementaryDirectionType = elementary.Direction == DirectionType.IN ? DirectionType.OUT : DirectionType.IN;
            if ((PinDirectionType == DirectionType.Undefined && elementaryDirectionType != DirectionType.None) ||
                (PinDirectionType == DirectionType.IN && (elementaryDirectionType == DirectionType.OUT || elementaryDirectionType == DirectionType.Undefined)) ||
                (PinDirectionType == DirectionType.OUT && (elementaryDirectionType == DirectionType.IN || elementaryDirectionType == DirectionType.Undefined)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies only to output pins: removes from this pin's element list every element already
        /// chosen by a variable with the same role, so two outputs do not drive the same interface
        /// element. The list passed in may include this variable itself, which is skipped so its
        /// own selection stays.
        /// </summary>
        public void ValidateInterfacePins(List<WizardConfigureElementVariableViewModel> variableViewModels)
        {
            if (PinDirectionType == DirectionType.OUT)
            {
                // First throws if an output pin has no Role attribute, so the Role entry must
                // exist before this is called.
                var currentInterfaceRoleViewModel = this.VariableConnectionTypePropertyViewModels.First(x => x.AttributeName.Equals(Strings.Role)).AttributeValue;
                if (currentInterfaceRoleViewModel != null)
                {
                    var selectedInterfacePorts = new List<string>();
                    // Selects the other variables whose interface Role value is non-blank and
                    // equals this pin's Role value, then collects their non-blank Element
                    // selections.
                    foreach (var variableViewModel in variableViewModels.Where(x => x != this && x.VariableConnectionTypePropertyViewModels.FirstOrDefault(p => p is InterfaceConnectionTypePropertyViewModel && p.AttributeName.Equals(Strings.Role) && !String.IsNullOrWhiteSpace(p.AttributeValue) && p.AttributeValue.Equals(currentInterfaceRoleViewModel)) != null))
                    {
                        var variableViewModelConnectionType = variableViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Element)) as InterfaceConnectionTypePropertyViewModel;
                        if (variableViewModelConnectionType != null)
                        {
                            if (!String.IsNullOrWhiteSpace(variableViewModelConnectionType.SelectedItem))
                            {
                                selectedInterfacePorts.Add(variableViewModelConnectionType.SelectedItem);
                            }
                        }
                    }

                    var currentInterfaceConnectionViewModel = this.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Element)) as InterfaceConnectionTypePropertyViewModel;
                    if (currentInterfaceConnectionViewModel != null)
                    {
                        // Iterating over a ToList copy allows removing from ItemsSource inside the
                        // loop, which would otherwise invalidate the enumeration.
                        foreach (var item in currentInterfaceConnectionViewModel.ItemsSource.ToList())
                        {
                            if (selectedInterfacePorts.Contains(item))
                            {
                                currentInterfaceConnectionViewModel.ItemsSource.Remove(item);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a Normal role it reads the nested interface's PortA members, otherwise PortB. Unlike
        /// GetCompatibleIntefacePorts, it does not stop at the first matching port.
        /// </summary>
        private void AddNestedInterfacePins(string parentIdentifier, Interface nestedInterface, RoleType role, List<string> interfacePorts)
        {
            foreach (var element in nestedInterface.Elements)
            {
                var port = element as Port;
                if (port != null)
                {
                    if (port.Identifier.Equals(role == RoleType.Normal ? nestedInterface.PortA : nestedInterface.PortB, StringComparison.OrdinalIgnoreCase))
                    {
                        foreach (var member in port.Members)
                        {
                            if (member is Elementary)
                            {
                                if (CanAddInterfacePin(member as Elementary))
                                {
                                    // Paths join levels with a backslash, e.g. parent "Ctrl" and
                                    // member "Speed" give "Ctrl\Speed", and one more level gives
                                    // "Ctrl\Sub\Speed".
                                    string nestedIdentifier = parentIdentifier + "\\" + member.Identifier;
                                    interfacePorts.Add(nestedIdentifier);
                                }
                            }
                            else if (member is Nested)
                            {
                                AddNestedInterfacePins(parentIdentifier + "\\" + member.Identifier, ((Nested)member).Interface, ((Nested)member).Role, interfacePorts);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties both collections before the base class runs its cleanup.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            ConnectionTypes.Clear();
            VariableConnectionTypePropertyViewModels.Clear();

            base.CleanUpmanagedResources();
        }
        #endregion
    }
}
