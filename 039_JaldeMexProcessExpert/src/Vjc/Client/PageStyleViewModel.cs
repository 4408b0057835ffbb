using System;
using System.ComponentModel;
using System.Windows.Input;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Interfaces;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Vjc.Project;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class PageStyleViewModel : InteractiveViewModelBase
    {
        /// <summary>
        /// The two built-in styles are matched by name ignoring case, so a user style renamed to
        /// either name is treated as built-in too. Throws if Identifier is still null.
        /// </summary>
        private bool isDefaultStyle
        {
            get { return this.Identifier.Equals("Classic Template", StringComparison.OrdinalIgnoreCase) || this.Identifier.Equals("Situational Awareness", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Gets or sets parent view model
        /// </summary>
        public VjcPageStyleSettingsViewModel ParentViewModel { get; set; }

        public string FilePath { get; set; }

        public SettingState PageStyleState { get; set; }

        /// <summary>
        /// Gets or sets value determining whether Page style is selected or not
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.RaiseViewModelPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets PageStyle identifier.
        /// </summary>       
        public string Identifier
        {
            get
            {
                return this.identifier;
            }

            set
            {
                // Validation runs only when a parent exists, yet the new value is stored even when
                // it fails uniqueness or format checks; the failure is only recorded as a
                // validation error on Identifier.
                if (this.identifier != value)
                {
                    if (this.ParentViewModel != null)
                    {
                        // A non-blank result means the name clashes; its text is the message shown
                        // to the user.
                        var result = this.ParentViewModel.IsIdentifierUnique(value);

                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            this.ShowError(result);
                        }
                        else
                        {
                            string resultNameFormat;

                            if (!WizardHelper.ValidateIdentifierFormat(value, out resultNameFormat, false))
                            {
                                ShowError(resultNameFormat);
                            }
                            else
                            {
                                // Existing errors are cleared only after both checks pass, which
                                // also leaves edit mode.
                                if (this.HasErrors)
                                {
                                    this.RemoveValidationErrors("Identifier");
                                    this.IsEditing = false;
                                }
                            }
                        }

                        // A style that was never saved stays Created so it is inserted rather than
                        // updated; an existing one becomes Modified.
                        if (this.Model != null && this.PageStyleState != SettingState.Created)
                        {
                            this.PageStyleState = SettingState.Modified;
                        }
                    }

                    this.identifier = value;
                    this.RaiseViewModelPropertyChanged("Identifier");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default PageStyle
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return this.isDefault;
            }

            set
            {
                if (this.isDefault != value)
                {
                    this.isDefault = value;
                    
                    // Same rule as Identifier, except this applies even without a Model.
                    if (this.PageStyleState != SettingState.Created)
                    {
                        this.PageStyleState = SettingState.Modified;
                    }

                    this.RaiseViewModelPropertyChanged("IsDefault");
                    // CanDelete depends on IsDefault, so bindings to it must be told to re-read.
                    this.RaiseViewModelPropertyChanged("CanDelete");
                }
            }
        }

        /// <summary>
        /// Gets or sets PageStyle Description
        /// </summary>
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                if (this.description != value)
                {
                    this.description = value;

                    if (this.PageStyleState != SettingState.Created)
                    {
                        this.PageStyleState = SettingState.Modified;
                    }

                    this.RaiseViewModelPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disabled.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsDisabled
        {
            get
            {
                return this.isDisabled;
            }

            set
            {
                if (this.isDisabled != value)
                {
                    this.isDisabled = value;
                    this.RaiseViewModelPropertyChanged("IsDisabled");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the PageStyle can be deleted.
        /// </summary>
        public bool CanDelete
        {
            // The default style can never be deleted; a stored style must also allow deletion
            // itself. A new style with no stored entity can be deleted unless it is default.
            get
            {
                bool ret = true;
                var pagestyleEntity = this.Model as PageStyleSettingTransient;

                // If already existing PageStyle
                if (pagestyleEntity != null)
                {
                    ret = pagestyleEntity.CanDelete && !this.IsDefault;
                }
                else
                {
                    ret = !this.IsDefault;
                }

                return ret;
            }
        }

        /// <summary>
        /// Gets Delete PageStyle command
        /// </summary>
        public ICommand DeletePageStyleCommand
        {
            get
            {
                return this.deletePageStyleCommand ?? (this.deletePageStyleCommand = new RelayCommand(this.DeletePageStyle));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is in edit mode.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsEditing
        {
            get
            {
                return this.isEditing;
            }

            set
            {
                if (this.isEditing != value)
                {
                    this.isEditing = value;
                    this.RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        public bool IsReadOnly
        {
            get { return this.isDefaultStyle; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the changes in name of the PageStyle should be cancelled.
        /// </summary>
        [RaisePropertyChanged]
        public bool CancelEditing
        {
            get
            {
                return this.cancelEditing;
            }

            set
            {
                if (this.cancelEditing != value)
                {
                    this.cancelEditing = value;
                    this.RaiseViewModelPropertyChanged("CancelEditing");
                }
            }
        }


        /// <summary>
        /// Method to delete the PageStyle
        /// </summary>
        private void DeletePageStyle()
        {
            // Only stored styles are marked Deleted so the removal is persisted; unsaved ones are
            // just dropped by the parent. ParentViewModel must be set or this throws.
            if (this.Model != null)
            {
                this.PageStyleState = SettingState.Deleted;
            }

            this.ParentViewModel.DeletePageStyle(this);
        }

        /// <summary>
        /// Method to show error notification
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        private void ShowError(string errorMessage)
        {
            // Errors are fed through object validation as a failed Result so they show against the
            // Identifier field.
            var result = new Result { IsSuccess = false, ReasonForFailure = errorMessage };
            this.ValidateObject(result, "Identifier");
        }

        /// <summary>
        /// Renames this instance based on the identifier.
        /// </summary>
        public void Rename()
        {
            this.IsEditing = true;
        }

        /// <summary>
        /// Returns value by specifying if the model can be renamed.
        /// </summary>
        public Tuple<bool, bool> CanRename()
        {
            // Both flags are false for the two built-in styles and true for every other style.
            return new Tuple<bool, bool>(!isDefaultStyle, !isDefaultStyle);
        }

        /// <summary>
        /// Cancel renaming in case of name corelation failure.
        /// </summary>
        public void CancelRename(string propertyName)
        {
            this.IsEditing = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageStyleViewModel" /> class.
        /// </summary>
        public PageStyleViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        private JaldeMex.ProcessExpert.Utilities.MVVM.RelayCommand deletePageStyleCommand;
        private bool isDefault;
        private string identifier;
        private string description;
        private bool isSelected;
        private bool isDisabled;
        private bool isEditing;
        private bool cancelEditing;       
    }
}
