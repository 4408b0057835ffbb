/*
 * Holds one name/value row of a connection type attribute on the configure-element wizard page.
 * When AttributeValue changes and the row is the "Identifier" attribute with validation enabled,
 * WizardHelper.ValidateIdentifierFormat checks the value. A failure records an error and disables
 * the wizard's Next button. Success clears the row's error and re-enables Next only if no row of
 * any variable still has errors. The setter also drops the old value from the selected variable's
 * TrimmedIdentifiers map. The selected variable is looked up again each time through
 * Frame.Content, so validation and trimming are skipped unless a configure-element page is
 * current.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using System.Linq;

    /// <summary>
    /// Connection type view model
    /// </summary>   
    public class ConnectionTypePropertyViewModel : ObservableViewModelBase
    {
        /// <summary>
        /// Hold view frame object
        /// </summary>
        protected IViewFrame Frame;

        /// <summary>
        /// Attribute value.
        /// </summary>
        private string attributeValue;

        /// <summary>
        /// Gets or sets a value indicating whether to validate identifier changes.
        /// </summary>
        public bool CanValidateAttributeValue { get; set; }

        /// <summary>
        /// Is cell readonly
        /// </summary>
        private bool isCellReadOnly;

        /// <summary>
        /// Is cell readonly
        /// </summary>
        [RaisePropertyChangedAttribute]
        public bool IsBrowseCellEnabled
        {
            // The getter returns isCellReadOnly as it is, so true means the browse cell is
            // enabled. The constructor sets it to true.
            get
            {
                return isCellReadOnly;
            }

            set
            {
                if (isCellReadOnly != value)
                {
                    isCellReadOnly = value;
                    this.RaiseViewModelPropertyChanged("IsBrowseCellEnabled");
                }
            }
        }

        /// <summary>
        /// Attribute name
        /// </summary>
        private string attributeName;

        /// <summary>
        /// Gets or sets AttributeName.
        /// </summary>
        [RaisePropertyChangedAttribute]
        public string AttributeName
        {
            get
            {
                return this.attributeName;
            }

            set
            {
                if (this.attributeName != value)
                {
                    this.attributeName = value;
                    this.RaiseViewModelPropertyChanged("AttributeName");
                }
            }
        }

        /// <summary>
        /// Gets or sets AttributeValue.
        /// </summary>        
        public string AttributeValue
        {
            get
            {
                return this.attributeValue;
            }

            set
            {
                if (this.attributeValue != value)
                {
                    // Validation runs before the new value is stored, and the value is stored
                    // whether or not it passes. AttributeName must be non-null when validation is
                    // enabled and the value is not null.
                    if (value != null && this.CanValidateAttributeValue && AttributeName.Equals("Identifier"))
                    {
                        this.ValidateAttributeValue(value);
                    }

                    // The previous value, not the new one, is removed from TrimmedIdentifiers, and
                    // the info flag is recomputed. For example, if the map held only the old value
                    // "ab" and the value becomes "abc", the map empties and
                    // CanShowTrimmedIdentifiersInfo becomes false.
                    if (!string.IsNullOrWhiteSpace(this.attributeValue))
                    {
                        WizardConfigureElementVariableViewModel wizardConfigureElementVariableViewModel = this.GetVariableViewModel();

                        if (wizardConfigureElementVariableViewModel != null
                            && wizardConfigureElementVariableViewModel.WizardConfigureElementViewModel.TrimmedIdentifiers.Keys.Contains(this.attributeValue))
                        {
                            wizardConfigureElementVariableViewModel.WizardConfigureElementViewModel.TrimmedIdentifiers.Remove(this.attributeValue);
                            wizardConfigureElementVariableViewModel.WizardConfigureElementViewModel.CanShowTrimmedIdentifiersInfo = wizardConfigureElementVariableViewModel.WizardConfigureElementViewModel.TrimmedIdentifiers.Count > 0;
                        }
                    }

                    // Stored only after the old value has been used for the TrimmedIdentifiers
                    // cleanup above.
                    this.attributeValue = value;
                    RaiseViewModelPropertyChanged("AttributeValue");
                }
            }
        }

        /// <summary>
        /// Gets or sets ParentVariableIdentifier.
        /// </summary>        
        public string ParentVariableIdentifier { get; set; }

        /// <summary>
        /// readonly
        /// </summary>
        private bool isReadOnly;

        /// <summary>
        /// Gets or sets IsReadOnly.
        /// </summary>
        [RaisePropertyChangedAttribute]
        public bool IsReadOnly 
        {
            get
            {
                return isReadOnly;
            }

            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    this.RaiseViewModelPropertyChanged("IsReadOnly");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of ConnectionTypePropertyViewModel
        /// </summary>
        /// <param name="frame">View Frame</param>
        public ConnectionTypePropertyViewModel(IViewFrame frame)
        {
            this.Frame = frame;
            // Goes through the property setter, so a change event is raised during construction.
            IsBrowseCellEnabled = true;
        }       

        /// <summary>
        /// Method to get the selected variable view model of the current wizard page
        /// </summary>
        /// <returns>Selected variable view model</returns>
        protected WizardConfigureElementVariableViewModel GetVariableViewModel()
        {
            WizardConfigureElementVariableViewModel variableViewModel = null;
            // The frame's content must be the wizard. Otherwise null is returned.
            var wizardViewModel = this.Frame.Content as TemplateWizardViewModel;
            if (wizardViewModel != null)
            {
                var configureElementPage = wizardViewModel.CurrentPage as ConfigureElementWizardPageViewModel;
                if (configureElementPage != null)
                {
                    // Once the current page is a configure-element page, its
                    // ConfigureElementViewModel must be set. SelectedVariableItem yields null if
                    // it is not a variable view model.
                    variableViewModel = configureElementPage.ConfigureElementViewModel.SelectedVariableItem as WizardConfigureElementVariableViewModel;
                }
            }

            return variableViewModel;
        }

        /// <summary>
        /// Method to validate the attribute value
        /// </summary>
        /// <param name="attributeValue">Attribute value</param>
        /// <param name="allowUnderscore">Allow underscore</param>
        public virtual void ValidateAttributeValue(string attributeValue, bool allowUnderscore = false)
        {
            WizardConfigureElementVariableViewModel wizardConfigureElementVariableViewModel = this.GetVariableViewModel();

            if (wizardConfigureElementVariableViewModel != null && wizardConfigureElementVariableViewModel.WizardConfigureElementViewModel != null)
            {
                string output;
                bool state;

                // The underscore flag defaults to false. On failure, output holds the message that
                // InvalidIdentifierError stores.
                state = WizardHelper.ValidateIdentifierFormat(attributeValue, out output, allowUnderscore);

                if (state)
                {
                    // Errors are cleared only if the row has any, which also avoids re-enabling
                    // Next for rows with no errors.
                    if (this.HasErrors)
                    {
                        this.RemoveErrors("AttributeValue");
                    }
                }
                else
                {
                    this.InvalidIdentifierError("AttributeValue", output);
                }
            }
        }

        /// <summary>
        /// Method to remove errors
        /// </summary>
        /// <param name="propertyName">Property name</param>
        protected void RemoveErrors(string propertyName)
        {
            // This row's errors are cleared first, so it no longer counts as failing in the scan
            // below.
            this.RemoveValidationErrors(propertyName);
            bool state = false;

            var viewmodel = this.GetVariableViewModel();
            if (viewmodel != null)
            {
                // Checks every variable on the page, not only the selected one, and stops at the
                // first row with errors.
                foreach (var item in viewmodel.Parent.WizardConfigureElementViewModel.WizardItemViewModels.OfType<WizardConfigureElementVariableViewModel>())
                {
                    bool result = item.VariableConnectionTypePropertyViewModels.Any(i => i.HasErrors);
                    if (result)
                    {
                        state = true;
                        break;
                    }
                }
            }

            // Next is enabled only when no row on the page has errors. Otherwise it stays
            // disabled, as set by the error that is still pending.
            if (!state)
            {
                (this.Frame.Content as TemplateWizardViewModel).EnableNextButton = true;
            }
        }

        /// <summary>
        /// Validate the invalid identifier
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <param name="error">Error name</param>
        protected void InvalidIdentifierError(string propertyName, string error)
        {
            (this.Frame.Content as TemplateWizardViewModel).EnableNextButton = false;
            // The failed Result carries the format message, and ValidateObject records it as the
            // validation error for the given property.
            var result = new Result() { IsSuccess = false, ReasonForFailure = error };
            this.ValidateObject(result, propertyName);
        }
    }
}
