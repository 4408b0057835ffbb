using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Application.Queries;
using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.Directory;
using JaldeMex.ProcessExpert.RepositoryWorkArea.Source;
using JaldeMex.ProcessExpert.RepositoryWorkArea.View;
using CommonHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.CommonHelper;
using UiDataConverter = JaldeMex.ProcessExpert.DataTypeUtils.UiDataConverter;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    /// <summary>
    /// ViewModel class for Parameter.
    /// </summary>
    public class ParameterViewModel : BaseItemViewModel, IDataErrorInfo, IContextualHelpProvider, IDropTarget, IDropHandler, IFeedbackProvider
    {
        #region Private Fields

        /// <summary>
        /// Instance parameter object.
        /// </summary>
        private readonly InstanceParameter parameter;

        /// <summary>
        ///  value is true if default value is modified manually.
        /// </summary>
        private bool isdefaultValueModified;

        /// <summary>
        /// Boolean to set the  parameter in edit mode.
        /// </summary>
        private bool isparameterInEditMode;

        /// <summary>
        /// Error occured during the property value validation.
        /// </summary>
        private string error;

        /// <summary>
        /// Flag that is true if a validation error has occured.
        /// </summary>
        private bool hasValidationError;

        /// <summary>
        /// Boolean is true if any of the parameter is value modified.
        /// </summary>
        private bool isparameterValueModified;

        /// <summary>
        /// Path of the parent entity.
        /// </summary>
        private string parentPath;

        /// <summary>
        /// Ui value of parameter
        /// </summary>
        private object enumValue;
        
        /// <summary>
        /// Platform value of parameter
        /// </summary>
        private string expression;

        /// <summary>
        /// Initial value of parameter.
        /// </summary>
        private string initialParameterValue;
        
        /// <summary>
        /// Ui Value of parameter
        /// </summary>
        private string expressionDisplayValue;

        #endregion

        /// <summary>
        /// Gets or sets BrowseContentClickCommand.
        /// </summary>
        public RelayCommand<RoutedEventArgs> BrowseContentClickCommand { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterViewModel" /> class.
        /// </summary>
        /// <param name="model">Model object.</param>
        /// <param name="parentViewModel">ViewModel object which owns this parameter.</param>
        /// <param name="view">Reference to the <see cref="IViewFrame"/> object instance.</param>
        public ParameterViewModel(BaseEntity model, BaseItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            parameter = (InstanceParameter)Model;
            this.initialParameterValue = parameter.Expression;

            this.expression = parameter.Expression;
            this.parentPath = PathHelper.GetParameterFullPath(parameter);
            EnumValues = new List<Enumeration>(parameter.Enumerations);
            IList<Enumeration> enums = new List<Enumeration>();
            foreach (var entry in EnumValues)
            {
                Enumeration enumeration = entry;
             // Each entry's Name gets its value appended, so "Low" with value 2 becomes "Low (2)".
             // Later lookups by Name, such as the match on display text below and GetName, compare
             // against this decorated form.
             enumeration.Name += " (" + enumeration.Value.ToString() + ")";
             enums.Add(enumeration);   
            }
            // The list is replaced only when every entry was carried over. An empty enumeration
            // list stays as it is.
            if (enums.Count > 0 && EnumValues.Count == enums.Count)
            {
                EnumValues.Clear();
                EnumValues = enums;
            }
            // $Name and $Area are shown verbatim. All other parameters go through the
            // platform-to-UI conversion.
            if (this.parameter.Identifier != "$Name" && this.parameter.Identifier != "$Area")
            {
                UiDataConverter.ConvertFromPlatformToUiFormat(this.expression, this.ParameterType, this.EnumValues, out this.expressionDisplayValue);
            }
            else
            {
                this.expressionDisplayValue = expression;
            }

            if (this.ParameterType == CanonicalType.Enumeration)
            {
                // This picks the entry whose decorated name equals the converted display text. It
                // stays null when nothing matches.
                this.enumValue = this.EnumValues.FirstOrDefault(enumVal => enumVal.Name == expressionDisplayValue);
            }

            // This is true whenever the default and the expression differ. The third clause
            // already covers the first two. For example, default "5" and expression "7" give true,
            // and default null with expression "" also gives true, because null != "".
            this.IsDefaultValueModified = (string.IsNullOrWhiteSpace(this.parameter.DefaultValue) && !string.IsNullOrWhiteSpace(this.expression))
               || (!string.IsNullOrWhiteSpace(this.parameter.DefaultValue) && string.IsNullOrWhiteSpace(this.expression))
               || (this.parameter.DefaultValue != this.expression);

            // $Name is never flagged as value-modified, even when it differs from its default.
            this.IsParameterValueModified = (this.IsDefaultValueModified) && (parameter.Identifier != "$Name");
            this.BrowseContentClickCommand = new RelayCommand<RoutedEventArgs>(this.BrowseContentClickCommandHandler);
        }

        /// <summary>
        /// Browse for Content/Url and set path to parameter
        /// </summary>
        /// <param name="obj">event args</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Gerenric catch is required here")]
        private void BrowseContentClickCommandHandler(RoutedEventArgs obj)
        {
            // Format is compared against literal strings. Any format other than these two makes
            // the command do nothing.
            if (this.Format.Equals("Content Repository"))
            {
                var dialog = new UserContentView { Title = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", this.parameter.Instance.Identifier, TextResources.SelectFileLocation), IconPath = this.Frame.GetNamedResource(((IDesignedObject)this.ParentItemViewModel).GraphicDesign.GraphicResourceKey) as UIElement };

                var parentFrameViewModel = this.Frame.Content as FrameViewModel;

                // The dialog opens at the current Expression. A null or empty result means the
                // user cancelled, so the value is kept.
                var path = Helper.OpenBrowerContentDialog(this, dialog, Scope.Current, this.Expression, parentFrameViewModel?.ParentFrame);

                if (!string.IsNullOrEmpty(path))
                {
                    this.Expression = path;
                }
            }
            else if (this.Format.Equals("Url"))
            {
                try
                {
                    var desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    // The browse dialog starts in the directory of the current value if that
                    // directory exists, and on the desktop otherwise. A malformed current value
                    // can make Path.GetDirectoryName throw, which lands in the catch below.
                    if (!string.IsNullOrEmpty(this.Expression) && Directory.Exists(Path.GetDirectoryName(this.Expression)))
                    {
                        desktop = Path.GetDirectoryName(this.Expression);
                    }

                    // A non-empty selection is assigned through the Expression setter, so it is
                    // validated and sent like typed input.
                    var value = DirectoryHelper.ShowSingleSelectBrowseDialog(TextResources.SelectFileLocation, desktop);

                    if (!string.IsNullOrEmpty(value))
                    {
                        this.Expression = value;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while browsing is shown to the user as an invalid path and
                    // logged. It is not rethrown.
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, ApplicationTextResources.InvalidPath, this.ParentPath + ": " + this.Identifier, new GraphicDesignConverter().Convert(this.ParentItemViewModel, null, null, null) as ImageSource, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                    ClientContext.Instance.Logger.ErrorException(ApplicationTextResources.InvalidPath, ex);
                }
            }
        }

        #region Properties

        /// <summary>
        /// Gets the identifier of the model.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return this.parameter.Identifier;
            }
        }

        /// <summary>
        /// Gets the description of the model.
        /// </summary>
        public override string Description
        {
            get
            {
                return this.parameter.Description;
            }
        }

        /// <summary>
        /// Gets a value indicating whether parameter is writable or not.
        /// </summary>
        public bool IsParentEnabled
        {
            get
            {
                // Editing is allowed only when the model permits it and the owning frame is not
                // locked for view.
                return this.parameter.IsParentEnabled && !((FrameViewModel)this.Frame.Content).LockedForView;
            }
        }

        /// <summary>
        /// Gets a value indicating whether parameter is readonly or not.
        /// </summary>
        public bool IsParameterReadOnly
        {
            get
            {
                return !this.parameter.IsParentEnabled;
            }
        }

        /// <summary>
        /// Gets the category of the parameter.
        /// </summary>
        public string Category
        {
            get
            {
                // A null category is shown under "$System".
                return this.parameter.Category ?? "$System";
            }
        }

        /// <summary>
        /// Gets the default value of the parameter.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return this.parameter.DefaultValue;
            }
        }

        /// <summary>
        /// Gets the format of the parameter.
        /// </summary>
        public string Format
        {
            get
            {
                return this.parameter.Format;
            }
        }

        /// <summary>
        /// Gets the list of enumerations for a parameter which is of enumeration type
        /// </summary>
        public IList<Enumeration> EnumValues { get; private set; }

        /// <summary>
        /// Gets or sets the value of enumeration for a parameter which is of enumeration type
        /// </summary>
        public object EnumValue
        {
            get
            {
                return this.enumValue;
            }

            set
            {
                Enumeration? enumchanged = value as Enumeration?;
                // Names are compared case-insensitively. Picking the same entry again changes
                // nothing and sends nothing.
                if (!string.Equals((this.enumValue as Enumeration?)?.Name, enumchanged?.Name, StringComparison.OrdinalIgnoreCase))
                {
                    this.enumValue = value;

                    // The numeric value, in invariant culture, is pushed through the Expression
                    // setter, which converts, validates and sends it to the server.
                    if (enumchanged != null)
                    {
                        this.Expression = enumchanged.Value.Value.ToString(CultureInfo.InvariantCulture);
                    }

                    this.RaiseViewModelPropertyChanged(() => this.EnumValue);
                }
            }
        }
        public bool IsParameterModified
        {
            get
            {
                
                    // This compares the snapshot taken at construction, or at the last
                    // ResetInitialValue, with the model's current expression.
                    if (this.initialParameterValue != this.parameter.Expression)
                    {
                        return true;
                    }

                return false;
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:Do not raise reserved exception types", Justification = "OK, throwing exception when parameter value is incorrect canonical type")]
        public string Expression
        {
            get
            {
                return this.expressionDisplayValue;
            }

            set
            {
                // Order matters in this setter: trim, validate, convert UI to platform, store,
                // convert back for display, notify, send to the server, then set flags.
                if (this.expressionDisplayValue != value)
                {
                    string platformAgnosticValue = value.Trim();

                    // If the input differs only by surrounding whitespace, only a formatting
                    // refresh is raised. This lets the bound control show the trimmed text without
                    // a server round trip.
                    if (this.expressionDisplayValue != null && this.expressionDisplayValue.Equals(platformAgnosticValue))
                    {
                        this.AsyncRaiseViewModelPropertyChanged(ViewModelUpdateEventSeverity.Formatting, "Expression");
                        return;
                    }

                    string resultValue = platformAgnosticValue;

                    // While the frame is locked for view, validation, conversion and the server
                    // update are skipped. The value is still stored and the flags are still set.
                    if (!((FrameViewModel)this.Frame.Content).LockedForView)
                    {
                        // Validate parameter value
                        this.ValidateParameterValue(value);

                        // Converting from Ui To Platform format
                        resultValue = this.ConvertFromUiToPlatformFormat(platformAgnosticValue, resultValue);
                    }

                    // A server fault reloads the session and records the message for
                    // IDataErrorInfo. The exception is then rethrown so the binding sees the
                    // failure.
                    try
                    {
                        // Assigning value in platform format to parameter value
                        this.expression = resultValue;

                        // Converting from Platform To Ui format and to Ui value
                        this.ConvertFromPlatformToUiFormat();

                        this.RaiseViewModelPropertyChanged(() => this.Expression);

                        if (!((FrameViewModel)this.Frame.Content).LockedForView)
                        {
                            // Update command being passing platform value
                            this.UpdateParameterValue(resultValue);
                        }

                        // Set parameter modified flag
                        this.SetParameterModifiedFlags(resultValue);
                    }
                    catch (ServerInternalFaultException ex)
                    {
                        ((FrameViewModel)this.Frame.Content).ReloadSession();
                        this.hasValidationError = true;
                        this.error = ex.Message;
                        throw new Exception(this.error);
                    }
                }
            }
        }

        /// <summary>
        /// Reset initial parameter value with new one - once parameter value is saved into repository
        /// </summary>
        internal void ResetInitialValue()
        {
            // Call this after saving so that IsParameterModified compares against the saved value.
            this.initialParameterValue = parameter.Expression;
        }

        /// <summary>
        /// Function is used update 'IS Modified' flags after the save action has been performed
        /// </summary>
        public void SetParameterModifiedFlagsAfterSave()
        {
            // Check for $Name parameter
            // Check for default value of parameter
            if ((parameter.Identifier != "$Name") && parameter.DefaultValue != parameter.Expression)
            {
                this.IsParameterInEditMode = false;
                this.IsParameterValueModified = true;
                this.IsDefaultValueModified = false;
            }
            else
            {
                this.IsParameterInEditMode = false;
                this.IsParameterValueModified = false;
                this.IsDefaultValueModified = false;
            }
        }

        /// <summary>
        /// Function is used update 'IS Modified' flags on base of resultValue
        /// </summary>
        /// <param name="resultValue">parameter value in platform agnostic format</param>
        private void SetParameterModifiedFlags(string resultValue)
        {
            // The flags are set synchronously on the UI dispatcher because they raise property
            // change notifications for bound controls.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Check for $Name parameter
                // Check for default value of parameter
                if ((parameter.Identifier != "$Name") && parameter.DefaultValue != resultValue)
                {
                    this.IsParameterInEditMode = true;
                    this.IsParameterValueModified = true;
                    this.IsDefaultValueModified = true;
                }
                else
                {
                    this.IsParameterInEditMode = true;
                    this.IsParameterValueModified = false;
                    this.IsDefaultValueModified = false;
                }
            });
        }

        /// <summary>
        /// Convert From Platform To Ui Format
        /// </summary>
        private void ConvertFromPlatformToUiFormat()
        {
            // This keeps the same $Name/$Area exception as the constructor, so the display text
            // matches what was stored.
            if (this.parameter.Identifier != "$Name" && this.parameter.Identifier != "$Area")
            {
                UiDataConverter.ConvertFromPlatformToUiFormat(this.expression, this.ParameterType, this.EnumValues, out this.expressionDisplayValue);
            }
            else
            {
                this.expressionDisplayValue = this.expression;
            }
        }

        /// <summary>
        /// Update Parameter Value using value in platform format
        /// </summary>
        /// <param name="resultValue"> parameter value in platform agnostic format</param>
        private void UpdateParameterValue(string resultValue)
        {
            // The member name "Expression" becomes the Expression field of the update arguments
            // sent to the server.
            var action = this.UpdateProperty(() => this.Expression, CommandInvokingEnvironments.ClientFacade, resultValue);

            if (action.Result.IsSuccess)
            {
                var parentViewModel = this.ParentItemViewModel as InstanceViewModel;
                // Renaming a top-level instance ($Name with an empty ParentPath) changes the path
                // shown for every sibling parameter that also has an empty ParentPath. The new
                // name is read back from the server.
                if ((parentViewModel != null) && (this.parameter != null) && this.Identifier == "$Name" && string.IsNullOrEmpty(this.parameter.ParentPath))
                {
                    string newParentPath = ((ResultObject<string>)this.Frame.DomainObjectService.ExecuteQuery(new GetInstanceName { Target = this.parameter.Instance }).Result).Result;

                    // update parentpath of all parameters on name change
                    var parameterViewModels = parentViewModel.InnerParameters.Where(x => string.IsNullOrEmpty(x.parameter.ParentPath));
                    foreach (var item in parameterViewModels)
                    {
                        item.ParentPath = newParentPath;
                    }
                }

                // A successful update clears any earlier validation error, so the binding stops
                // showing it.
                this.error = string.Empty;
                this.hasValidationError = false;
                ((FrameViewModel)this.Frame.Content).InstanceModified = true;
            }
        }

        /// <summary>
        /// Convert From Ui To Platform format.
        /// </summary>
        /// <param name="value">parameter value in platform specific format</param>
        /// <param name="resultValue">parameter value in platform agnostic format</param>
        /// <returns>parameter value in platform agnostic format</returns>
        private string ConvertFromUiToPlatformFormat(string value, string resultValue)
        {
            // For enumerations, the input is the numeric value as text. GetName finds the
            // decorated name with that value, and the converter maps the name back to platform
            // form.
            if (this.ParameterType == CanonicalType.Enumeration)
            {
                UiDataConverter.ConvertFromUiToPlatformFormat(this.GetName(resultValue).ToString(), this.ParameterType, this.EnumValues, ref resultValue);
            }

            // Non-enumeration parameters other than $Name and $Area convert the trimmed text
            // directly. For $Name and $Area, resultValue stays the trimmed input.
            if (this.parameter.Identifier != "$Name" &&
                this.parameter.Identifier != "$Area" && this.ParameterType != CanonicalType.Enumeration)
            {
                UiDataConverter.ConvertFromUiToPlatformFormat(value, this.ParameterType, this.EnumValues, ref resultValue);
            }

            return resultValue;
        }

        /// <summary>
        /// Validates the parameter value.
        /// </summary>
        /// <param name="value">parameter value</param> 
        [SuppressMessage("Microsoft.Usage", "CA2201:Do not raise reserved exception types", Justification = "OK, throwing exception when parameter value is incorrect canonical type")]
        private void ValidateParameterValue(string value)
        {
            // The name must not be blank. The message is stored in error before throwing.
            if (this.parameter.Identifier == "$Name" && string.IsNullOrWhiteSpace(value))
            {
                this.error =  TextResources.NameValidationError;
                throw new Exception(error);
            }

            // Check for DataTypes
            if (this.ParameterType != CanonicalType.String && this.ParameterType != CanonicalType.Enumeration && this.parameter.Identifier != "$Area" && !CommonHelper.ValidateParameterValue(value, this.ParameterType, ref this.error) && this.parameter.Identifier != "$Name")
            {
                throw new Exception(this.error);
            }
        }

        /// <summary>
        /// To get enum name corresponds to value
        /// </summary>
        /// <param name="resultValue">enum value as string</param>
        /// <returns>enum name</returns>
        private object GetName(string resultValue)
        {
            // This returns null when no entry's invariant-culture value text equals resultValue.
            return EnumValues.Where(enumVal => { Enumeration enumV = enumVal; return (enumV.Value).ToString(CultureInfo.InvariantCulture) == resultValue; }).Select(enumVal => { Enumeration enumV = enumVal; return enumV.Name; }).FirstOrDefault();
        }

        /// <summary>
        /// Gets the string value indicating whether default value of the parameter is modified.
        /// </summary>
        public string DefaultValueModifiedString
        {
            get
            {
                // $Name always reports "True", whatever the flag holds.
                if (this.Identifier == "$Name")
                {
                    return true.ToString(CultureInfo.InvariantCulture);
                }

                return this.IsDefaultValueModified.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets or Sets a value indicating whether default value of the parameter is modified.
        /// </summary>
        public bool IsDefaultValueModified
        {
            get
            {
                return this.isdefaultValueModified;
            }

            set
            {
                // Both this property and its string form are notified, because bindings may use
                // either one.
                if (this.isdefaultValueModified != value)
                {
                    this.isdefaultValueModified = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsDefaultValueModified);
                    this.RaiseViewModelPropertyChanged(() => this.DefaultValueModifiedString);
                }
            }
        }

        /// <summary>
        /// Gets or Sets a value indicating whether parameter is in edit mode.
        /// </summary>
        public bool IsParameterInEditMode
        {
            get
            {
                return this.isparameterInEditMode;
            }

            set
            {
                if (this.isparameterInEditMode != value)
                {
                    this.isparameterInEditMode = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsParameterInEditMode);
                }
            }
        }

        /// <summary>
        /// Gets or Sets a value indicating whether parameter in model is modified.
        /// </summary>
        public bool IsParameterValueModified
        {
            get
            {
                return this.isparameterValueModified;
            }

            set
            {
                if (this.isparameterValueModified != value)
                {
                    this.isparameterValueModified = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsParameterValueModified);
                }
            }
        }

        /// <summary>
        /// Property which holds the value of parameter. It doesnt get modified when expression is modified
        /// </summary>
        public string Value
        {
            get
            {
                // A parameter whose type is the default CanonicalType shows its raw value without
                // conversion.
                if (this.ParameterType != default(CanonicalType))
                {
                    string valueDisplayValue;
                    UiDataConverter.ConvertFromPlatformToUiFormat(this.parameter.Value, this.ParameterType, this.EnumValues, out valueDisplayValue);
                    return valueDisplayValue;
                }

                return this.parameter.Value;
            }
        }

        /// <summary>
        /// Gets the parameter type.
        /// </summary>
        public CanonicalType ParameterType
        {
            get
            {
                return this.parameter.Type;
            }
        }

        /// <summary>
        /// Gets or Sets the path of the parent object.
        /// </summary>
        public string ParentPath
        {
            get
            {
                return this.parentPath;
            }

            internal set
            {
                // Notification is raised only on an actual change, because the rename handling
                // above sets this on many siblings at once.
                if (this.parentPath != value)
                {
                    this.parentPath = value;
                    this.RaiseViewModelPropertyChanged(() => this.ParentPath);
                }
            }
        }

        #endregion

        /// <summary>
        /// Updates the property of the model.
        /// </summary>
        /// <typeparam name="T">Data type of the property.</typeparam>
        /// <param name="propertyExpression">Linq expression indicating the property.</param>
        /// <param name="commandInvokingEnvironment">Environment enum describing service execution environment.</param>
        /// <param name="newPropertyValue">New property value.</param>
        /// <param name="oldPropertyValue">Old property value.</param>
        /// <returns>CommandInvocation object.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Suppression is OK here.")]
        protected override CommandInvocation UpdateProperty<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression, CommandInvokingEnvironments commandInvokingEnvironment, object newPropertyValue, object oldPropertyValue = null)
        {
            // Only a member-access lambda such as () => this.Expression is accepted.
            var memberExpression = propertyExpression.Body as System.Linq.Expressions.MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException(ApplicationTextResources.PropertyNotFoundException);
            }

            // InstanceRenameOnF2 is always set to true for parameter updates.
            var updateParameterArgs = new UpdateParameterArgs
            {
                Expression = memberExpression.Member.Name,
                Path = this.parameter.ParentPath,
                ParameterName = Identifier,
                OldValue = oldPropertyValue,
                NewValue = newPropertyValue,
                InstanceRenameOnF2 = true
            };
            ((FrameViewModel)this.Frame.Content).UpdateArguments.Add(updateParameterArgs);
            return this.Frame.DomainObjectService.TryExecuteCommandUsingTrigger(this.parameter.Instance, CommandTriggers.PropertyChanged, updateParameterArgs, commandInvokingEnvironment);
        }

        /// <summary>
        /// Executed when a property is changed on the instance.
        /// </summary>
        /// <param name="sender">Object defining the event.</param>
        /// <param name="e">Property event changed arguements.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Process base class property change
            base.OnModelPropertyChanged(sender, e);

            // Process property values
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.Expression))
            {
                // While locked for view, the display is resynchronized from the model instead of
                // being pushed to the server.
                if (((FrameViewModel)this.Frame.Content).LockedForView && this.Expression != this.parameter.Expression)
                {
                    this.Expression = this.parameter.Expression;
                }

                if (((FrameViewModel)this.Frame.Content).LockedForView && this.ParameterType == CanonicalType.Enumeration)
                {
                    // The enumeration selection follows the model's numeric expression while
                    // locked.
                    this.EnumValue = this.EnumValues.FirstOrDefault(enumVal => enumVal.Value.ToString(CultureInfo.InvariantCulture) == this.parameter.Expression);
                }
                
                // The field is written directly, so no change notification is raised here, unlike
                // in the IsDefaultValueModified setter.
                if (this.Expression != this.parameter.DefaultValue)
                {
                    if (!this.isdefaultValueModified)
                    {
                        this.isdefaultValueModified = true;
                    }
                }
                else if (this.isdefaultValueModified)
                {
                    this.isdefaultValueModified = false;
                }
            }
        }
        #region Error Validation

        /// <summary>
        /// Gets the error of the object, which is always empty.
        /// </summary>
        public string Error
        {
            get
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <param name="columnName">Name of the property for which error is to be shown.</param>
        /// <returns>Error message for Expression change.</returns>
        public string this[string columnName]
        {
            get
            {
                // Only the Expression column reports errors, and only after a failed validation or
                // server update.
                if (columnName == "Expression" && this.hasValidationError)
                {
                    return this.error;
                }

                return String.Empty;
            }
        }
        #endregion

        #region Help
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Every parameter uses the same help context.
            return new HelpContext("AE.IntanceEditor", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
        #endregion
        #region IDropTarget members
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            DragStatus status = new DragStatus();
            // Drags from sources that open frames show an explanatory message. The returned status
            // still marks other drags as not refused here.
            if (dragDropInformation.DragSource is IDragDropToOpenFrame)
            {
                status.Information = ApplicationTextResources.DropError;
                status.ShowInformation = true;
                status.DragDropValid = false;
            }
            return status;
        }
        public void OnDrop(DragDropInformation dragDropInformation)
        {
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus status = new DragStatus();
            // Every drop is refused, which is why OnDrop has nothing to do.
            status.DragDropValid = false;
            return status;
        }
        #endregion
    }
}
