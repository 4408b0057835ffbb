/*
 * Represents one variable node in the genie configure-elements tree and rebuilds its connection
 * attribute editors whenever its connection type changes. OnConnectionTypeChanged reads the
 * attribute names for the selected type and creates one editor view model of a type-specific class
 * for each attribute. It fills each editor through SetAttributeValues and then asks the owning
 * configure-elements page to refresh its connection types. GetCalculatedPinName walks up the
 * Parent chain to build a pin name joined by the separator.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Queries.Values;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Interfaces.Wizards;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Wizard;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Utility;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System;
using System.Windows;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard {
    public class VjcGenieWizardConfigureElementVariableViewModel : WizardConfigureElementVariableViewModel {
        #region Private Member

        private IViewFrame frame;
        /// <summary>
        /// Supplies the attribute names listed for each connection type; each variable creates its
        /// own instance.
        /// </summary>
        private SupportedConnectionTypes supportedConnectionTypes;
        private WizardConfigureElementViewModel ownerFrameViewModel;

        #endregion Private Member

        #region Constructor
        public VjcGenieWizardConfigureElementVariableViewModel(string name, string type, WizardItemViewModel parent, WizardConfigureElementViewModel ownerFrameViewModel, IViewFrame frame)
            : base(name, type, parent, frame, DirectionType.None) {
            this.frame = frame;
            // Kept so that connection type changes can be pushed back to the page that owns this
            // node.
            this.ownerFrameViewModel = ownerFrameViewModel;
            supportedConnectionTypes = new SupportedConnectionTypes();
        }
        #endregion Constructor
        #region Overrides
        public override void OnConnectionTypeChanged() {
            // Editors from the previous connection type are discarded first, so the list never
            // mixes attributes of two types.
            VariableConnectionTypePropertyViewModels.Clear();

            foreach (var attribute in supportedConnectionTypes.SupportedConnectionTypeAttributes[SelectedConnectionType]) {
                ConnectionTypePropertyViewModel connectionTypePropertyViewModel = null;

                // Interface and parameter editors get CanValidateAttributeValue set; binding
                // editors and the fallback editor for any other type keep its default.
                if (SelectedConnectionType.Equals(Strings.ConnectionTypeInterface)) {
                    connectionTypePropertyViewModel = new InterfaceConnectionTypePropertyViewModel(frame) {
                        AttributeName = attribute,
                        ParentVariableIdentifier = Name,
                        CanValidateAttributeValue = true
                    };
                } 
                else if (SelectedConnectionType.Equals(Strings.Parameter)) {
                    connectionTypePropertyViewModel = new ParameterConnectionTypeViewModel(frame) {
                        AttributeName = attribute,
                        ParentVariableIdentifier = Name,
                        CanValidateAttributeValue = true
                    };
                }
                else if (SelectedConnectionType.Equals(Strings.ConnectionTypeBinding)) {
                    connectionTypePropertyViewModel = new BindingConnectionTypePropertyViewModel(frame) {
                        AttributeName = attribute,
                        ParentVariableIdentifier = Name
                    };
                }
                else {
                    connectionTypePropertyViewModel = new ConnectionTypePropertyViewModel(frame) {
                        AttributeName = attribute,
                        ParentVariableIdentifier = Name
                    };
                }


                SetAttributeValues(connectionTypePropertyViewModel);
                VariableConnectionTypePropertyViewModels.Add(connectionTypePropertyViewModel);
            }

            // Update Connection types only in WizardConfigureElementViewModel
            ownerFrameViewModel.UpdateConnectionTypes();
        }

        /// <summary>
        /// Recurses upward, adding each ancestor's name in front, and stops at the item whose
        /// parent has no parent, so the root's name is never included. Example: root G holds Motor,
        /// which holds Speed, with separator '.'. For Speed, Motor's parent G exists, so the name
        /// becomes 'Motor.Speed' and the recursion moves to Motor. G has no parent, so
        /// 'Motor.Speed' is returned. The item passed in must have a parent.
        /// </summary>
        public override string GetCalculatedPinName(WizardItemViewModel wizardItemViewModel, string separator, string concatenatedString = "") {
            // A non-blank incoming string is used as the name built so far; a blank one starts
            // from the item's own name.
            if (string.IsNullOrWhiteSpace(concatenatedString)) {
                concatenatedString = wizardItemViewModel.Name;
            }

            if (wizardItemViewModel.Parent.Parent != null) {
                concatenatedString = wizardItemViewModel.Parent.Name + separator + concatenatedString;
                return GetCalculatedPinName(wizardItemViewModel.Parent, separator, concatenatedString);
            }
            else {
                return concatenatedString;
            }
        }

        #endregion Overrides
    }
}
