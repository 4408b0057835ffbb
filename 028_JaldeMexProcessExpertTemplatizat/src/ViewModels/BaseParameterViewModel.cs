/*
 * Wraps a BaseParameter model for editing in the templatization work area, sending property edits
 * to the context through UpdateElementProperty, SetProperty or Execute and reading values back
 * from the model. The constructor looks up the parameter's graph view model. If none exists yet,
 * it listens to the graph element collection until one for the same model is added. For List-typed
 * parameters it keeps a sorted copy of the enumerations and maps the stored default value text to
 * the matching Enumeration; for other types the default value is the stored string itself. A
 * failed rename or default-value update comes back through a result callback that records the
 * reason, shows a blocking message and, for the default value, reloads it from the model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.RepositoryWorkArea.View;
using JaldeMex.ProcessExpert.RepositoryWorkArea.Source;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Data;
using System.Globalization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class BaseParameterViewModel : ParameterItemViewModel, IDragSource, IDropTarget
    {
        private object defaultValueViewModel;
        private RelayCommand<object> addEnumerations;
        private ObservableCollection<Enumeration> enumerationsValues = new ObservableCollection<Enumeration>();

        /// <summary>
        /// Initializes a new instance of the BaseParameterViewModel class.
        /// </summary>
        public BaseParameterViewModel(BaseParameter model, IViewFrame view, ParametersViewModel parametersViewModel)
            : base(model, view, parametersViewModel)
        {
            // This is null when the graph has not yet created a view model for this parameter.
            GraphObject = Context.Graph.Factories.GetEntityViewModel(model);

            if (GraphObject == null)
            {
                // The handler removes itself once the matching graph object is added;
                // CleanUpmanagedResources removes it as well.
                Context.Graph.Elements.CollectionChanged += ElementsCollectionChanged;
            }

            // Parameter.Category is checked for null here, as the Category getter does.
            if (Parameter.Category != null && Parameter.Category.Identifier.Equals("$System"))
            {
                // The category identifier must equal "$System" exactly, compared case-sensitively.
                IsSystemParameter = true;
            }

            AddEnumerations = new RelayCommand<object>(ExecuteAddEnumerations);

            // UpdateEnumeration acts only for List parameters and then re-matches the default
            // itself. The next call covers every other type. Enumerations have to be loaded before
            // a List default can be matched against them.
            UpdateEnumeration();
            UpdateDefaultValue();
            BrowseGlobalContentClickCommand = new RelayCommand<RoutedEventArgs>(BrowseGlobalContentClickCommandHandler);
        }

        private void BrowseGlobalContentClickCommandHandler(RoutedEventArgs e)
        {
            var btme = this.Frame.Content as BaseTemplateEditorViewModel;
            // The version only appears in the dialog title and falls back to 0.0.0 when the frame
            // content is not a BaseTemplateEditorViewModel.
            var version = (btme != null) ? btme.Original.Version : new Version(0, 0, 0);
            // The title has the form "identifier  (version): prompt", with two spaces before the
            // parenthesis.
            UserContentView uco = new UserContentView() { Title = string.Format(CultureInfo.InvariantCulture, "{0}  ({1}): {2}", this.Context.BaseTemplate.Identifier, version, TextResources.SelectFileLocation) ,
                IconPath = this.Frame.GetNamedResource(this.Context.GetGraphicDesign(this.Context.BaseTemplate).GraphicResourceKey) as UIElement
                
            };
            // The current default value is passed as the starting text; DefaultValueViewModel
            // returns an empty string rather than null when nothing is set.
            string selectedPath = Helper.OpenBrowerContentDialog(this, uco, Scope.Global, DefaultValueViewModel.ToString(), null);
            // An empty result leaves the default unchanged. A non-empty path goes through the
            // DefaultValueViewModel setter, which pushes it to the model.
            if (selectedPath != string.Empty)
            {
                DefaultValueViewModel = selectedPath;
            }
        }

        public string NameChangeErrorIdentifier { get; set; }

        public RelayCommand<RoutedEventArgs> BrowseGlobalContentClickCommand { get; set; }
        public string DefaultValueChangeError { get; set; }

        /// <summary>
        /// Gets or sets the Category.
        /// </summary>
        public override string Category
        {
            get
            {
                if (Parameter.Category != null)
                {
                    return Parameter.Category.Identifier;
                }

                return string.Empty;
            }

            set
            {
                // Assigning the current category sends no command. Category reads as an empty
                // string when the model has none.
                if (Category.Equals(value))
                {
                    return;
                }

                // A category change runs as an UpdatePropertyCategory command against the
                // context's aggregate, cast to Entity.
                Context.Execute(new UpdatePropertyCategory() { Parameter = this.Parameter, Category = value, Aggregate = this.Context.Aggregate as Data.Entity });
            }
        }

        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return Parameter.Identifier;
            }

            set
            {
                // The result arrives in ProcessChangeNameResult. The getter always reads the
                // model, so a rejected name is never shown.
                Context.UpdateElementProperty(this.Parameter, "Identifier", value, ProcessChangeNameResult);
            }
        }

        /// <summary>
        /// Gets or sets the validation script of the parameter.
        /// </summary>
        public override string Validation
        {
            get
            {
                return Parameter.Validation;
            }

            set
            {
                // SetProperty has no result callback, unlike the Identifier and DefaultValue
                // updates.
                Context.SetProperty(this.Model, "Validation", value);
            }
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        public override string Description
        {
            get
            {
                return Parameter.Description;
            }

            set
            {
                Context.SetProperty(this.Model, "Description", value);
            }
        }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public override CanonicalType Type
        {
            get
            {
                return Parameter.Type;
            }

            set
            {
                // The model's Type change notification reaches OnModelPropertyChanged, which
                // re-derives the default value for the new type.
                Context.UpdateElementProperty(this.Parameter, "Type", value);
            }
        }

        /// <summary>
        /// Gets or sets the properties Enumerations.
        /// </summary>
        public override ObservableCollection<Enumeration> EnumerationsValues
        {
            get
            {
                return this.enumerationsValues;
            }

            set
            {
                enumerationsValues = value;
                // The whole collection is replaced rather than edited, so a change notification is
                // raised for the property itself.
                this.RaiseViewModelPropertyChanged("EnumerationsValues");
            }
        }

        /// <summary>
        /// Gets the DefaultValue.
        /// </summary>
        public override string DefaultValue
        {
            get
            {
                // For List parameters the field holds an Enumeration, so this returns that
                // object's ToString rather than the stored default text.
                return this.defaultValueViewModel == null ? string.Empty : this.defaultValueViewModel.ToString();
            }
        }

        public override object DefaultValueViewModel
        {
            get
            {
                // This never returns null, which lets callers call ToString on it directly.
                return defaultValueViewModel ?? string.Empty;
            }

            set
            {
                // A null value is ignored. Empty text is accepted only for String parameters; for
                // any other type, assigning "" leaves both the field and the model unchanged.
                if (value != null && (this.Type == CanonicalType.String || !string.IsNullOrEmpty(value.ToString())))
                {
                    // The field changes before the model accepts the value. On failure,
                    // ProcessChangeDefaultValueResult reloads it from the model.
                    defaultValueViewModel = value;

                    // A list choice is stored as its Value and not as the Enumeration object. The
                    // emptiness check and the stored text both use the invariant culture.
                    if (value is Enumeration && ((Enumeration)value).Value.ToString(CultureInfo.InvariantCulture).Length > 0)
                    {
                        // For a List choice with Value 5, the model receives the text "5",
                        // formatted with the invariant culture.
                        this.Context.UpdateElementProperty(this.Parameter, "DefaultValue", ((Enumeration)value).Value.ToString(CultureInfo.InvariantCulture), ProcessChangeDefaultValueResult);
                    }
                    else
                    {
                        this.Context.UpdateElementProperty(this.Parameter, "DefaultValue", value.ToString(), ProcessChangeDefaultValueResult);
                        this.RaiseViewModelPropertyChanged(() => DefaultValueViewModel);
                    }
                }
            }
        }

        public override string Format
        {
            get
            {
                return Parameter.Format;
            }

            set
            {
                Context.SetProperty(this.Model, "Format", value);
            }
        }

        public override bool IsLocked
        {
            get
            {
                return Parameter.IsLocked;
            }

            set
            {
                Context.SetProperty(this.Model, "IsLocked", value);
            }
        }

        public BaseParameter Parameter
        {
            get
            {
                // The base class keeps the model as object; this exposes it as a BaseParameter.
                return (BaseParameter)Model;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="RelayCommand<object>"/> that sets the instance of <see cref="BaseParameterViewModel"/> as the selected BaseParameter.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> AddEnumerations
        {
            get
            {
                return this.addEnumerations;
            }

            private set
            {
                if (this.addEnumerations != value)
                {
                    this.addEnumerations = value;
                    RaiseViewModelPropertyChanged("AddEnumerations");
                }
            }
        }

        private void ExecuteAddEnumerations(object sender)
        {
            var associatedTarget = new List<object>() { Parameter };
            // The dialog edits the live EnumerationsValues collection for this parameter.
            AddEnumerationsDialogViewModel vm = new AddEnumerationsDialogViewModel(Parameter, this.Frame, this.EnumerationsValues);

            UcAddEnumerationsDialog dialog = new UcAddEnumerationsDialog() { DataContext = vm, AssociatedTargets = associatedTarget };
            this.Context.ShowDialogBlockingAll(this, dialog);
            // The dialog view model is disposed as soon as ShowDialogBlockingAll returns.
            vm.Dispose();
            vm = null;
        }

        protected void ProcessChangeDefaultValueResult(ServiceInvocation invocation, params object[] parameters)
        {
            Result commandResult = invocation.Result;
            // A success clears the stored error; a failure keeps its reason, which may be empty.
            this.DefaultValueChangeError = commandResult.IsSuccess ? null : commandResult.ReasonForFailure;
            // The value is reloaded and a message shown only when the failure carries a reason; a
            // failure without one just updates the error property.
            if (!commandResult.IsSuccess && !string.IsNullOrEmpty(this.DefaultValueChangeError))
            {
                //Update DefaultValue
                this.UpdateDefaultValue();

                this.Context.ShowMessageBlockingAll(this.DefaultValueChangeError, new MessageDialog() { CommandHeader = TextResources.Errors, AssociatedTargets = new List<object>() { this.Model } });
            }

            // This is raised on success too, so a previously shown error is cleared.
            this.RaiseViewModelPropertyChanged(() => this.DefaultValueChangeError);
        }

        /// <summary>
        /// Processes the change name error
        /// </summary>
        protected void ProcessChangeNameResult(ServiceInvocation invocation, params object[] parameters)
        {
            Result commandResult = invocation.Result;
            // As with the default value, a success clears the error and a failure stores its
            // reason.
            this.NameChangeErrorIdentifier = commandResult.IsSuccess ? null : commandResult.ReasonForFailure;

            if (!commandResult.IsSuccess && !string.IsNullOrEmpty(this.NameChangeErrorIdentifier))
            {
                this.Context.ShowMessageBlockingAll(this.NameChangeErrorIdentifier, new MessageDialog() { CommandHeader = TextResources.ActionRename, AssociatedTargets = new List<object>() { this.Model } });
            }

            // This is raised on every result, so bindings drop an old rename error after a later
            // success.
            this.RaiseViewModelPropertyChanged(() => this.NameChangeErrorIdentifier);
        }

        private void ElementsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions are considered, and only the first new item is compared with this
            // model.
            if (e.Action == NotifyCollectionChangedAction.Add && Model.Equals(((IViewModel)e.NewItems[0]).Model))
            {
                GraphObject graphObject = (GraphObject)e.NewItems[0];
                if (graphObject.Model.Equals(Model))
                {
                    GraphObject = graphObject;
                    // The handler unsubscribes once the graph object is found, so later additions
                    // are ignored.
                    Context.Graph.Elements.CollectionChanged -= ElementsCollectionChanged;
                }
            }
        }

        private void UpdateEnumeration()
        {
            if (Type == CanonicalType.List)
            {
                var enumerations = new ObservableCollection<Enumeration>();
                if (this.Parameter.Enumerations != null)
                {
                    // The list is a copy sorted ascending by Value; the model's own Enumerations
                    // are not reordered.
                    foreach (var item in this.Parameter.Enumerations.OrderBy(e => e.Value))
                    {
                        enumerations.Add(item);
                    }
                }

                // The list is assigned through the setter so that EnumerationsValues change
                // notification is raised.
                EnumerationsValues = enumerations;
                UpdateDefaultValue();
            }
        }

        private void UpdateDefaultValue()
        {
            // For List parameters this finds the Enumeration whose invariant Value text equals the
            // stored DefaultValue: stored "3" matches the entry whose Value formats as "3", and no
            // match gives null. Other types use the stored string directly.
            this.defaultValueViewModel = Type == CanonicalType.List ? EnumerationsValues.FirstOrDefault(e => e.Value.ToString(CultureInfo.InvariantCulture) == this.Parameter.DefaultValue) : this.Parameter.DefaultValue;
            // Only the DefaultValue name is announced here; DefaultValueViewModel is not.
            this.RaiseViewModelPropertyChanged("DefaultValue");
        }

        #region IDragSource Members

        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        #endregion

        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A Type change re-derives the default because Type decides whether it is held as an
            // Enumeration or as a string.
            if (e.PropertyName.Equals("DefaultValue")
                || e.PropertyName.Equals("Type"))
            {
                UpdateDefaultValue();
            }

            if (e.PropertyName.Equals("Enumerations"))
            {
                UpdateEnumeration();
            }

            // The local values are refreshed before the base handler runs.
            base.OnModelPropertyChanged(sender, e);
        }

        protected override void CleanUpmanagedResources()
        {
            // Removing a handler that is not subscribed does nothing, so this works whether or not
            // the graph object was found.
            Context.Graph.Elements.CollectionChanged -= ElementsCollectionChanged;

            base.CleanUpmanagedResources();
        }
    }
}
