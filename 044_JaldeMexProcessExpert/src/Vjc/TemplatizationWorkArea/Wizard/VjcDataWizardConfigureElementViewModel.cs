using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    /// <summary>
    /// Wizard page view model that builds one group per selected data facet element and fills in
    /// tag defaults and interface connections for each variable. On refresh it keeps existing
    /// entries and removes any that are no longer selected.
    /// </summary>
    public class VjcDataWizardConfigureElementViewModel : WizardConfigureElementViewModel
    {
        #region Fields

        private IViewFrame frame;

        private DataFacetWizardPageViewModel previousPageViewModel;

        /// <summary>
        /// True only while LoadSelectedWizardConfigureElements runs. While it is true, the
        /// Set*Properties helpers also assign connection types, and
        /// SetDefaultValueOnConnectionTypeChange does nothing.
        /// </summary>
        private bool isLoading;
        #endregion

        #region Properties

        public override string TitleText
        {
            get
            {
                string result = base.TitleText;

                if (previousPageViewModel != null)
                {
                    // The title is prefixed with the identifier of the facet from the previous
                    // page, for example "Motor1: Configure elements". Otherwise the base title is
                    // kept.
                    result = previousPageViewModel.FacetItemViewModel.Identifier + ": Configure elements";
                }

                return result;
            }
        }
        #endregion

        #region Constructor

        public VjcDataWizardConfigureElementViewModel(IViewFrame frame, TemplateWizardPageBaseViewModel previousPageViewModel): base(frame)
        {
            this.frame = frame;
            // The "as" cast gives null when the previous page is of another type. In that case
            // loading adds nothing and the base title is used.
            this.previousPageViewModel = previousPageViewModel as DataFacetWizardPageViewModel;
        }
        #endregion

        #region Public functions

        /// <summary>
        /// Reloads with the refresh flag set. Existing variables are kept, interface variable tags
        /// are synced again from the data dictionary, and deselected entries are removed.
        /// </summary>
        public void RetainSelectionsAndRefresh()
        {
            LoadSelectedWizardConfigureElements(true);
        }

        /// <summary>
        /// Without refresh, this only adds groups and variables that are missing and never removes
        /// any. With refresh, it also drops groups and variables that are no longer selected.
        /// </summary>
        public void LoadSelectedWizardConfigureElements(bool isRefreshSelection = false)
        {
            // Must be set before any defaults are applied, so that connection types get their
            // template defaults and the change handler does not apply defaults a second time
            // during the load.
            isLoading = true;
            if (previousPageViewModel != null)
            {
                foreach (var dataFacetElement in previousPageViewModel.DataFacetElements.OfType<VjcDataFacetElementRootViewModel>())
                {
                    // Get all the already added WizardConfigureElementVariableGroupViewModel with same element name from the configured elements
                    WizardConfigureElementVariableGroupViewModel existing = ElementVariableGroups.FirstOrDefault(x => x.Name.Equals(dataFacetElement.ElementName));
                    // Groups are matched by element name only. A new group gets all its variables
                    // loaded at once. An existing group is reloaded with the refresh flag, so that
                    // its deselected variables can also be removed.
                    if (existing == null)
                    {
                        // Create new WizardConfigureElementVariableGroupViewModel to display in the UI
                        existing = new WizardConfigureElementVariableGroupViewModel(dataFacetElement.ElementName, string.IsNullOrWhiteSpace(dataFacetElement.Type) ? string.Empty : dataFacetElement.Type, null, frame);

                        // Expand the tree by default
                        existing.IsExpanded = true;

                        //Loading these variables to display in wizard
                        LoadVariables(dataFacetElement, existing);
                        // The group is added only after its variables are loaded, so it is
                        // complete when it first appears in the collection.
                        ElementVariableGroups.Add(existing);
                    }
                    else
                    {
                        LoadVariables(dataFacetElement, existing, isRefreshSelection);
                    }
                }

                // Groups are removed only on refresh. A plain load never shrinks the list.
                if (isRefreshSelection)
                {
                    // Removals are collected first and applied afterwards, because removing items
                    // from ElementVariableGroups while enumerating it would throw.
                    List<WizardConfigureElementVariableGroupViewModel> unusedVariableGroups = new List<WizardConfigureElementVariableGroupViewModel>();
                    foreach (WizardConfigureElementVariableGroupViewModel variableGroup in ElementVariableGroups)
                    {
                        // DataFacetElements collection - we are collecting the template of elements to be instantiated
                        // ElementVariableGroups - we are collecting the selected data facets in Variables Grid under each element
                        if (!previousPageViewModel.DataFacetElements.Any(x => x.ElementName.Equals(variableGroup.Name)))
                        {
                            unusedVariableGroups.Add(variableGroup);
                        }
                    }
                    foreach (var unusedVariableGroup in unusedVariableGroups)
                    {
                        ElementVariableGroups.Remove(unusedVariableGroup);
                    }
                }
            }
            // Cleared before the trimmed identifier info is evaluated. From this point, connection
            // type changes made by the user apply defaults again through
            // SetDefaultValueOnConnectionTypeChange.
            isLoading = false;
            HandleCanShowTrimmedIdentifiersInfo();
        }

        #endregion
        #region Private helpers

        /// <summary>
        /// Function to load the facets under a particular data facet element
        /// </summary>
        private void LoadVariables(VjcDataFacetElementViewModelBase dataFacetElementViewModel, WizardItemViewModel parentWizardItemViewModel, bool isRefreshSelection = false)
        {   
            //Load Facets within the element
            foreach (VjcDataFacetElementViewModelBase dataFacetItem in dataFacetElementViewModel.DataFacetsCollection)
            {   
                // A variable is reused when the type is equal and either its non-blank
                // OriginalName matches the facet's OriginalName or its Name matches the facet's
                // ElementName. This keeps user edits across a refresh and stops duplicates from
                // being created.
                VjcDataWizardConfigureElementVariableViewModel existing = parentWizardItemViewModel.VariablesCollection.OfType<VjcDataWizardConfigureElementVariableViewModel>().FirstOrDefault(x => ((!string.IsNullOrWhiteSpace(x.OriginalName) && x.OriginalName.Equals(dataFacetItem.OriginalName)) || x.Name.Equals(dataFacetItem.ElementName)) && x.Type == dataFacetItem.Type);
                if (existing == null)
                {   
                    // Create VjcDataWizardConfigureElementVariableViewModel only there no variable is created with same name
                    // Create variables as any facet added from data dictionary is of Variable Type
                    existing = CreateVariableAndAddtoParent(dataFacetItem.ElementName, dataFacetItem.Type, true, parentWizardItemViewModel, dataFacetItem.OriginalName);

                    // The variable is of type control interface if the DataItemViewModel ControlInterfaceViewmodel is not null
                    existing.IsTagForInterfaceHmi = dataFacetItem.ControlInterfaceViewmodel != null;

                    // Child tag items are created only for types that are keys in
                    // VjcWizardTagSupportedItems.TagElements. CreateChildTagItems indexes that
                    // dictionary directly, so this check is its precondition.
                    bool isDataFacetTypeSupported = !string.IsNullOrWhiteSpace(existing.Type) && VjcWizardTagSupportedItems.TagElements.ContainsKey(existing.Type);

                    if (isDataFacetTypeSupported)
                    {
                        // Load the child item variables - Name, Addr, Type, Historize, ItemName, Comment
                        CreateChildTagItems(existing, dataFacetItem.ControlInterfaceViewmodel);
                    }
                }
                else if (isRefreshSelection && existing.IsTagForInterfaceHmi && existing.Type.Equals(VjcTemplatizationTexts.VariableTag))
                {
                    //check whether any changes were done to facet in data dictionary
                    var addressViewModel = existing.VariablesCollection.OfType<VjcDataWizardConfigureElementVariableViewModel>().FirstOrDefault(x => x.Name.Equals("Addr"));
                    // Without an "Addr" child there is nothing to sync, so the existing variable
                    // is left unchanged.
                    if (addressViewModel != null)
                    {
                        SetVariableTagProperties(existing, addressViewModel, dataFacetItem.ControlInterfaceViewmodel);

                        // In AC 800 X Templatization, since there is no default (undefined) interface, user should not be able to modify the interface 
                        // type for values that are pre-populated from the data dictionary. 
                        addressViewModel.IsConnectionChangeEnabled = !existing.IsTagForInterfaceHmi;
                    }
                }

                // The dataFacetItem if any will be of type VjcDataFacetElementViewModel
                LoadVariables(dataFacetItem as VjcDataFacetElementViewModel, existing, isRefreshSelection);
            }

            // Check if there is some unused variable present when page is opened, remove them
            if (isRefreshSelection)
            {
                // While refreshing the selection and deleting any unused variable then we need to also set the trimmed identifier info
                RemoveUnusedVariables(dataFacetElementViewModel, parentWizardItemViewModel);
            }
        }

        /// <summary>
        /// Creates one string-typed child per tag element name configured for the variable's type,
        /// in the configured order, and applies defaults to each as it is created.
        /// </summary>
        private void CreateChildTagItems(VjcDataWizardConfigureElementVariableViewModel variableViewModel, WizardConfigureElementVariableViewModel controlInterfaceViewmodel)
        {
            foreach (string tagElementName in VjcWizardTagSupportedItems.TagElements[variableViewModel.Type])
            {
                
                // Only the "Name" element of Variable and Trend tags is a pin input. Every other
                // child keeps Undefined.
                DirectionType pinDirectionType = DirectionType.Undefined;

                // Name variable of Variable and Trend tags is of pin input type
                if (tagElementName == "Name")
                {
                    if (variableViewModel.Type == VjcTemplatizationTexts.VariableTag || variableViewModel.Type == VjcTemplatizationTexts.TrendTag)
                    {
                        pinDirectionType = DirectionType.Input;
                    }
                }

                // Create child items of VariableTag, TrendTag or AdvancedAlarm/DigitalAlarm tag.
                VjcDataWizardConfigureElementVariableViewModel childItemViewModel = CreateVariableAndAddtoParent(tagElementName, "string", false, variableViewModel, string.Empty, pinDirectionType);
                // Marking the item as a tag child keeps it out of the unused-variable check in
                // RemoveUnusedVariables, because tag children have no matching data facet.
                childItemViewModel.IsChildItemOfTag = true;
                childItemViewModel.IsConnectionTypeHidden = false;
                // First() would throw on an empty list, so an item with no connection types keeps
                // its current selection.
                if (childItemViewModel.ConnectionTypes.Any())
                {
                    // By Default set the combobox to those first items in combobox i.e. "Parameter" for AS and BS and "InputValue" for AC
                    childItemViewModel.SelectedConnectionType = childItemViewModel.ConnectionTypes.First();
                }
                // Called after the default connection type is selected, so the value is written to
                // the property list of that connection type.
                SetDefaults(variableViewModel, childItemViewModel, controlInterfaceViewmodel);    
            }
        }

        /// <summary>
        /// Sets the default selections for tags properties
        /// If the WizardItemViewModel is not variable, trend or alarm tag,( i.e. Equipment, Status EimScreen) only set the default selections
        /// </summary>
        private void SetDefaults(VjcDataWizardConfigureElementVariableViewModel variableViewModel, VjcDataWizardConfigureElementVariableViewModel childItemViewModel, WizardConfigureElementVariableViewModel controlInterfaceViewmodel)
        {
            // Tag types are compared case-insensitively here. The refresh check in LoadVariables
            // uses an exact match.
            if (variableViewModel.Type.Equals(VjcTemplatizationTexts.VariableTag, StringComparison.OrdinalIgnoreCase))
            {
                SetVariableTagProperties(variableViewModel, childItemViewModel, controlInterfaceViewmodel);

                // For an "Addr" item taken from the data dictionary, the interface connection type
                // stays fixed. Other variables can still change it.
                if (childItemViewModel.Name.Equals("Addr"))
                {
                    // when an item is added from data dictionary, its interface type should not be modifiable.
                    // It shouldn't be possible to reconfigure the interface type in the wiard itself (unlike enterprise variables).
                    childItemViewModel.IsConnectionChangeEnabled = !variableViewModel.IsTagForInterfaceHmi;
                }
            }
            else if (variableViewModel.Type.Equals(VjcTemplatizationTexts.AdvancedAlarm, StringComparison.OrdinalIgnoreCase) || variableViewModel.Type.Equals(VjcTemplatizationTexts.DigitalAlarm, StringComparison.OrdinalIgnoreCase))
            {
                // The disable flag comes from the tag's parent, which is expected to be a
                // VjcDataWizardConfigureElementVariableViewModel.
                bool canDisable = (variableViewModel.Parent as VjcDataWizardConfigureElementVariableViewModel).IsTagForInterfaceHmi;
                SetAlarmTagProperties(variableViewModel, childItemViewModel, canDisable);
            }
            else if (variableViewModel.Type.Equals(VjcTemplatizationTexts.TrendTag, StringComparison.OrdinalIgnoreCase))
            {
                bool canDisable = (variableViewModel.Parent as VjcDataWizardConfigureElementVariableViewModel).IsTagForInterfaceHmi;
                SetTrendTagProperties(variableViewModel, childItemViewModel, canDisable);
            }
            else if (variableViewModel.Type.Equals(VjcTemplatizationTexts.Equipment, StringComparison.OrdinalIgnoreCase))
            {
                SetEquipmentTagProperties(variableViewModel, childItemViewModel);
            }
        }

        /// <summary>
        /// Applies defaults again when the user changes a connection type. Connection types
        /// themselves are not reassigned, because isLoading is false here.
        /// </summary>
        public void SetDefaultValueOnConnectionTypeChange(VjcDataWizardConfigureElementVariableViewModel tagVariableViewModel, VjcDataWizardConfigureElementVariableViewModel tagChildItemViewModel, WizardConfigureElementVariableViewModel controlInterfaceViewmodel = null)
        {
            // Skipped during loading, because the loader applies defaults itself.
            if (!isLoading)
            {
                SetDefaults(tagVariableViewModel, tagChildItemViewModel, controlInterfaceViewmodel);
            }
        }

        /// <summary>
        /// Only "DisplayName" and "Comment" get defaults. Other equipment children are left
        /// unchanged.
        /// </summary>
        private void SetEquipmentTagProperties(VjcDataWizardConfigureElementVariableViewModel variableViewModel, VjcDataWizardConfigureElementVariableViewModel childItemViewModel)
        {
            switch (childItemViewModel.Name)
            {
                case "DisplayName":

                    // Set default selected connection type  and value for DisplayName based on template (AS and BS => Parameter; AC => InputValue )
                    // Set default selected connection type  and value for Comment in DataFacet.xml based on template (AS, BS and AC => InputValue )
                    if (isLoading)
                    {
                        childItemViewModel.SelectedConnectionType = Strings.Parameter;
                    }

                    // DisplayName uses the Parameter identifier "$InstanceID".
                    SetAttributeValue(childItemViewModel, Strings.Identifier, "$InstanceID");
                    break;

                case "Comment":
                    if(isLoading)
                    {
                        childItemViewModel.SelectedConnectionType = Strings.InputValue;
                    }
                    
                    // For a tag named "Pump1", the value is "Pump1_Comment".
                    SetAttributeValue(childItemViewModel, Strings.Value, variableViewModel.Name + "_Comment");
                    break;
            }
        }

        /// <summary>
        /// The connection type is set only while loading, so the user's choice is kept. The value
        /// is reapplied on every call.
        /// </summary>
        private void SetTrendTagProperties(VjcDataWizardConfigureElementVariableViewModel variableViewModel, VjcDataWizardConfigureElementVariableViewModel childItemViewModel, bool canDisable)
        {
            switch (childItemViewModel.Name)
            {
                // The childItemViewModel in below list are TrendTag with his  any variable name 
                case "Expr":
                    {

                        // Set default selected connection type  and value for Expr based on template (AS and BS => InputValue; AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        // The expression defaults to the name of the tag's parent variable.
                        SetAttributeValue(childItemViewModel, Strings.Value, variableViewModel.Parent.Name, canDisable);
                        break;
                    }

                case "SamplePer":
                    {
                        // Set default selected connection type and value for SamplePer based on template (AS and BS => InputValue; AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, "00:00:05", canDisable);
                        break;
                    }

                case "Type":
                    {
                        // Set default selected connection typea and value for Type based on template (AS and BS => InputValue; AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, "TRN_EVENT", canDisable);
                        break;
                    }

                case "FileName":
                    {
                        // Set default selected connection type and value for File Name based on template (AS and BS => InputValue; AC => InputValue) based on template (AS and BS => InputValue; AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        // For a parent named "Tank1", the value is "[Data]:Tank1".
                        SetAttributeValue(childItemViewModel, Strings.Value, "[Data]:" + variableViewModel.Parent.Name, canDisable);
                        break;
                    }

                case "StorMethod":
                    {
                        // Set default selected connection type and value for Storage method based on template (AS and BS => InputValue; AC => InputValue) based on template (AS and BS => InputValue; AC => InputValue ) and value             
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, "Floating Point (8-byte samples)", canDisable);
                        break;
                    }

                case "Area":
                    {
                        // Set default selected connection type and value for Area based on template (AS, BS, AC => Parameter ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.Parameter;
                        }

                        // Area uses the Parameter identifier "$Area", not a literal value.
                        SetAttributeValue(childItemViewModel, Strings.Identifier, "$Area", canDisable);
                        break;
                    }

                case "Files":
                    {
                        // Set default selected connection type and value for Files based on template (AS and BS => InputValue; AC => InputValue ) based on template (AS and BS => InputValue; AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, "5", canDisable);
                        break;
                    }

                case "Time":
                    {
                        //  Set default selected connection type and value for Time based on template (AS and BS => InputValue; AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, "12:00:00", canDisable);
                        break;
                    }

                case "Period":
                    {
                        // Set default selected connection type and value for History drop down based on template (AS and BS => InputValue; AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, "Tuesday", canDisable);
                        break;
                    }

                case "Comment":
                    {
                        // Set default selected connection type and value for Comment based on template (AS, BS, AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, variableViewModel.Name + "_Comment");
                        break;
                    }

                case "Historize":
                    {
                        // Set default selected connection type and value for Historize based on template (AS, BS, AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, "false", canDisable);
                        break;
                    }

                case "ItemName":
                    {
                        // Set default selected connection type and value for ItemName based on template (AS, BS, AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, variableViewModel.Name, canDisable);
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the value only when the current property list contains an attribute with exactly
        /// this name. Otherwise nothing happens. This includes the case where the selected
        /// connection type has no such attribute.
        /// </summary>
        private static void SetAttributeValue(VjcDataWizardConfigureElementVariableViewModel childItemViewModel, string attrName, string attrValue, bool disableValue = false)
        {
            // First get the parameter  (i.e.#InstanceID/$Area) from the dropdown of childItemViewModel then set the value for selected InterfaceConnectionTypePropertyViewModel
            var variableTypeConnectionPropertiesViewModel = childItemViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(attrName));
            
            // Set the default value only if defaul property has a default value associated with it.
            if (variableTypeConnectionPropertiesViewModel != null)
            {
                variableTypeConnectionPropertiesViewModel.AttributeValue = attrValue;
            }
        }

        /// <summary>
        /// Only the listed alarm child names get defaults. Other children are left unchanged.
        /// </summary>
        private void SetAlarmTagProperties(VjcDataWizardConfigureElementVariableViewModel variableViewModel, VjcDataWizardConfigureElementVariableViewModel childItemViewModel, bool canDisable)
        {
            switch (childItemViewModel.Name)
            {
                case "Desc":
                    {
                        //Set default connection type and value for Desc based on template (AS and BS => InputValue; AC => Parameter ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.Parameter;
                        }

                        // No underscore is added here. For a tag named "HiAlarm", the identifier
                        // is "HiAlarmDesc".
                        SetAttributeValue(childItemViewModel, Strings.Identifier, variableViewModel.Name + "Desc");
                        break;
                    }

                case "Area":
                    {
                        //Set default connection type and value for Area based on template (AS and BS => InputValue; AC => Parameter ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.Parameter;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Identifier, "$Area", canDisable);
                        break;
                    }

                case "Comment":
                    {
                        // Set default selected connection type and value for Comment based on template (AS, BS, AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, variableViewModel.Name + "_Comment");
                        break;
                    }

                case "Historize":
                    {
                        // Set default selected connection type and value for Historize based on template (AS, BS, AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, "false", canDisable);
                        break;
                    }

                case "ItemName":
                    {
                        // Set default selected connection type and value for ItemName based on template (AS, BS, AC => InputValue ) and value
                        if (isLoading)
                        {
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, variableViewModel.Name);
                        break;
                    }

            }
        }

        /// <summary>
        /// For "Addr", values are copied from the control interface of the data dictionary facet
        /// when one is available. Otherwise it falls back to a plain input value set to the control
        /// type.
        /// </summary>
        private void SetVariableTagProperties(VjcDataWizardConfigureElementVariableViewModel variableViewModel, VjcDataWizardConfigureElementVariableViewModel childItemViewModel, WizardConfigureElementVariableViewModel controlInterfaceViewmodel)
        {
            switch (childItemViewModel.Name)
            {
                case "Addr":
                    
                    if(isLoading)
                    {
                        // Set default selected connection type and value for "Addr" of variable tag based on template (AS and BS => Parameter; AC => Interface ) and value
                       childItemViewModel.SelectedConnectionType = Strings.Interface;
                    }

                    // Get the "Identifier" nested Interface property of controlInterfaceViewmodel and childItemViewModel
                    var controlInterfaceViewModelIdentifierProperty = controlInterfaceViewmodel?.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Identifier)) as InterfaceConnectionTypePropertyViewModel;
                    // The identifier is copied only when both sides expose an Interface-typed
                    // "Identifier" property.
                    var identifierProperty = childItemViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Identifier)) as InterfaceConnectionTypePropertyViewModel;
                    if (controlInterfaceViewModelIdentifierProperty != null && identifierProperty != null)
                    {
                        // Set the value of the identifier property for the cached variable to be sent for instantiation as the value from the Data dictionary facet
                        identifierProperty.AttributeValue = controlInterfaceViewModelIdentifierProperty.AttributeValue;
                    }

                    // Assigned even when null, so that a later sync replaces any stale reference.
                    childItemViewModel.ControlInterfaceViewmodel = controlInterfaceViewmodel;

                    // Get the "Interface" Nested properties controlInterfaceViewmodel and childItemViewModel
                    var controlInterfaceViewModelProperty = controlInterfaceViewmodel?.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Interface)) as InterfaceConnectionTypePropertyViewModel;
                    var interfaceProperty = childItemViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Interface)) as InterfaceConnectionTypePropertyViewModel;

                    // that means its SetControlInterface type and control interface viewmodel is not null
                    if (controlInterfaceViewModelProperty != null && controlInterfaceViewModelProperty.SelectedInterface != null)
                    {
                        // Assigning  the interfaces of various type from dictionary to its corresponding variable properties, assuming there will only be one interface  type, always undefined.
                        InterfaceConnectionTypePropertyViewModel childItemViewModelInterfaceProperty = childItemViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Interface)) as InterfaceConnectionTypePropertyViewModel;

                        // Found the interface property
                        if (childItemViewModelInterfaceProperty != null)
                        {
                            // Assigning the interface value to all the  childItemViewModels of different type be it Enterprise or BrownField variables
                            childItemViewModelInterfaceProperty.SetInterfaceName(controlInterfaceViewModelProperty.SelectedInterface);

                            // do not allow trimming of interface identifier
                            childItemViewModelInterfaceProperty.IsBrowseCellEnabled = false;
                        }

                        // Loading all the interfacePorts Name (i.e A,B,C) for all the InterfaceConnectionTypePropertyViewModel's combobox 
                        childItemViewModel.SetInterfaceRoles(controlInterfaceViewModelProperty.SelectedInterface);

                        // The role is taken from the control variable's opposite port. For
                        // example, if the control uses PortA, this variable gets PortB.
                        var existingVariableInterfaceProperitesViewModel = childItemViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Role)) as InterfaceConnectionTypePropertyViewModel;

                        //check if Role property on existing variable variable has some value
                        if (existingVariableInterfaceProperitesViewModel != null)
                        {
                            // controlInterfaceViewmodel is not null in this branch, because the
                            // property read from it above was not null.
                            var controlOtherInterfaceViewModelProperty = controlInterfaceViewmodel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Role));
                            if (controlOtherInterfaceViewModelProperty != null)
                            {
                                if (controlOtherInterfaceViewModelProperty.AttributeValue.Equals(controlInterfaceViewModelProperty.SelectedInterface.PortA))
                                {
                                    existingVariableInterfaceProperitesViewModel.SelectedItem = controlInterfaceViewModelProperty.SelectedInterface.PortB;
                                }
                                else if (controlOtherInterfaceViewModelProperty.AttributeValue.Equals(controlInterfaceViewModelProperty.SelectedInterface.PortB))
                                {
                                    existingVariableInterfaceProperitesViewModel.SelectedItem = controlInterfaceViewModelProperty.SelectedInterface.PortA;
                                }

                                // The role combo box is locked once a control role exists, even
                                // when it matched neither port.
                                existingVariableInterfaceProperitesViewModel.IsPropertyComboBoxEnabled = false;
                            }
                        }

                        // Getting the the variable property view model where isConnectionComboBoxHidden=false  
                        childItemViewModel.LoadInterfacePorts();

                        // Getting the "Element" Nested properties from childItemViewModel then set the value and load interface
                        InterfaceConnectionTypePropertyViewModel elementDataStructureProperty = childItemViewModel.VariableConnectionTypePropertyViewModels.OfType<InterfaceConnectionTypePropertyViewModel>().FirstOrDefault(x => x.AttributeName.Equals(Strings.Element));

                        // found the element value and load interface
                        if (elementDataStructureProperty != null)
                        {
                            // The control's Element value is copied as the selected item, or null
                            // when the control has no Element property.
                            var controlElementDataStructureViewModelProperty = controlInterfaceViewmodel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Element));

                            // Assigning the value to element and disabling the combo box i.e Element combo box will not be shown
                            elementDataStructureProperty.SelectedItem = controlElementDataStructureViewModelProperty?.AttributeValue;

                            // Disabling the element combobox for anything BrownField/Enterprise control-core variable
                            elementDataStructureProperty.IsPropertyComboBoxEnabled = false;
                        }
                    }
                    else
                    {
                        // In case of SPM, do not give the option if user wants to create variable of controlVariable
                        if(isLoading)
                        {
                            // Without an interface, "Addr" falls back to an InputValue that holds
                            // the control type name. The value is null when there is no control
                            // interface.
                            childItemViewModel.SelectedConnectionType = Strings.InputValue;
                        }

                        SetAttributeValue(childItemViewModel, Strings.Value, controlInterfaceViewmodel?.Type, variableViewModel.IsTagForInterfaceHmi);
                    }

                    break;

                case "Type":
                    if (isLoading)
                    {
                        childItemViewModel.SelectedConnectionType = Strings.InputValue;
                    }

                    // Type mirrors the control interface's Type, or null when there is none.
                    SetAttributeValue(childItemViewModel, Strings.Value, controlInterfaceViewmodel?.Type, variableViewModel.IsTagForInterfaceHmi);
                    break;

                case "Historize":
                    // Set default selected connection type and value for Historize based on template (AS, BS, AC => InputValue ) and value
                    if (isLoading)
                    {
                        childItemViewModel.SelectedConnectionType = Strings.InputValue;
                    }

                    SetAttributeValue(childItemViewModel, Strings.Value, "false", variableViewModel.IsTagForInterfaceHmi);
                    break;

                case "ItemName":
                    // Set default selected connection type and value for Itemname/"Name"  based on template (AS, BS, AC => InputValue ) and value
                    if (isLoading)
                    {
                        childItemViewModel.SelectedConnectionType = Strings.InputValue;
                    }

                    SetAttributeValue(childItemViewModel, Strings.Value, variableViewModel.Name, variableViewModel.IsTagForInterfaceHmi);
                    break;

                case "Comment":
                    // Set default selected connection type and value for Comment based on template (AS, BS, AC => InputValue ) and value
                    if (isLoading)
                    {
                        childItemViewModel.SelectedConnectionType = Strings.InputValue;
                    }

                    // For a tag named "Level", the value is "Level_Comment".
                    SetAttributeValue(childItemViewModel, Strings.Value, variableViewModel.Name + "_Comment");
                    break;
            }
        }

        /// <summary>
        /// Removes the unused variable i.e unchecked Variables from variable grid
        /// </summary>
        private void RemoveUnusedVariables(VjcDataFacetElementViewModelBase dataFacetElementViewModel, WizardItemViewModel parentWizardItemViewModel)
        {
            // Only top-level variables are checked, and tag children are skipped. Removals are
            // applied after the loop, so the collection is not modified while it is being
            // enumerated.
            List<WizardItemViewModel> unusedVariables = new List<WizardItemViewModel>();
            foreach (var existingViewModel in parentWizardItemViewModel.VariablesCollection)
            {
                if (existingViewModel is VjcDataWizardConfigureElementVariableViewModel vjcVariable && !vjcVariable.IsChildItemOfTag)
                {
                    // The match rule mirrors the one in LoadVariables: a non-blank OriginalName or
                    // an equal name keeps the variable.
                    if (!dataFacetElementViewModel.DataFacetsCollection.Any(x => (!string.IsNullOrWhiteSpace(x.OriginalName) && x.OriginalName.Equals(vjcVariable.OriginalName)) || x.ElementName.Equals(existingViewModel.Name)))
                    {
                        unusedVariables.Add(existingViewModel);
                    }
                }
            }

            // Removes all the variables in variableCollections that are not available in dataFacetElementViewModel.DataFacetsCollection
            foreach (var existingViewModel in unusedVariables)
            {
                // The item is removed first, then its descendants are cleared from the trimmed
                // identifier warnings.
                parentWizardItemViewModel.VariablesCollection.Remove(existingViewModel);

                // remove the corresponding Trimmed Identifiers if any
                UpdateTrimmedIdentifiers(existingViewModel);
            }
        }

        /// <summary>
        /// Update the Trimmed identifiers (i.e removing all the items from trimmedIdentifierViewmodel that has unchecked variables) 
        /// </summary>
        private void UpdateTrimmedIdentifiers(WizardItemViewModel uncheckedVariable)
        {
            // Walks every descendant depth-first, so that warnings for nested tag children are
            // also removed.
            foreach (var item in uncheckedVariable.VariablesCollection)
            {
                // If there was any element that had duplicate variable warning but now no duplicates found, we should remove it from the Warning list
                if (CanShowTrimmedIdentifiersInfo)
                {
                    // Only entries that are currently listed as trimmed identifiers are removed.
                    if (item is WizardConfigureElementVariableViewModel vm && TrimmedIdentifiers.Values.Contains(vm))
                    {
                        RemoveFromTrimmedIdentifierInfo(vm);
                    }
                }

                // Go into unselected variables children and see if there is some more unselected variables
                UpdateTrimmedIdentifiers(item);
            }
        }

        /// <summary>
        /// Creates new VjcDataWizardConfigureElementVariableViewModel, adds to the parent element
        /// </summary>
        private VjcDataWizardConfigureElementVariableViewModel CreateVariableAndAddtoParent(string name, string type, bool isConnectionTypeHidden, WizardItemViewModel parentElementVariable, string originalName = "", DirectionType pinDirectionType = DirectionType.Undefined)
        {
            // Every created variable gets this page as its owner, so connection type changes call
            // back into SetDefaultValueOnConnectionTypeChange.
            VjcDataWizardConfigureElementVariableViewModel variableViewModel = new VjcDataWizardConfigureElementVariableViewModel(name, type, this, parentElementVariable, frame, originalName, pinDirectionType);

            variableViewModel.IsConnectionTypeHidden = isConnectionTypeHidden;
            // Appended at the end, so children keep the order in which they are created.
            parentElementVariable.VariablesCollection.Add(variableViewModel);

            return variableViewModel;
        }
        #endregion
    }
}
