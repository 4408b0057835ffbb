extern alias TopologyContract;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using System.Collections.ObjectModel;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
    using JaldeMex.ProcessExpert.Utilities;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using System.Windows.Controls;

    /// <summary>
    /// View Model for engine details such as primary and standby status and IP address.
    /// </summary>
    public class EngineDetailViewModel : ObservableViewModelBase
    {
        #region Private Variables

        private string propertyName;
        private string primaryValue;
        private string standbyValue;
        private CommunicationModuleViewModel selectedAddress;
        private bool enableIpSelection;
        private string ipSelectionTooltip;
        private bool obtainingEngineStatus;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the Property Name.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public string PropertyName
        {
            get
            {
                return propertyName;
            }

            set
            {
                // Each setter raises its notification only when the value actually changes, so
                // assigning the same value again triggers no view update.
                if (propertyName != value)
                {
                    propertyName = value;
                    RaiseViewModelPropertyChanged("PropertyName");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the engine's primary status.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public string PrimaryValue
        {
            get
            {
                return primaryValue;
            }

            set
            {
                if (primaryValue != value)
                {
                    primaryValue = value;
                    RaiseViewModelPropertyChanged("PrimaryValue");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the engine's standby status.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public string StandbyValue
        {
            get
            {
                return standbyValue;
            }

            set
            {
                if (standbyValue != value)
                {
                    standbyValue = value;
                    RaiseViewModelPropertyChanged("StandbyValue");
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of available IP addresses.
        /// </summary>
        public ObservableCollection<CommunicationModuleViewModel> CommunicationModules { get; private set; }

        /// <summary>
        /// Gets or sets the command information when changing the IP address.
        /// </summary>
        public RelayCommand<SelectionChangedEventArgs> ChangeInAddressCommand { get; set; }

        /// <summary>
        /// Gets or sets the selected Address.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public CommunicationModuleViewModel SelectedAddress
        {
            get
            {
                return selectedAddress;
            }

            set
            {
                if (selectedAddress != value)
                {
                    selectedAddress = value;
                    RaiseViewModelPropertyChanged("SelectedAddress");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to enable IP address selection.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public bool EnableIpSelection
        {
            get
            {
                return enableIpSelection;
            }

            set
            {
                if (enableIpSelection != value)
                {
                    enableIpSelection = value;
                    RaiseViewModelPropertyChanged("EnableIpSelection");
                }
            }
        }

        /// <summary>
        /// Gets or sets the tooltip.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public string IpSelectionTooltip
        {
            get
            {
                return ipSelectionTooltip;
            }

            set
            {
                if (ipSelectionTooltip != value)
                {
                    ipSelectionTooltip = value;
                    RaiseViewModelPropertyChanged("IpSelectionTooltip");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current status is being retrieved.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public bool ObtainingEngineStatus
        {
            get
            {
                return obtainingEngineStatus;
            }

            set
            {
                if (obtainingEngineStatus != value)
                {
                    obtainingEngineStatus = value;
                    // Bound views can use this flag to show that a status request is in progress;
                    // it is set and cleared by the caller.
                    this.RaiseViewModelPropertyChanged("ObtainingEngineStatus");
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Sets the Communications Modules.
        /// </summary>
        /// <param name="communicationModules">List of Communication Modules.</param>
        public void SetCommunicationModules(ObservableCollection<CommunicationModuleViewModel> communicationModules)
        {
            // we dont want to trigger change in IP address 
            this.CommunicationModules = communicationModules;
        }

        /// <summary>
        /// Adds a validation error for the Primary Status if the '<paramref name="errorMessage"/>' is not null or empty.
        /// Otherwise removes all the validation errors for the Primary Status.
        /// </summary>
        /// <param name="errorMessage">The error message to be displayed in ValidationBorder for Primary Status.</param>
        public void ValidateEngineStatus(string errorMessage)
        {
            // Only the engine status row carries validation errors; rows for any other property
            // ignore the message entirely, so they never show a validation border.
            if (this.PropertyName == TopologyTextResources.EngineStatusHeader)
            {
                // A null and an empty message both count as no error, so passing either clears the
                // border rather than adding an empty one.
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    Result result = new Result() { IsSuccess = false, ReasonForFailure = errorMessage };
                    // The error is attached under the name of PrimaryValue, so the validation
                    // border appears on the primary status value and not on the row header.
                    base.ValidateObject(result, ViewModelHelpers.GetPropertyName(() => this.PrimaryValue));
                }
                else
                {
                    // All errors for PrimaryValue are removed, not just the one added last, so one
                    // call with no message fully resets the row.
                    base.RemoveValidationErrors(ViewModelHelpers.GetPropertyName(() => this.PrimaryValue));
                }

                // Raised whether an error was added or removed, so the view re-reads PrimaryValue
                // and redraws its border even though the value itself did not change.
                base.RaiseViewModelPropertyChanged(() => this.PrimaryValue);
            }
        }
        #endregion
    }
}
