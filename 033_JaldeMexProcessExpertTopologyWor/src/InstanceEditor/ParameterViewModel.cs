/*
 * Presents one instance parameter for editing. It shows the stored platform-form expression in UI
 * form, or as an enumeration selection. Each edit is validated, converted back to platform form,
 * put through extra checks where they apply, and saved through the domain object service by an
 * update-parameter command. Device parameters get a mapping check and service-handler ports get
 * range, uniqueness and usage checks; either check may show a dialog, and declining it cancels the
 * change. Errors are kept in fields that IDataErrorInfo reports. Edits to Configuration parameters
 * also switch the value cells of related DHCP parameters on or off.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Threading;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.Controls;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
    using JaldeMex.ProcessExpert.RepositoryWorkArea.View;
    using JaldeMex.ProcessExpert.Utilities.Directory;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.DataTypeUtils;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationUtils.Source;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.RepositoryWorkArea.Source;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Topology.Commands.Arguments;
    using JaldeMex.ProcessExpert.Topology.Queries;

    /// <summary>
    /// The parameter view model.
    /// </summary>
    public class ParameterViewModel : BaseItemViewModel, IDataErrorInfo
    {
        #region Private ReadOnly Variables

        /// <summary>
        /// The wrapped model, cast from the constructor's entity. Its PropertyChanged is subscribed
        /// in the constructor and removed in CleanUpmanagedResources.
        /// </summary>
        private readonly InstanceParameter parameter;

        /// <summary>
        /// Last validation message. Error always returns it, while the indexer returns it only when
        /// hasValidationError is set. It is cleared after a successful save or a repeated Port
        /// value.
        /// </summary>
        private string validationError = string.Empty;

        #endregion

        #region Next Generation

        /// <summary>
        /// Gets the Identifier.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return parameter.Identifier;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public override string Description
        {
            get
            {
                return parameter.Description;
            }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Selected Core.Enumeration for enumeration-typed parameters; null when no entry's Name
        /// matches the display value.
        /// </summary>
        private object enumValue;

        /// <summary>
        /// UI form of the expression, returned by the Expression getter. For "$Name" and "$Area" it
        /// is the raw expression, unconverted.
        /// </summary>
        private string expressionDisplayValue;

        /// <summary>
        /// Platform form of the last accepted value, against which each incoming Expression value
        /// is compared.
        /// </summary>
        private string expression;

        private bool hasValidationError;

        /// <summary>
        /// Backing field for IsdhcpEnabled, which raises a change notification only when the value
        /// actually differs.
        /// </summary>
        private bool isdhcpEnabled;

        /// <summary>
        /// Backing field for IsValueCellEnable. It is written at load by EnableValueCellOnLoad and
        /// later by sibling view models in UpdateValueCellEnableDisable.
        /// </summary>
        private bool isValueCellEnable;

        /// <summary>
        /// Set when the user declines a confirmation dialog. The EnumValue setter clears it before
        /// assigning Expression and reads it afterwards to decide whether to revert its selection.
        /// </summary>
        private bool cancelExpressionChange;

        /// <summary>
        /// True while CheckForCommunicationMapping runs. The Expression setter ignores changed
        /// values while it is set, and the setter's catch block clears it if the check throws.
        /// </summary>
        private bool communicationMapCheckExecuted;

        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterViewModel" /> class.
        /// </summary>
        /// <param name="model">Model of the object</param>
        /// <param name="parentViewModel">ViewModel of the parent object</param>
        /// <param name="view">IViewFrame of the object</param>
        public ParameterViewModel(Entity model, BaseItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            // The model must be an InstanceParameter; the cast throws for any other entity.
            this.parameter = (InstanceParameter)model;
            this.expression = this.parameter.Expression;
            this.EnumValues = this.parameter.Enumerations;

            // "$Name" and "$Area" keep their text verbatim; every other parameter is converted to
            // UI form using its type and enumerations.
            if (this.parameter.Identifier != "$Name" && this.parameter.Identifier != "$Area")
            {
                UiDataConverter.ConvertFromPlatformToUiFormat(this.expression, this.CanonicalType, this.EnumValues, out this.expressionDisplayValue);
            }
            else
            {
                this.expressionDisplayValue = this.expression;
            }

            // Preselect the entry whose Name equals the converted display value, so the selector
            // opens on the stored value.
            if (this.CanonicalType == CanonicalType.Enumeration)
            {
                this.enumValue = this.EnumValues.FirstOrDefault(enumVal => enumVal.Name == this.expressionDisplayValue);
            }

            // Model-side Expression changes flow back through ParameterPropertyChanged into this
            // view model.
            this.parameter.PropertyChanged += this.ParameterPropertyChanged;
            this.BrowseContentClickCommand = new RelayCommand<RoutedEventArgs>(this.BrowseContentClickCommandHandler);
            // Enabled by default; EnableValueCellOnLoad may then disable it for DHCP-related
            // Configuration parameters.
            this.IsValueCellEnable = true;
            this.EnableValueCellOnLoad();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets BrowseContentClickCommand
        /// </summary>
        public RelayCommand<RoutedEventArgs> BrowseContentClickCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Format
        /// </summary>
        public string Format
        {
            // BrowseContentClickCommandHandler acts only for "Content Repository" or "Url"; any
            // other format makes the command do nothing.
            get { return this.parameter.Format; }
        }

        /// <summary>
        /// Gets Type from metamodel
        /// </summary>
        public CanonicalType CanonicalType
        {
            get { return this.parameter.Type; }
        }

        /// <summary>
        /// Gets the enum values
        /// </summary>
        public System.Collections.Generic.IList<Core.Enumeration> EnumValues { get; private set; }

        /// <summary>
        /// Gets or sets the EnumValue
        /// </summary>
        public object EnumValue
        {
            get { return this.enumValue; }
            set
            {
                // The setter expects a Core.Enumeration; both the cast and the Name comparison
                // below assume a non-null entry.
                var enumeration = (Core.Enumeration)value;
                object oldValue = this.enumValue;
                // Comparison is by enumeration name, ignoring case; picking the same entry again
                // does nothing and raises no change. When no entry is selected yet, any entry
                // counts as a change.
                if (this.enumValue == null || !String.Equals(((Core.Enumeration)this.enumValue).Name, enumeration.Name, StringComparison.OrdinalIgnoreCase))
                {
                    // The new selection is stored first, then its numeric value is pushed through
                    // the Expression setter, which may flag the change as cancelled.
                    this.enumValue = value;
                    this.cancelExpressionChange = false;
                    // Written in invariant culture, so an entry with value 3 becomes "3".
                    // Enumerations skip type validation and UI-to-platform conversion in the
                    // Expression setter, so this text is what gets saved.
                    this.Expression = enumeration.Value.ToString(CultureInfo.InvariantCulture);

                    if (this.cancelExpressionChange)
                    {
                        // A declined dialog restores the previous selection. The revert is queued
                        // at ContextIdle priority so that it and its notification run after the
                        // current binding update has finished.
                        Application.Current.Dispatcher.BeginInvoke(
                            (Action)(() =>
                            {
                                this.enumValue = oldValue;
                                this.RaiseViewModelPropertyChanged(() => this.EnumValue);
                            }),
                            DispatcherPriority.ContextIdle);
                    }
                    else
                    {
                        this.RaiseViewModelPropertyChanged(() => this.EnumValue);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether DHCP is enabled
        /// </summary>
        [RaisePropertyChanged]
        public bool IsdhcpEnabled
        {
            get
            {
                return this.isdhcpEnabled;
            }

            set
            {
                // Raise the notification only on a real change, so rebinding an equal value causes
                // no extra refresh.
                if (this.isdhcpEnabled != value)
                {
                    this.isdhcpEnabled = value;
                    this.RaiseViewModelPropertyChanged("IsdhcpEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value cell is enabled
        /// </summary>
        [RaisePropertyChanged]
        public bool IsValueCellEnable
        {
            get
            {
                return this.isValueCellEnable;
            }

            set
            {
                // Same guard as IsdhcpEnabled: unchanged values raise nothing.
                if (this.isValueCellEnable != value)
                {
                    this.isValueCellEnable = value;
                    this.RaiseViewModelPropertyChanged("IsValueCellEnable");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Expression.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "Supression is OK here")]
        public string Expression
        {
            get
            {
                // The getter returns the UI form, while the setter compares incoming text against
                // the platform form held in expression.
                return this.expressionDisplayValue;
            }

            set
            {
                // Work runs only when the value differs from the stored platform expression and no
                // mapping check is in progress. An equal value falls to the Port branch at the
                // end.
                if (this.expression != value && !this.communicationMapCheckExecuted)
                {
                    // Trimmed text equal to the stored value, e.g. " 502 " against "502", saves
                    // nothing. A delayed Expression notification is queued instead, so the view
                    // reloads the stored text without the spaces.
                    var newValue = value.Trim();
                    if (this.expression != null && this.expression.Equals(newValue))
                    {
                        this.AsyncRaiseViewModelPropertyChanged(10, "Expression");
                        return;
                    }

                    var resultValue = newValue;

                    // An empty "$Name" is rejected here, before the try block. hasValidationError
                    // stays unset, so only Error reports this message and the indexer does not.
                    if (this.parameter.Identifier == "$Name" && newValue.Length == 0)
                    {
                        this.validationError = TextResources.NameValidationError;
                        throw new Exception(this.validationError);
                    }

                    // Type validation is skipped for enumerations, "$Area" and "$Name".
                    // ValidateParameterValue writes its message into validationError through the
                    // ref argument.
                    if (this.CanonicalType != CanonicalType.Enumeration &&
                        this.parameter.Identifier != "$Area" &&
                        !CommonHelper.ValidateParameterValue(
                            newValue,
                            this.CanonicalType,
                            ref this.validationError) &&
                            this.parameter.Identifier != "$Name")
                    {
                        // For a service-handler Port, the generic range message is replaced by the
                        // simulator port range message before it is thrown.
                        this.GetValidationErrorMessageIfUnityServicePortParameter(ref this.validationError);

                        throw new Exception(this.validationError);
                    }

                    // resultValue starts as the trimmed text, so parameters skipped here are saved
                    // exactly as the user typed them, minus surrounding whitespace.
                    if (this.parameter.Identifier != "$Name" && this.parameter.Identifier != "$Area" && this.CanonicalType != CanonicalType.Enumeration)
                    {
                        UiDataConverter.ConvertFromUiToPlatformFormat(newValue, this.CanonicalType, this.EnumValues, ref resultValue);
                    }

                    try
                    {
                        // The parent model chooses which extra check applies: the Device mapping
                        // check, the ServiceHandler port checks, or neither.
                        var device = this.ParentItemViewModel.Model as Device;
                        var controlService = this.ParentItemViewModel.Model as ServiceHandler;

                        // IPAddress, SubnetMask and IOSType are always checked. IOScanningLines is
                        // checked only when the count shrinks, e.g. 8 to 4 is checked but 4 to 8
                        // is not. Non-numeric text makes int.Parse throw, and the catch below
                        // reports that.
                        if (device != null
                            && (Identifier == "IPAddress"
                                || Identifier == "SubnetMask"
                                || Identifier == "IOSType"
                                || (Identifier == "IOScanningLines" && int.Parse(this.expression, CultureInfo.CurrentCulture) > int.Parse(value, CultureInfo.CurrentCulture))))
                        {
                            // AddressHelper.TrimZero is applied before both the mapping check and
                            // the save.
                            resultValue = AddressHelper.TrimZero(resultValue);

                            // A false result means the user declined. Nothing is stored, and
                            // cancelExpressionChange lets EnumValue revert its selection.
                            if (this.CheckForCommunicationMapping(device, resultValue))
                            {
                                this.ExecuteUpdateProperty(resultValue);
                            }
                            else
                            {
                                this.cancelExpressionChange = true;
                            }
                        }
                        else if (controlService != null && this.Identifier == "Port")
                        {
                            // Port must parse as an integer from 1 to 65535; for example "0",
                            // "70000" or "abc" each throw the range message.
                            int port = 0;

                            if (!int.TryParse(newValue, out port))
                            {
                                throw new Exception(TopologyTextResources.SimulatorPortValidRangeMessage);
                            }
                            else if (port < 1 || port > 65535)
                            {
                                throw new Exception(TopologyTextResources.SimulatorPortValidRangeMessage);
                            }
                            else if (!port.ToString().Equals(this.expression))
                            {
                                var serviceHandler = this.ParentItemViewModel?.Model as ServiceHandler;

                                if (serviceHandler != null)
                                {
                                    IEngine engine = serviceHandler.Engine;
                                    var service = this.Frame.DomainObjectService;
                                    var getSimulatorPorts = new GetStationNodeSimulatorPorts { 
                                        Target = engine,
                                    };

                                    // The port is rejected only when the query yields a successful
                                    // ResultObjectList<string> whose list contains the port's
                                    // text. Any other result type, or a failed result, lets the
                                    // port through.
                                    ResultObjectList<string> simiulatorPorts = service.ExecuteQuery(getSimulatorPorts).Result as ResultObjectList<string>;

                                    if (simiulatorPorts != null)
                                    {
                                        if (simiulatorPorts.IsSuccess)
                                        {
                                            var simulatorPortList = simiulatorPorts.Result;

                                            if (simulatorPortList.Any() && simulatorPortList.Contains(port.ToString()))
                                            {
                                                throw new Exception(TopologyTextResources.SimulatorPortNotUnique);
                                            }
                                        }
                                    }
                                }
                            }


                            // The usage check always runs after the range checks, even for an
                            // unchanged port number. A deployed handler or a declined dialog
                            // cancels the save.
                            if (this.CheckForServiceHandlerUsage(controlService))
                            {
                                ExecuteUpdateProperty(resultValue);
                            }
                            else
                            {
                                cancelExpressionChange = true;
                            }
                        }
                        else
                        {
                            // Parameters with no special rule are saved directly.
                            ExecuteUpdateProperty(resultValue);
                        }
                    }
                    catch (Exception e)
                    {
                        // Every failure inside the try block, such as a parse error, a port rule
                        // or a query exception, clears the mapping-check flag, records the message
                        // and sets hasValidationError before rethrowing with that message.
                        this.communicationMapCheckExecuted = false;
                        this.validationError = e.Message;
                        this.hasValidationError = true;
                        throw new Exception(this.validationError);
                    }
                }

                else if (this.expression == value && Identifier == "Port")
                {
                    var controlService = this.ParentItemViewModel?.Model as ServiceHandler;

                    if (controlService != null)
                    {
                        this.validationError = string.Empty;
                        this.hasValidationError = false;

                        this.AsyncRaiseViewModelPropertyChanged(10, "Expression");
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites a failed type-validation message only for the Port parameter of a
        /// ServiceHandler, and only when the message contains the simulator data-type range text;
        /// other messages pass through unchanged.
        /// </summary>
        private void GetValidationErrorMessageIfUnityServicePortParameter(ref string validationError) {
            
            if (Identifier == "Port")
            {
                var controlService = this.ParentItemViewModel?.Model as ServiceHandler;

                if (controlService != null)
                {
                    if (validationError.Contains(TopologyTextResources.SimulatorPortDataTypeValidationRangeMessage))
                    {
                        validationError = TopologyTextResources.SimulatorPortValidRangeMessage;
                    }
                }
            }            
        }

        /// <summary>
        /// Gets a value indicating whether the value is parent enabled.
        /// </summary>
        public bool IsParentEnabled
        {
            get { return this.parameter.IsParentEnabled; }
        }

        /// <summary>
        /// Gets the model's Value
        /// </summary>
        public string Value
        {
            get
            {
                // Enumeration values are converted to UI form so they show entry names; every
                // other type is returned as stored in the model.
                if (this.CanonicalType == CanonicalType.Enumeration)
                {
                    string targetVal;
                    UiDataConverter.ConvertFromPlatformToUiFormat(this.parameter.Value, this.CanonicalType, this.EnumValues, out targetVal);
                    return targetVal;
                }

                return this.parameter.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the parameter is read-only.
        /// </summary>
        public bool IsParameterReadOnly
        {
            // Read-only when the parameter is locked or its parent is disabled.
            get { return this.parameter.IsLocked || !this.parameter.IsParentEnabled; }
        }

        /// <summary>
        /// Gets properties category
        /// </summary>
        public string Category
        {
            // A null category counts as "$System", so Configuration-only logic never applies to
            // it.
            get { return this.parameter.Category ?? "$System"; }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Enables or disables value cell on load for ConnectionSettings
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        private void EnableValueCellOnLoad()
        {
            // Runs from the constructor for Configuration parameters under an InstanceViewModel.
            // It reads sibling values from the model's ReferenceInstance.ExposedParameters instead
            // of sibling view models, unlike UpdateValueCellEnableDisable.
            if (this.Category.Equals("Configuration", StringComparison.OrdinalIgnoreCase))
            {
                InstanceViewModel model = this.ParentItemViewModel as InstanceViewModel;
                if (model != null)
                {
                    var parameters = (model.Model as ITemplatizedTopologyEntity).ReferenceInstance.ExposedParameters;

                    var enableDhcpParam = parameters.FirstOrDefault(x => x.Identifier.Equals("EnableDHCP", StringComparison.OrdinalIgnoreCase));
                    // DHCP counts as on only when an EnableDHCP parameter exists and its
                    // expression is "true", ignoring case.
                    bool isEnableDhcpParamExpTrue = enableDhcpParam != null && enableDhcpParam.Expression.Equals("true", StringComparison.OrdinalIgnoreCase);

                    InstanceParameter identifyByDevNameParam = null;
                    foreach (var parameter in parameters)
                    {
                        if (parameter.Identifier.Equals("IdentifyByDeviceName", StringComparison.OrdinalIgnoreCase))
                        {
                            identifyByDevNameParam = parameter;
                            break;
                        }
                    }

                    // IdentifyByDeviceName is editable only while DHCP is on, and is left
                    // unchanged when there is no EnableDHCP parameter.
                    if (this.Identifier.Equals("IdentifyByDeviceName", StringComparison.OrdinalIgnoreCase) && enableDhcpParam != null)
                    {
                        this.IsValueCellEnable = isEnableDhcpParamExpTrue;
                    }

                    // The MACAddress and DTMDeviceName rules rely on IdentifyByDeviceName being
                    // among the exposed parameters. With DHCP on and IdentifyByDeviceName "true",
                    // MACAddress is disabled and DTMDeviceName enabled; with DHCP off, both are
                    // disabled.
                    if (this.Identifier.Equals("MACAddress", StringComparison.OrdinalIgnoreCase))
                    {
                        this.IsValueCellEnable = (!identifyByDevNameParam.Expression.Equals("true", StringComparison.OrdinalIgnoreCase) && isEnableDhcpParamExpTrue);
                    }

                    if (this.Identifier.Equals("DTMDeviceName", StringComparison.OrdinalIgnoreCase))
                    {
                        this.IsValueCellEnable = (identifyByDevNameParam.Expression.Equals("true", StringComparison.OrdinalIgnoreCase) && isEnableDhcpParamExpTrue);
                    }
                }
            }
        }

        /// <summary>
        /// Browse Command Handler
        /// </summary>
        /// <param name="obj">obj - RoutedArgs</param>
        private void BrowseContentClickCommandHandler(RoutedEventArgs obj)
        {
            // The selected content id is assigned through the Expression setter, so it passes the
            // same validation and save path as typed input. The dialog icon needs a parent that
            // implements IDesignedObject.
            if (this.Format.Equals("Content Repository"))
            {
                var userContent = new UserContentView
                {
                    Title =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}: {1}",
                            this.parameter.Instance.Identifier,
                            TextResources.SelectFileLocation),
                    IconPath = this.Frame.GetNamedResource(((IDesignedObject)this.ParentItemViewModel).GraphicDesign.GraphicResourceKey) as UIElement
                };

                string id = Helper.OpenBrowerContentDialog(this, userContent, Scope.SystemContent, this.Expression);
                if (!string.IsNullOrEmpty(id))
                {
                    this.Expression = id;
                }
            }
            else if (this.Format.Equals("Url"))
            {
                // The file dialog opens on the desktop unless the current expression names a file
                // whose directory exists; in that case it opens in that directory.
                string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                if (!string.IsNullOrEmpty(this.Expression) && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(this.Expression)))
                {
                    path = System.IO.Path.GetDirectoryName(this.Expression);
                }

                string filePath = DirectoryHelper.ShowSingleSelectBrowseDialog(TextResources.SelectFileLocation, path);
                if (!string.IsNullOrEmpty(filePath))
                {
                    // An empty result means the dialog was cancelled, so the expression is left
                    // unchanged.
                    this.Expression = filePath;
                }
            }
        }

        /// <summary>
        /// Checks for communication mapping.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns>true if the change may be applied.</returns>
        private bool CheckForCommunicationMapping(Device device, string newValue)
        {
            // Returns true unless a dialog was shown and the user answered No. The re-entry flag
            // is set for the duration of the check, including the blocking dialog.
            bool hasCommunicationMappings = false;
            bool hasHardwareMapping = false;
            string mappingType = string.Empty;
            bool executeAction = true;
            this.communicationMapCheckExecuted = true;

            // IOSType and IOScanningLines use the general mapping query. IPAddress and SubnetMask
            // instead ask whether the socket change would disconnect devices, passing the new
            // value only in the field being changed.
            if (Identifier != "IPAddress" && Identifier != "SubnetMask")
            {
                var service = this.Frame.DomainObjectService;
                var checkCommunicationAndMapping = new CheckCommunicationAndHardwareMapping { Target = device };
                var result = service.ExecuteQuery(checkCommunicationAndMapping).Result as
                             ResultObject<CheckCommunicationHardwareMappingResult>;

                if (result.Result.HasCommunicationMapping)
                {
                    hasCommunicationMappings = true;
                    mappingType = TopologyTextResources.CommunicationMappings;
                }

                if (result.Result.HasHardwareMapping)
                {
                    hasHardwareMapping = true;
                    mappingType = TopologyTextResources.HardwareMappings;
                }

                // When both mapping kinds exist, the combined label replaces whichever single
                // label was set last.
                if (hasCommunicationMappings & hasHardwareMapping)
                {
                    mappingType = TopologyTextResources.CommunicationAndHardwareMappings;
                }
            }
            else
            {
                var service = this.Frame.DomainObjectService;
                var modifyEthernetSocket = new CanModifyEthernetSocket { Device = device, IpAddress = this.Identifier == "IPAddress" ? newValue : null, SubnetMask = this.Identifier == "SubnetMask" ? newValue : null };
                var result = service.ExecuteQuery(modifyEthernetSocket).Result as ResultObject<ModifyEthernetSocketResult>;
                // Any device that would be disconnected counts as an affected communication
                // mapping.
                hasCommunicationMappings = result.Result.DisconnectedDevices.Count > 0;
                mappingType = TopologyTextResources.CommunicationMappings;
            }

            if (hasCommunicationMappings || hasHardwareMapping)
            {
                var title = string.Format(CultureInfo.CurrentCulture, "{0} : {1}", device.Identifier, TopologyTextResources.UpdateParameter);
                var message = string.Format(TopologyTextResources.DeviceParameterChangeWarning, this.Identifier, mappingType);

                // Only an explicit Yes applies the change. The parent must be an InstanceViewModel
                // to supply the dialog icon.
                executeAction = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, message, title, (this.ParentItemViewModel as InstanceViewModel).GraphicDesign.GraphicResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            }

            this.communicationMapCheckExecuted = false;
            return executeAction;
        }

        /// <summary>
        /// Checks for Service Handler Usage
        /// </summary>
        /// <param name="serviceHandler">Service Handler</param>
        /// <returns>Bool</returns>
        private bool CheckForServiceHandlerUsage(ServiceHandler serviceHandler)
        {
            // Returns false at once for a deployed handler, after an information box. Otherwise it
            // asks for confirmation only when service or communication mappings exist, and returns
            // true when none do.
            bool hasCommunicationMappings = false;
            string mappingType = string.Empty;
            bool executeAction = true;

            var service = this.Frame.DomainObjectService;
            var isServiceHandlerMappingAbsent = new CheckServiceHandlerMappingUsage { Target = serviceHandler };
            var result = service.ExecuteQuery(isServiceHandlerMappingAbsent).Result as ResultObject<CheckServiceHandlerMappingResult>;
            var title = serviceHandler.Identifier;
            
            if (result.Result.IsDeployed)
            {
                var titleStr = string.Format(CultureInfo.CurrentCulture, "{0} : {1}", title, TopologyTextResources.UpdateParameter);
                var messageStr = string.Format(TopologyTextResources.ControlServicePortAlreadyDeployed,title);
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, messageStr, titleStr, (this.ParentItemViewModel as InstanceViewModel).GraphicDesign.GraphicResourceKey, MessageBoxButton.OK, MessageBoxImage.Information);

                return false;
            }

            if (result.Result.HasServiceMapping)
            {
                hasCommunicationMappings = true;
                mappingType = TopologyTextResources.ServiceMapping;
            }

            if (result.Result.HasCommunicationMapping)
            {
                hasCommunicationMappings = true;
                // With both mapping kinds, the label reads as the service-mapping text, then " and
                // ", then the communication-mapping text.
                if (!String.IsNullOrEmpty(mappingType))
                {
                    mappingType = mappingType + " and ";
                }

                mappingType = mappingType + TopologyTextResources.CommunicationMapping;
            }

            if (hasCommunicationMappings)
            {
                var titleStr = string.Format(CultureInfo.CurrentCulture, "{0} : {1}", title, TopologyTextResources.UpdateParameter);
                var messageStr = string.Format(TopologyTextResources.ServiceHandlerParameterChangeWarning, this.Identifier, mappingType);
                executeAction = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, messageStr, titleStr, (this.ParentItemViewModel as InstanceViewModel).GraphicDesign.GraphicResourceKey, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            }

            return executeAction;
        }

        /// <summary>
        /// Execute Update Property
        /// </summary>
        /// <param name="resultValue">Result Value</param>
        private void ExecuteUpdateProperty(string resultValue)
        {
            // Both stored forms are updated before the command runs. If the command fails they
            // still hold the new value, but no notification is raised and the error state is left
            // as it was.
            this.expression = resultValue;

            if (this.parameter.Identifier != "$Name" && this.parameter.Identifier != "$Area")
            {
                UiDataConverter.ConvertFromPlatformToUiFormat(this.expression, this.CanonicalType, this.EnumValues, out this.expressionDisplayValue);
            }
            else
            {
                this.expressionDisplayValue = this.expression;
            }

            // The lambda supplies the member name "Expression" to UpdateProperty, which places it
            // in the command arguments.
            var commandResult = this.UpdateProperty(() => this.Expression, CommandInvokingEnvironments.OutOfContainer, resultValue);
            if (commandResult.Result.IsSuccess)
            {
                this.validationError = string.Empty;
                this.hasValidationError = false;

                // Sibling cells are refreshed only after a successful save, before the view is
                // told about the new display value.
                this.UpdateValueCellEnableDisable();
                this.RaiseViewModelPropertyChanged(() => this.Expression);
            }
        }

        /// <summary>
        /// Enables or disables value cell on when DHCP parameter is updated
        /// </summary>
        private void UpdateValueCellEnableDisable()
        {
            // Works on sibling view models from the parent's first inner item, and changes their
            // cells only when this parameter is EnableDHCP or IdentifyByDeviceName. Comparisons
            // use the display form.
            if (this.Category.Equals("Configuration", StringComparison.OrdinalIgnoreCase))
            {
                var instanceInnerItems = (this.ParentItemViewModel as InstanceViewModel).InnerItems[0].Parameters;

                var macAddressParam = instanceInnerItems.FirstOrDefault(x => x.Identifier.Equals("MACAddress", StringComparison.OrdinalIgnoreCase));
                var identifyByDevNameParam = instanceInnerItems.FirstOrDefault(x => x.Identifier.Equals("IdentifyByDeviceName", StringComparison.OrdinalIgnoreCase));
                var dtmDevNameParam = instanceInnerItems.FirstOrDefault(x => x.Identifier.Equals("DTMDeviceName", StringComparison.OrdinalIgnoreCase));

                if (this.Identifier.Equals("EnableDHCP", StringComparison.OrdinalIgnoreCase))
                {
                    bool isEnableDhcpExpTrue = this.Expression.Equals("true", StringComparison.OrdinalIgnoreCase);
                    bool isDtmExpTrue = identifyByDevNameParam != null && identifyByDevNameParam.Expression.Equals("true", StringComparison.InvariantCultureIgnoreCase);

                    if (identifyByDevNameParam != null)
                    {
                        identifyByDevNameParam.IsValueCellEnable = isEnableDhcpExpTrue;
                    }

                    if (macAddressParam != null)
                    {
                        macAddressParam.IsValueCellEnable = (isEnableDhcpExpTrue && !isDtmExpTrue);
                    }

                    if (dtmDevNameParam != null)
                    {
                        // With EnableDHCP "false", all three siblings are disabled. With "true",
                        // IdentifyByDeviceName is enabled, and its own value then selects
                        // MACAddress or DTMDeviceName.
                        dtmDevNameParam.IsValueCellEnable = (isEnableDhcpExpTrue & isDtmExpTrue);
                    }
                }

                // An IdentifyByDeviceName change does not consult DHCP: "false" enables
                // MACAddress, "true" enables DTMDeviceName, and any other text disables both.
                if (this.Identifier.Equals("IdentifyByDeviceName", StringComparison.OrdinalIgnoreCase))
                {
                    if (macAddressParam != null)
                    {
                        macAddressParam.IsValueCellEnable = this.Expression.Equals("false", StringComparison.OrdinalIgnoreCase);
                    }

                    if (dtmDevNameParam != null)
                    {
                        dtmDevNameParam.IsValueCellEnable = this.Expression.Equals("true", StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
        }

        /// <summary>
        /// Parameter Property Changed
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Param PropertyChangedEventArgs e</param>
        private void ParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Expression")
            {
                // Model changes go through the full setter. A value already stored by
                // ExecuteUpdateProperty compares equal, so the setter issues no second command.
                this.Expression = this.parameter.Expression;

                if (this.CanonicalType == CanonicalType.Enumeration)
                {
                    // Keep the enumeration selection in step with the new display value;
                    // reselecting the same entry is ignored by the EnumValue setter.
                    this.EnumValue = this.EnumValues.FirstOrDefault(enumVal => enumVal.Name == this.expressionDisplayValue);
                }
            }
        }

        /// <summary>
        /// Updates the property with the given parameters value.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="propertyExpression">Property expression.</param>
        /// <param name="commandInvokingEnvironment">The command invoking environment.</param>
        /// <param name="newPropertyValue">The new property value.</param>
        /// <param name="oldPropertyValue">The old property value.</param>
        /// <returns>
        /// CommandInvocation output
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1026:DefaultParametersShouldNotBeUsed",
            Justification = "Reviewed. Suppression is OK here.")]
        protected override CommandInvocation UpdateProperty<T>(
            System.Linq.Expressions.Expression<Func<T>> propertyExpression,
            CommandInvokingEnvironments commandInvokingEnvironment,
            object newPropertyValue,
            object oldPropertyValue = null)
        {
            // Only member-access lambdas such as () => this.Expression are accepted; any other
            // lambda body throws.
            var member = propertyExpression.Body as System.Linq.Expressions.MemberExpression;
            if (member == null)
            {
                throw new ArgumentException(TopologyTextResources.PropertyNotFoundException);
            }

            var service = this.Frame.DomainObjectService;
            var target = this.ParentItemViewModel.Model;
            // The command targets the parent model and names the parameter by its parent path and
            // identifier. The old value is null unless the caller passes one.
            var trigger = CommandTriggers.UpdateParameter;
            var triggerArgs = new UpdateParameterArgs
            {
                Expression = member.Member.Name,
                Path = this.parameter.ParentPath,
                ParameterName = this.Identifier,
                OldValue = oldPropertyValue,
                NewValue = newPropertyValue
            };

            return service.TryExecuteCommandUsingTrigger(target, trigger, triggerArgs, commandInvokingEnvironment);
        }

        #endregion

        #region Overrides
        /// <summary>
        /// Cleans up any unmanaged resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Detach from the model so its event no longer holds a reference to this view model.
            this.parameter.PropertyChanged -= this.ParameterPropertyChanged;

            base.CleanUpmanagedResources();
        }
        #endregion

        #region IDataErrorInfo Members
        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <param name="columnName">column name</param>
        /// <returns>
        /// The validation error for the expression, otherwise an empty string.
        /// </returns>
        public string this[string columnName]
        {
            get
            {
                // Only the Expression column reports errors, and only after a failure inside the
                // setter's try block set hasValidationError.
                if (columnName == "Expression" && this.hasValidationError)
                {
                    return this.validationError;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        /// <returns>
        /// The validation error.
        /// </returns>
        public string Error
        {
            get
            {
                // Returns the last message whether or not hasValidationError is set, so it can be
                // non-empty while the indexer returns an empty string.
                return this.validationError;
            }
        }
        #endregion
    }
}
