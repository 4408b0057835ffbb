using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Domain.Settings
{
    /// <summary>
    /// Tree node for one global template setting that can ask the user to confirm before the
    /// setting is switched on or off.
    /// </summary>
    public class GlobalSettingsViewModel : InteractiveViewModelBase
    {
        #region Private Fields

        private IObservableCollection<InteractiveViewModelBase> childTreeItems;

        #endregion

        #region Observable Properties

        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                // Raises a change only on a real change, so a double click toggles the node
                // exactly once.
                if (isExpanded != value)
                {
                    isExpanded = value;
                    RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        private bool isExpanded;

        #endregion

        #region Commands

        /// <summary>
        /// Gets command which is invoked when the node of the tree is double clicked, in order
        /// to create and display the tree node element
        /// </summary>
        public RelayCommand<MouseButtonEventArgs> MouseDoubleClickCommand { get; private set; }

        #endregion

        #region Observable Properties

        /// <summary>
        /// Gets or sets the child nodes of the ViewModel
        /// </summary>
        [RaisePropertyChanged]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public IObservableCollection<InteractiveViewModelBase> ChildTreeItems
        {
            get
            {
                return childTreeItems;
            }
            set
            {
                if (childTreeItems != value)
                {
                    childTreeItems = value;
                    RaiseViewModelPropertyChanged("ChildTreeItems");
                }
            }
        }

        #endregion

        #region Editable Properties

        /// <summary>
        /// Gets or sets the id of the node.
        /// </summary>
        public String Identifier { get; set; }

        /// <summary>
        /// Gets or sets the descrption of the node.
        /// </summary>
        public string Descrption { get; set; }

        /// <summary>
        /// Gets or sets the boolean value to reflect the modification status of a setting.
        /// </summary>
        public bool IsSettingModified { get; set; }

        /// <summary>
        /// Gets or sets the SelectedIndex value to reflect the selection status of a setting.
        /// </summary>
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets the IsEnabled value to reflect the Enable/Disable status of a setting.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the OldValue value of a setting. This property is used to revert back the user selection for canceled actions.
        /// </summary>
        public bool OldValue { get; set; }

        /// <summary>
        /// Gets or sets the DisableWarningMessage which will be shown before user tries to disable the setting.
        /// </summary>
        public string DisableWarningMessage { get; set; }

        /// <summary>
        /// Gets or sets the EnableWarningMessage which will be shown before user tries to enable the setting.
        /// </summary>
        public string EnableWarningMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating when the setting is loaded. 
        /// This is to ignore the initial events that tries to show the warning message.
        /// </summary>
        public bool IsLoaded { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether warning message can be shown or not.
        /// </summary>
        public bool CanShowWarningMessage { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSettingsViewModel"/> class.
        /// Creates the GlobalSettingsViewModel instance along with GlobalSettingsModel.
        /// </summary>
        /// <param name="model">Instance of the Model associated with the ViewModel.</param>
        /// <param name="frame">Instance of the ViewFrame that initiated the ViewModel.</param>
        public GlobalSettingsViewModel(
                            Object model,
                            IViewFrame frame)
            : base(model, frame)
        {
            this.ChildTreeItems = new ObservableCollection<InteractiveViewModelBase>();
            this.MouseDoubleClickCommand = new RelayCommand<MouseButtonEventArgs>(MouseDoubleClickCommandHandler);
            // Starts unloaded so the change events raised while the initial value is bound do not
            // prompt the user; the owner must set IsLoaded once loading is done.
            this.IsLoaded = false;
            this.CanShowWarningMessage = true;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Toggles the isExpanded value of the view model. This method is invoked when the tree node is double clicked.
        /// </summary>
        /// <param name="eventArgs">The MouseButtonEventArgs.</param>
        private void MouseDoubleClickCommandHandler(MouseButtonEventArgs eventArgs)
        {
            this.IsExpanded = !this.IsExpanded;
        }

        /// <summary>
        /// Check if warning message exists and shows message to the user.
        /// </summary>
        /// <param name="isEnabled">isEnabled state of the setting.</param>
        /// <returns>Returns the binding value for the isChecked property. 
        /// This is to bypass the selection changed event in cases where 
        /// warning messages are not showed.</returns>
        public bool ShowDisableWarningMessage(bool isEnabled)
        {
            bool result = true;
            // Both checks must pass; setting CanShowWarningMessage to false lets code change the
            // value without prompting.
            if (this.IsLoaded && this.CanShowWarningMessage)
            {
                // Disabling: No or closing the dialog keeps index 0, and Yes moves to index 1.
                // Enabling uses the opposite mapping, so index 0 and 1 swap meaning between the
                // two branches.
                if (!isEnabled && !string.IsNullOrEmpty(this.DisableWarningMessage))
                {
                    // The default button is No, so pressing Enter or dismissing the dialog counts
                    // as a refusal.
                    var messageResult = ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                                                    this,
                                                    this.DisableWarningMessage,
                                                    string.Format(
                                                        CultureInfo.CurrentCulture,
                                                        TextResources.SecurityEnforceConfirmationTitle,
                                                    "Global Templates"),
                                                    this.Frame.IconResourceKey,
                                                    MessageBoxButton.YesNo,
                                                    MessageBoxImage.Warning,
                                                    MessageBoxResult.No);

                    if (messageResult != MessageBoxResult.Yes)
                    {
                        result = false;
                        this.SelectedIndex = 0;
                    }
                    else
                    {
                        result = true;
                        this.SelectedIndex = 1;
                    }
                }

                // isEnabled selects only one of the two branches, so at most one dialog is shown
                // per call.
                if (isEnabled && !string.IsNullOrEmpty(this.EnableWarningMessage))
                {
                    var messageResult = ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                                                    this,
                                                    this.EnableWarningMessage,
                                                    string.Format(
                                                        CultureInfo.CurrentCulture,
                                                        TextResources.SecurityEnforceConfirmationTitle,
                                                    "Global Templates"),
                                                    this.Frame.IconResourceKey,
                                                    MessageBoxButton.YesNo,
                                                    MessageBoxImage.Warning,
                                                    MessageBoxResult.No);

                    if (messageResult != MessageBoxResult.Yes)
                    {
                        result = false;
                        this.SelectedIndex = 1;
                    }
                    else
                    {
                        result = true;
                        this.SelectedIndex = 0;
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
