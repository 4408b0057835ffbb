/*
 * Holds the input state for creating a new entity in the template graph: the identifier, the
 * selected role, the error state and the owner object, which decides the label text and the
 * available roles. The constructor chooses one of two paths. An owner whose Name property equals
 * one of three equipment names has its entity created at once through Graph.CreateEntity and gets
 * no commands. Any other owner gets the create and cancel commands. The create command calls
 * CreateEntity with this object as its arguments unless in replace mode, where it only reports OK
 * to the dialog, and cancel reports Cancel.
 */
using System;
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Common.Extensions;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class NewEntityArguments : ObservableViewModelBase
    {
        #region Fields
        private RelayCommand<object> createNewEntityCommand;
        private RelayCommand<object> cancelNewEntityCommand;

        /// <summary>
        /// Passed unchanged to Graph.CreateEntity as the place for the new entity.
        /// </summary>
        private readonly Position position;
        /// <summary>
        /// May be null, since the first constructor passes null; confirming a replacement or
        /// closing then does nothing.
        /// </summary>
        private readonly IModalDialogFeedback dialog;
        private RoleType selectedRole;
        private string identifier;
        private bool hasErrorValue = false;
        private string errorMessageValue;
        #endregion

        #region Properties

        public bool IsReplace { get; private set; }

        public object Owner { get; private set; }

        public string IdentifierInformation
        {
            // Appends a colon to the label built by GetIdentifierInformation.
            get { return string.Format(CultureInfo.InvariantCulture, "{0}{1}", GetIdentifierInformation(), ":"); }
        }

        public Interface Interface
        {
            // Non-null only when the owner is an Interface; RoleA and RoleB return its port names
            // in that case and null otherwise.
            get { return Owner as Interface; }
        }

        public bool IsInterface
        {
            get { return Interface != null; }
        }

        public BaseTemplateEditorContext Context { get; private set; }

        [RaisePropertyChanged]
        public RoleType SelectedRole
        {
            get { return selectedRole; }
            set
            {
                if (selectedRole != value)
                {
                    selectedRole = value;
                    RaiseViewModelPropertyChanged("SelectedRole");
                }
            }
        }

        public string Identifier
        {
            get { return identifier; }
            set
            {
                if (identifier != value)
                {
                    identifier = value;
                    // Editing the identifier clears any shown error, so an error from an earlier
                    // attempt disappears as soon as the value changes.
                    HasError = false;
                    ErrorMessage = string.Empty;
                    RaiseViewModelPropertyChanged("Identifier");
                }
            }
        }

        [RaisePropertyChanged]
        public bool HasError
        {
            get { return hasErrorValue; }
            set { if (hasErrorValue != value) { hasErrorValue = value; RaiseViewModelPropertyChanged("HasError"); } }
        }

        [RaisePropertyChanged]
        public string ErrorMessage
        {
            get { return errorMessageValue; }
            set { if (errorMessageValue != value) { errorMessageValue = value; RaiseViewModelPropertyChanged("ErrorMessage"); } }
        }

        public RelayCommand<object> CreateNewEntityCommand
        {
            get { return createNewEntityCommand; }
            private set
            {
                if (ReferenceEquals(createNewEntityCommand, value)) return;
                createNewEntityCommand = value;
                RaiseViewModelPropertyChanged("CreateNewEntityCommand");
            }
        }

        public RelayCommand<object> CancelNewEntityCommand
        {
            get { return cancelNewEntityCommand; }
            private set
            {
                if (ReferenceEquals(cancelNewEntityCommand, value)) return;
                cancelNewEntityCommand = value;
                RaiseViewModelPropertyChanged("CancelNewEntityCommand");
            }
        }

        public string RoleA
        {
            get
            {
                if (Interface == null) return null;
                return Interface.PortA;
            }
        }

        public string RoleB
        {
            get
            {
                if (Interface == null) return null;
                return Interface.PortB;
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Convenience overloads: the first passes no dialog, and the second passes isReplace as
        /// false.
        /// </summary>
        public NewEntityArguments(BaseTemplateEditorContext context, Position position, object sender, bool isReplace) : this(context, position, null, sender, isReplace)
        {
        }

        public NewEntityArguments(BaseTemplateEditorContext context, Position position, IModalDialogFeedback dialogOwner, object sender) : this(context, position, dialogOwner, sender, false)
        {
        }

        public NewEntityArguments(BaseTemplateEditorContext context, Position position, IModalDialogFeedback dialogOwner, object sender, bool isReplace)
        {
            dialog = dialogOwner;
            this.position = position;            
            Context = context;
            Owner = sender;
            // The role starts as Undefined until the user picks one.
            SelectedRole = RoleType.Undefined;
            IsReplace = isReplace;

            // The owner must be non-null because GetType is called on it; only owners that have a
            // public property named Name are checked against the equipment names.
            if (Owner.GetType().GetProperty("Name")!=null)
            {
                string OwnerName = Owner.GetValue("Name").ToString();

                // The comparison is exact and case-sensitive. On a match, the entity is created
                // during construction, before a caller can set Identifier or SelectedRole, and the
                // constructor returns without calling InitializeCommands, so both command
                // properties stay null.
                if (OwnerName.Equals("Equipment") || OwnerName.Equals("Equipment Parameter")
                    || OwnerName.Equals("Equipment Group of Messages"))
                {
                    CreateNewEquipmentEntity(this);
                    return;
                }
                else
                    InitializeCommands();
            }
            else
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            CreateNewEntityCommand = new RelayCommand<object>(CreateNewEntity);
            CancelNewEntityCommand = new RelayCommand<object>(CancelNewEntity);

        }
        #endregion

        #region Commands

        private void CreateNewEntity(object obj)
        {
            // In replace mode no entity is created here; the dialog is closed with OK instead, and
            // without a dialog nothing happens.
            if (!IsReplace)
                Context.Editor.Graph.CreateEntity(Owner, this, position);

            if (IsReplace && dialog!=null)
                dialog.Invoked(MessageBoxResult.OK);
        }

        private void CreateNewEquipmentEntity(object obj)
        {           
            // Uses this object's state as it stands during construction, which holds only the
            // values assigned before the equipment check.
            Context.Editor.Graph.CreateEntity(Owner, this, position);          
        }

        private void CancelNewEntity(object obj)
        {
            this.CloseDialog();
        }

        #endregion

        #region Methods

        private string GetIdentifierInformation()
        {
            string result = string.Empty;
            // The label depends on the owner: Interface gives the interface text, Template the
            // element text, and a GraphicDesign gives the parameter or element text depending on
            // its Type; any other owner gets an empty label part.
            if (Owner is Interface)
            {
                result = Strings.Interface;
            }
            else if (Owner is Template)
            {
                result = Strings.Element;
            }
            else
            {
                var graphicDesign = Owner as GraphicDesign;
                if (graphicDesign != null)
                {
                    GraphicDesign design = graphicDesign;
                    // The parameter test needs exact type equality, so a subclass of Parameter
                    // gets an empty label, while the element test uses IsSubclassOf, which
                    // excludes Constituent itself.
                    if (design.Type == typeof (Parameter))
                    {
                        result = Strings.Parameter;
                    }
                    else if (design.Type.IsSubclassOf(typeof (Constituent)))
                    {
                        result = Strings.Element;
                    }
                }
            }
            return string.Format(CultureInfo.CurrentCulture, Strings.SpacedInformation, result, Strings.IdentifierLower);
        }

        public void CloseDialog()
        {
            // Without a dialog this is a no-op; otherwise the dialog is told the user cancelled.
            if(dialog != null)
                dialog.Invoked(MessageBoxResult.Cancel);
        }
        #endregion
    }
}
