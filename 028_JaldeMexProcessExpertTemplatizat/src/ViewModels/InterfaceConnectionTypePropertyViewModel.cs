using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    /// <summary>
    /// View model for the interface attribute of a variable connection; the chosen interface is
    /// kept in SelectedInterface and shown as identifier and version in AttributeValue.
    /// </summary>
    public class InterfaceConnectionTypePropertyViewModel : ConnectionTypePropertyViewModel
    {
        /// <summary>
        /// Browse command field
        /// </summary>
        private RelayCommand browseInterfaceCommand;

        /// <summary>
        /// The selected item
        /// </summary>
        private string selectedItem;

        /// <summary>
        /// Selected interface
        /// </summary>
        public Templatization.Interface SelectedInterface { get; private set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>
        /// The selected item.
        /// </value>
        public string SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                // The field is stored even for null, but a null value leaves AttributeValue
                // untouched and raises no change notification.
                selectedItem = value;

                if (selectedItem != null)
                {
                    // Ports are reloaded only when this property edits the role, so picking a role
                    // refreshes the port list before the value is written.
                    if (AttributeName.Equals(Resources.Base.Strings.Role, StringComparison.OrdinalIgnoreCase))
                    {
                        LoadInterfacePorts();
                    }

                    // AttributeValue is written after the ports are loaded, so anything reacting
                    // to the value change sees the new port list.
                    AttributeValue = value;
                    RaiseViewModelPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// enable/disable command [if Datacontract has no value as list]
        /// </summary>
        [RaisePropertyChanged]
        public bool IsPropertyComboBoxEnabled
        {
            get
            {
                return isPropertyComboBoxEnabled;
            }

            set
            {
                // Notification is raised only on an actual change, so setting the same value twice
                // does not refresh the binding.
                if (isPropertyComboBoxEnabled != value)
                {
                    isPropertyComboBoxEnabled = value;
                    RaiseViewModelPropertyChanged("IsPropertyComboBoxEnabled");
                }
            }
        }

        /// <summary>
        /// Whether the property combo box is enabled
        /// </summary>
        private bool isPropertyComboBoxEnabled;

        /// <summary>
        /// The item sources
        /// </summary>
        private ObservableCollection<string> itemsSource;

        /// <summary>
        /// Gets or sets the items source
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<string> ItemsSource
        {
            get
            {
                return itemsSource;
            }

            private set
            {
                if (itemsSource != value)
                {
                    itemsSource = value;
                    RaiseViewModelPropertyChanged("ItemsSource");
                }
            }
        }

        /// <summary>
        /// Gets or sets the supported templates list.
        /// </summary>
        /// <value>
        /// The supported template list.
        /// </value>
        public IList<string> SupportedTemplates { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether items present in the template browser should be expanded or not
        /// </summary>
        /// <value>
        /// <c>true</c> if active groups should be expanded; otherwise, <c>false</c>.
        /// </value>
        public bool ExpandSupportedItemFolder { get; set; }

        /// <summary>
        /// Gets the browse command.
        /// </summary>
        public RelayCommand BrowseCommand
        {
            // The command is created on first access and reused afterwards.
            get { return browseInterfaceCommand ?? (browseInterfaceCommand = new RelayCommand(BrowseInterface)); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceConnectionTypePropertyViewModel"/> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public InterfaceConnectionTypePropertyViewModel(IViewFrame frame)
            : base(frame)
        {
            // The combo box starts enabled and the text value read-only, so the interface is
            // chosen from the list or the browser rather than typed.
            this.IsPropertyComboBoxEnabled = true;
            this.IsReadOnly = true;
            this.ItemsSource = new ObservableCollection<string>();
        }

        /// <summary>
        /// Browses all the interface based on the role
        /// </summary>
        public void BrowseInterface()
        {
            // The dialog view model is disposed when the dialog closes, whatever the user chose.
            using (TemplateBrowserDialog selectTemplateViewModel = new TemplateBrowserDialog(Frame, this.SupportedTemplates, this.ExpandSupportedItemFolder))
            {
                selectTemplateViewModel.Title = "Select interface";
                selectTemplateViewModel.IconPath = new Path() { Data = Application.Current.TryFindResource("Library") as Geometry };

                // Show the interface dialog.
                ShowSelectInterfaceDialog(selectTemplateViewModel);
            }
        }

        /// <summary>
        /// Shows the select interface dialog
        /// </summary>
        /// <param name="selectTemplateViewModel">The TemplateBrowser Dialog view model</param>
        private void ShowSelectInterfaceDialog(TemplateBrowserDialog selectTemplateViewModel)
        {
            // Creating selection dialog;
            Resources.Views.TemplateBrowser selectInterfaceDialog = new Resources.Views.TemplateBrowser()
            {
                DataContext = selectTemplateViewModel,
                TitleIconVisibility = Visibility.Visible,
                IconPath = new Path() { Data = Application.Current.TryFindResource("Library") as Geometry },
                Title = selectTemplateViewModel.Title
            };

            // The browser is switched to editor mode before the dialog is shown, so the tree is
            // ready when it opens.
            selectTemplateViewModel.TemplateBrowser.OnEditorModeChange();

            // Only OK applies a choice; cancel or close leaves the current interface unchanged.
            if (ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(Frame, selectInterfaceDialog) == MessageBoxResult.OK)
            {
                // A selection that is not a template provider, or whose target template is not an
                // interface, is ignored without a message.
                IBaseTemplateProvider templateProvider = selectTemplateViewModel.TemplateBrowser.SelectedItem as IBaseTemplateProvider;

                if (templateProvider != null)
                {
                    Templatization.Interface interfaceModelBase = templateProvider.GetTargetBaseTemplate() as Templatization.Interface;

                    if (interfaceModelBase != null)
                    {
                        // The name is set before the roles, because SetInterfaceRoles reads
                        // SelectedInterface.
                        this.SetInterfaceName(interfaceModelBase);
                        this.SetInterfaceRoles();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the default interface to variable
        /// </summary>
        /// <param name="elementType">The variable type</param>
        public void SetDefaultInterface(string elementType)
        {
            // BOOL and INT map to their own default interface identifiers; every other type,
            // including an unknown one, falls back to "$Real". The comparison ignores case, and a
            // null elementType throws.
            string defaultInterfaceIdentifier = elementType.Equals("BOOL", StringComparison.OrdinalIgnoreCase)
            ? "$Bool"
            : elementType.Equals("INT", StringComparison.OrdinalIgnoreCase)
                ? "$Int"
                : "$Real";

            // Set latest default interface to variable
            var queryInvocation = Frame.DomainObjectService.ExecuteQuery(new Templatization.Queries.GetLatestInterface
            {
                Identifier = defaultInterfaceIdentifier
            });

            // The query is asynchronous, so the default is applied only when the result arrives;
            // if no interface comes back, the current selection stays.
            queryInvocation.ProceedWith(() =>
            {
                Templatization.Interface interfaceModelBase = ((ResultObject<Templatization.Interface>)queryInvocation.Result).Result;

                if (interfaceModelBase != null)
                {
                    SetSelectedInterface(interfaceModelBase);
                }
            });
        }

        /// <summary>
        /// Sets the selected template to attribute
        /// </summary>
        /// <param name="selectedInterface">The selected interface</param>
        private void SetSelectedInterface(Templatization.Interface selectedInterface)
        {
            // Same order as after browsing: the name first, then the roles that depend on it.
            this.SetInterfaceName(selectedInterface);
            this.SetInterfaceRoles();
        }

        /// <summary>
        /// Sets the selected interfaces to attribute
        /// </summary>
        /// <param name="selectedTemplate">The selected interface</param>
        public void SetInterfaceName(Templatization.Interface selectedTemplate)
        {
            // SelectedInterface is stored for every attribute name, but the displayed value
            // changes only on the interface attribute.
            this.SelectedInterface = selectedTemplate;

            if (AttributeName.Equals(Resources.Base.Strings.Interface, StringComparison.OrdinalIgnoreCase))
            {
                // The invariant culture keeps the formatted version identical on every locale.
                AttributeValue = string.Format(CultureInfo.InvariantCulture, Resources.Base.Strings.TemplateFormat, selectedTemplate.Identifier, selectedTemplate.Version);
            }

            WizardConfigureElementVariableViewModel variableViewModel = GetVariableViewModel();

            if (variableViewModel != null)
            {
                // The sibling identifier is checked again, because its pin check depends on an
                // interface being selected.
                var connVm = variableViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Resources.Base.Strings.Identifier));

                if (connVm != null)
                {
                    connVm.ValidateAttributeValue(connVm.AttributeValue);
                }
            }
        }

        /// <summary>
        /// Sets the interface roles.
        /// </summary>
        private void SetInterfaceRoles()
        {
            // Without a variable view model the call does nothing.
            GetVariableViewModel()?.SetInterfaceRoles(this.SelectedInterface);
        }

        /// <summary>
        /// Load the interface ports corresponding to the interface role.
        /// </summary>
        private void LoadInterfacePorts()
        {
            GetVariableViewModel()?.LoadInterfacePorts();
        }

        /// <summary>
        /// Validates the attribute value.
        /// </summary>
        /// <param name="attributeValue">The attribute value.</param>
        public override void ValidateAttributeValue(string attributeValue, bool allowUnderscore = false)
        {
            WizardConfigureElementVariableViewModel variableViewModel = GetVariableViewModel();

            if (variableViewModel != null)
            {
                WizardConfigureElementViewModel wizardMainViewModel = variableViewModel.WizardConfigureElementViewModel;

                if (wizardMainViewModel != null)
                {
                    string errorMessage;
                    // On a good format any earlier error is cleared first; the pin conflict check
                    // then runs only once an interface has been selected.
                    if (WizardHelper.ValidateIdentifierFormat(attributeValue, out errorMessage))
                    {
                        if (this.HasErrors)
                        {
                            this.RemoveErrors("AttributeValue");
                        }

                        // The interface sibling is looked up again, because this instance may be
                        // the identifier property and not the interface one.
                        InterfaceConnectionTypePropertyViewModel interfaceProperty = GetVariableViewModel().VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Resources.Base.Strings.Interface)) as InterfaceConnectionTypePropertyViewModel;

                        if (interfaceProperty != null && interfaceProperty.SelectedInterface != null)
                        {
                            variableViewModel.ValidateInterfacePins(wizardMainViewModel.GetConflictingViewModels(attributeValue));
                        }
                    }
                    else
                    {
                        // A bad format records the error and skips the conflict check.
                        this.InvalidIdentifierError("AttributeValue", errorMessage);
                    }
                }
            }
        }
    }
}
