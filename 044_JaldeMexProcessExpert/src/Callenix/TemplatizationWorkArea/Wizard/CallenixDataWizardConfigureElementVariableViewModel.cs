/*
 * Configures one variable of a wizard element for the Vjc data wizard, extending the general
 * variable view model. When the connection type changes, it rebuilds the variable's
 * connection-type properties from the attributes listed for that type. It then lets the owning
 * element view model refresh and applies Vjc defaults. It can also pair a control interface
 * identifier with this variable's identifier for HMI interface connections. Pin names are built
 * from the chain of parent items.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Enums.TypeConverter;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.BreadCrumb;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Wizard;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    public class VjcDataWizardConfigureElementVariableViewModel : WizardConfigureElementVariableViewModel
    {
        #region Members

        private IViewFrame frame;
        /// <summary>
        /// Each variable gets a fresh instance; its SupportedConnectionTypeAttributes gives the
        /// attribute names for each connection type.
        /// </summary>
        private SupportedConnectionTypes supportedConnectionTypes;
        private WizardConfigureElementViewModel ownerFrameViewModel;

        public string OriginalName { get; set; }

        public bool IsChildItemOfTag { get; set; }

        /// <summary>
        /// The partner control interface variable, read when building HMI interface connections and
        /// passed on when defaults are applied.
        /// </summary>
        public WizardConfigureElementVariableViewModel ControlInterfaceViewmodel { get; set; }

        /// <summary>
        /// Indicates whether HMI Element interface is a selected tag.
        /// </summary>
        public bool IsTagForInterfaceHmi { get; set; }

        #endregion Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the VjcDataWizardConfigureElementVariableViewModel class.
        /// </summary>
        /// <param name="name">Name variable</param>
        /// <param name="type">Type variable</param>
        /// <param name="ownerFrameViewModel">Wizard configure element view model</param>
        /// <param name="parent">Parent view model</param>
        /// <param name="frame">View frame view model</param>
        /// <param name="originalName">Original Name</param>
        /// <param name="pinDirectionType">Pin direction type IN, Out or invalid. This is used to populate the options in the connection type cobo box.</param>
        public VjcDataWizardConfigureElementVariableViewModel(
            string name,
            string type,
            WizardConfigureElementViewModel ownerFrameViewModel,
            WizardItemViewModel parent,
            IViewFrame frame,
            string originalName = "",
            DirectionType pinDirectionType = DirectionType.None)
            : base(name, type, parent, frame, pinDirectionType)
        {
            this.frame = frame;
            this.ownerFrameViewModel = ownerFrameViewModel;
            this.supportedConnectionTypes = new SupportedConnectionTypes();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Returns at most one entry, mapping the control interface's Identifier attribute value to
        /// this variable's own. It is filled only when a partner is set, the connection type is
        /// Interface and both sides have an Identifier property; otherwise the dictionary is empty.
        /// </summary>
        public override Dictionary<string, string> SetHmiInterfaceConnections()
        {
            Dictionary<string, string> hmiInterfaceConnections = new Dictionary<string, string>();
            if (this.ControlInterfaceViewmodel != null)
            {
                if (this.SelectedConnectionType != null && this.SelectedConnectionType.Equals(Strings.ConnectionTypeInterface))
                {
                    var controlInterfaceIdentifierProperty =
                        this.ControlInterfaceViewmodel.VariableConnectionTypePropertyViewModels.FirstOrDefault(
                            x => x.AttributeName.Equals(Strings.Identifier));
                    if (controlInterfaceIdentifierProperty != null)
                    {
                        var hmiInterfaceIdentifierProperty =
                            this.VariableConnectionTypePropertyViewModels.FirstOrDefault(
                                x => x.AttributeName.Equals(Strings.Identifier));
                        if (hmiInterfaceIdentifierProperty != null)
                        {
                            hmiInterfaceConnections.Add(controlInterfaceIdentifierProperty.AttributeValue, hmiInterfaceIdentifierProperty.AttributeValue);
                        }
                    }
                }
            }

            return hmiInterfaceConnections;
        }
        public override void OnConnectionTypeChanged()
        {
            // Old properties are dropped first, so the list holds only those of the new connection
            // type.
            this.VariableConnectionTypePropertyViewModels.Clear();

            foreach (var attribute in this.supportedConnectionTypes.SupportedConnectionTypeAttributes[this.SelectedConnectionType])
            {
                ConnectionTypePropertyViewModel connectionTypeProperty;
                // Interface and Parameter properties are created with value validation turned on.
                // Binding uses the Vjc binding property model, and any other type gets the plain
                // property model. Each property carries this variable's Name as its parent
                // identifier.
                if (this.SelectedConnectionType.Equals(Strings.ConnectionTypeInterface))
                {
                    connectionTypeProperty = new InterfaceConnectionTypePropertyViewModel(this.frame) {AttributeName = attribute, ParentVariableIdentifier = this.Name, CanValidateAttributeValue = true };
                }
                else if (this.SelectedConnectionType.Equals(Strings.Parameter))
                {
                    connectionTypeProperty = new ParameterConnectionTypeViewModel(this.frame) { AttributeName = attribute, ParentVariableIdentifier = this.Name, CanValidateAttributeValue = true };
                }
                else if (this.SelectedConnectionType.Equals(Strings.ConnectionTypeBinding))
                {
                    connectionTypeProperty = new VjcDataBindingConnectionTypePropertyViewModel(this.frame) {AttributeName = attribute, ParentVariableIdentifier = this.Name};
                }
                else
                {
                    connectionTypeProperty = new ConnectionTypePropertyViewModel(this.frame) { AttributeName = attribute, ParentVariableIdentifier = this.Name };
                }

                // Values are filled in before the property is added to the collection.
                this.SetAttributeValues(connectionTypeProperty);
                this.VariableConnectionTypePropertyViewModels.Add(connectionTypeProperty);
            }

            // The owner is refreshed only after the new properties are in place, and Vjc
            // defaults are applied last so they are not overwritten by the rebuild.
            this.ownerFrameViewModel.UpdateConnectionTypes();

            // Defaults are applied only when the owner is the Vjc element view model. Parent is
            // passed as null when it is not a Vjc variable.
            VjcDataWizardConfigureElementViewModel callenixElementViewModel = this.ownerFrameViewModel as VjcDataWizardConfigureElementViewModel;
            if (callenixElementViewModel != null)
            {
                callenixElementViewModel.SetDefaultValueOnConnectionTypeChange(this.Parent as VjcDataWizardConfigureElementVariableViewModel, this, this.ControlInterfaceViewmodel);
            }
        }

        /// <summary>
        /// Walks up the parents, prefixing each parent's name with separator. It stops at the item
        /// whose parent has no parent, so the top item's name is never included. For C under B
        /// under A under a root, with ".", the calls build "C", "B.C", then "A.B.C". The starting
        /// item needs a non-null Parent, and a non-blank concatenatedString is used as given in
        /// place of that item's name.
        /// </summary>
        public override string GetCalculatedPinName(WizardItemViewModel wizardItemViewModel, string separator, string concatenatedString = "")
        {
            if (string.IsNullOrWhiteSpace(concatenatedString))
            {
                concatenatedString = wizardItemViewModel.Name;
            }

            if (wizardItemViewModel.Parent.Parent != null)
            {
                concatenatedString = wizardItemViewModel.Parent.Name + separator + concatenatedString;
                return this.GetCalculatedPinName(wizardItemViewModel.Parent, separator, concatenatedString);
            }
            else
            {
                return concatenatedString;
            }
        }
        #endregion Methods
    }
}
