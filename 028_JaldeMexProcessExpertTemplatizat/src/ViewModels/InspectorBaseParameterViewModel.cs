/*
 * An abstract inspector view model for a parameter element. It shows the element's type, format,
 * default value, validation and lock flag in a property pane and writes every edit back through
 * the editor context. The constructor sets onInitialize, builds the format and enumeration lists
 * from the model and loads the default value; while that flag is set, default-value and format
 * writes go through the context's dedicated initialization calls instead of the general property
 * update calls. Model change notifications refresh the default value and the enumeration list. A
 * browse command lets the user pick a content repository item or a file path as the default,
 * offered only when the selected type is "Content Repository" or "Url".
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.BaseLib.Contract;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.BaseLib.Contract.BusinessRepository;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using Utilities.Directory;
    using Utilities.MVVM;
    using Utilities.WPF;
    using ProcessExpert.RepositoryWorkArea.Source;
    using Context;
    using UI;
    using ProcessExpert.RepositoryWorkArea.View;
    using Templatization;
    using Telerik.Windows.Controls;

    /// <summary>
    /// Defines the <see cref="InspectorBaseParameterViewModel" />
    /// </summary>
    public abstract class InspectorBaseParameterViewModel : InspectorElementViewModel
    {
        /// <summary>
        /// Defines the updateFormatValues
        /// </summary>
        private bool updateFormatValues = true;

        /// <summary>
        /// Defines the browseGlobalContentVisibility
        /// </summary>
        private bool browseGlobalContentVisibility;

        /// <summary>
        /// Defines the formatValues
        /// </summary>
        private ObservableCollection<string> formatValues;

        /// <summary>
        /// Defines the enumerationsValues.
        /// </summary>
        private ObservableCollection<Enumeration> enumerationsValues = new JaldeMex.ProcessExpert.Collections.ObservableCollection<Enumeration>();

        /// <summary>
        /// Defines the browserButtonEnabled.
        /// </summary>
        private bool browserButtonEnabled;

        /// <summary>
        /// Defines the defaultValueViewModel.
        /// </summary>
        private object defaultValueViewModel;

        /// <summary>
        /// Defines the selectedType.
        /// </summary>
        private string selectedType;

        /// <summary>
        /// Defines the addEnumerations.
        /// </summary>
        private RelayCommand<object> addEnumerations;

        /// <summary>
        /// Defines the addPath.
        /// </summary>
        private RelayCommand<object> addPath;

        /// <summary>
        /// The boolean value indicating whether the Frame Content is being initialized or not.
        /// </summary>
        private bool onInitialize;

        /// <summary>
        /// Gets or sets the BrowseGlobalContentClickCommand.
        /// </summary>
        public RelayCommand<RoutedEventArgs> BrowseGlobalContentClickCommand { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether BrowseGlobalContentVisibility.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public bool BrowseGlobalContentVisibility
        {
            get
            {
                return this.browseGlobalContentVisibility;
            }

            set
            {
                this.browseGlobalContentVisibility = value;
                this.RaiseViewModelPropertyChanged(() => this.BrowseGlobalContentVisibility);
                // The browse button needs both edit mode and visible browse content, so setting
                // this visibility to false also disables the button.
                this.BrowserButtonEnabled = this.Context.Editor.Mode == EditorMode.Edit && browseGlobalContentVisibility;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether BrowserButtonEnabled.
        /// </summary>
        [RaisePropertyChanged]
        [System.ComponentModel.DefaultValue(false)]
        public bool BrowserButtonEnabled
        {
            get
            {
                return browserButtonEnabled;
            }

            set
            {
                // Skips the notification when the value is unchanged.
                if (browserButtonEnabled != value)
                {
                    browserButtonEnabled = value;
                    RaiseViewModelPropertyChanged(() => BrowserButtonEnabled);
                }
            }
        }


        /// <summary>
        /// Gets the Model.
        /// </summary>
        public new BaseParameter Model
        {
            get { return (BaseParameter)base.Model; }
        }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public CanonicalType Type
        {
            get { return Model.Type; }
            set
            {
                // The write goes through the context, while the getter reads the model directly.
                Context.UpdateElementProperty(Model, "Type", value);
            }
        }

        /// <summary>
        /// Gets or sets the EnumerationsValues.
        /// </summary>
        public ObservableCollection<Enumeration> EnumerationsValues
        {
            get { return enumerationsValues; }
            set
            {
                enumerationsValues = value; RaiseViewModelPropertyChanged(() => EnumerationsValues);
            }
        }

        /// <summary>
        /// Gets or sets the SelectedType.
        /// </summary>
        public string SelectedType
        {
            get
            {
                return selectedType;
            }

            set
            {
                // Switching from one non-null type to a different one clears the default; the
                // first assignment from null keeps it. The empty string is non-null, so it passes
                // through the DefaultValueViewModel setter and is written to the model.
                if (selectedType != null && !selectedType.Equals(value))
                {
                    DefaultValueViewModel = string.Empty;
                }

                selectedType = value;
                // For example, "Url" or "Content Repository" gives true, while null or any other
                // text gives false and thereby disables the browse button.
                BrowseGlobalContentVisibility = value != null && (value.Equals("Content Repository") || value.Equals("Url"));
            }
        }

        /// <summary>
        /// Gets the FormatValues.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        public ObservableCollection<string> FormatValues
        {
            get
            {
                return formatValues;
            }

            set
            {
                formatValues = value;
                RaiseViewModelPropertyChanged(() => FormatValues);
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsImplicit.
        /// </summary>
        public bool IsImplicit
        {
            get { return Model.IsImplicit; }
        }

        /// <summary>
        /// Gets the DefaultValue.
        /// </summary>
        public string DefaultValue
        {
            // Returns the string form of whatever object is held, such as an Enumeration, or empty
            // when nothing has been set.
            get { return defaultValueViewModel == null ? string.Empty : defaultValueViewModel.ToString(); }
        }

        /// <summary>
        /// Gets or sets the DefaultValueViewModel.
        /// </summary>
        public object DefaultValueViewModel
        {
            // The getter never returns null, so callers can call ToString on it without a check.
            get { return defaultValueViewModel ?? string.Empty; }
            set
            {
                // A null assignment is ignored: the old value stays and nothing is written. This
                // happens when UpdateDefaultValue finds no matching enumeration.
                if (value != null)
                {
                    defaultValueViewModel = value;

                    // An Enumeration whose invariant-culture value string is non-empty is stored
                    // by that value string. Every other object, including an Enumeration with an
                    // empty value string, is stored by its ToString.
                    if (value is Enumeration && ((Enumeration)value).Value.ToString(CultureInfo.InvariantCulture).Length != 0)
                    {
						// During construction the context's UpdateDefaultValueProperty is used;
						// afterwards the general UpdateElementProperty with the "DefaultValue"
						// name is used. Both receive a command handler bound to this view model's
						// DefaultValueViewModel.
						if(onInitialize)
						{
                        	Context.UpdateDefaultValueProperty(Model, ((Enumeration)value).Value.ToString(CultureInfo.InvariantCulture), null, TemplatizationContext.GetCommandHandler(this, false, "DefaultValueViewModel"));
						}
						else
						{
							Context.UpdateElementProperty(Model, "DefaultValue", ((Enumeration)value).Value.ToString(CultureInfo.InvariantCulture), null, TemplatizationContext.GetCommandHandler(this, false, "DefaultValueViewModel"));
						}

                        // The enumeration path returns early, so it does not recompute the browse
                        // visibility.
                        RaiseViewModelPropertyChanged(() => DefaultValueViewModel);
                        return;
                    }
                    else 
					{
						if(onInitialize)
						{
                        	Context.UpdateDefaultValueProperty(Model, value.ToString(), null, TemplatizationContext.GetCommandHandler(this, false, "DefaultValueViewModel"));
						}
						else
						{
                        	Context.UpdateElementProperty(Model, "DefaultValue", value.ToString(), null, TemplatizationContext.GetCommandHandler(this, false, "DefaultValueViewModel"));
						}
					}
                    
                    RaiseViewModelPropertyChanged(() => DefaultValueViewModel);

                    // Unlike the SelectedType setter, this also requires the parameter to be of
                    // string type before browse content is shown.
                    BrowseGlobalContentVisibility = (Type == CanonicalType.StringType && SelectedType != null && (SelectedType.Equals("Content Repository") || SelectedType.Equals("Url")));
                }
            }
        }

        /// <summary>
        /// Defines a method for updating the Enumerations into InspectorView.
        /// </summary>
        private void UpdateEnumeration()
        {
            // Only enumeration and string types do work here; for any other type the lists are
            // left as they are.
            if (Type == CanonicalType.EnumerationType)
            {
                var values = new ObservableCollection<Enumeration>();
                if (Model.Enumerations != null)
                {
                    // The values are copied in ascending Value order into a new collection.
                    // Replacing the property raises a change notification, and the default is then
                    // looked up again in the new list.
                    foreach (var e in Model.Enumerations.OrderBy(e => e.Value))
                    {
                        values.Add(e);
                    }
                }

                EnumerationsValues = values;
                UpdateDefaultValue();
            }
            else if (Type == CanonicalType.StringType)
            {
                UpdateTypeString();
                UpdateDefaultValueOfTypeString();
            }
        }

        /// <summary>
        /// Defines a method for updating the value of the TypeString with the current Format.
        /// </summary>
        private void UpdateTypeString()
        {
            // A null format, or one of the two reserved names, maps to an empty entry, so the list
            // always keeps one free-format slot. For example, Format "yyyy" on an empty list gives
            // ["yyyy", "Content Repository", "Url"], and Format "Url" gives ["", "Content
            // Repository", "Url"]. The Contains checks prevent duplicate entries.
            var valueToAdd = Format != null && !Format.Equals("Content Repository") && !Format.Equals("Url") ? Format : string.Empty;
            if (!FormatValues.Contains(valueToAdd))
            {
                FormatValues.Add(Format != null && !Format.Equals("Content Repository") && !Format.Equals("Url") ? Format : string.Empty);
            }

            if (!FormatValues.Contains("Content Repository"))
            {
                FormatValues.Add("Content Repository");
            }

            if (!FormatValues.Contains("Url"))
            {
                FormatValues.Add("Url");
            }
        }

        /// <summary>
        /// Defines a method for updating the value of the DefaultValue.
        /// </summary>
        private void UpdateDefaultValue()
        {
            // For enumerations this picks the entry whose invariant value string equals the
            // model's default; no match yields null, which the setter ignores. For other types it
            // uses the model's default string as it is. Either way the assignment writes the value
            // back through the context.
            DefaultValueViewModel = Type == CanonicalType.EnumerationType ? EnumerationsValues.FirstOrDefault(e => e.Value.ToString(CultureInfo.InvariantCulture) == Model.DefaultValue) : Model.DefaultValue;
            RaiseViewModelPropertyChanged(() => DefaultValue);
        }

        /// <summary>
        /// Defines a method for updating the value of the DefaultValue.
        /// </summary>
        private void UpdateDefaultValueOfTypeString()
        {
            // Clearing the flag stops the Format setter from rewriting FormatValues while it is
            // being synced. Because the flag is false, the setter's && short-circuits before
            // value.Equals, so a null from FirstOrDefault does not reach that call.
            updateFormatValues = false;
            // Chooses the list entry equal to the model's format, so the selection refers to an
            // item that is actually in the list.
            Format = Type == CanonicalType.StringType ? FormatValues.FirstOrDefault(e => e.ToString(CultureInfo.InvariantCulture) == Model.Format) : Model.Format;
            RaiseViewModelPropertyChanged(() => Format);
            updateFormatValues = true;
        }

        /// <summary>
        /// Gets or sets the Format.
        /// </summary>
        public string Format 
        {
            get { return Model.Format; }
            set
            {
				// Same split as for the default value: SetFormatProperty while constructing,
				// otherwise SetProperty with "Format".
				if(onInitialize)
				{
                	Context.SetFormatProperty(Model, value);
				}
				else
				{
					Context.SetProperty(Model, "Format", value);
				}

                // A free-format value replaces the first entry that is neither reserved name. If
                // no such entry exists, UpdateTypeString adds one first.
                if (updateFormatValues && !value.Equals("Content Repository") && !value.Equals("Url"))
                {
                    var formatToChange = formatValues.FirstOrDefault(x => !x.Equals("Content Repository") && !x.Equals("Url"));
                    if (formatToChange == null)
                    {
                        UpdateTypeString();
                        formatToChange = formatValues.FirstOrDefault(x => !x.Equals("Content Repository") && !x.Equals("Url"));
                    }

                    var indexFormatToChange = FormatValues.IndexOf(formatToChange);
                    FormatValues[indexFormatToChange] = value;

                    // Keeps "Content Repository" at index 1 by swapping the first two items. For
                    // example, ["Content Repository", "", "Url"] becomes ["Content Repository",
                    // "abc", "Url"] after the replacement, then ["abc", "Content Repository",
                    // "Url"] after the move.
                    if (formatValues.IndexOf("Content Repository") != 1)
                    {
                        formatValues.Move(0, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Validation.
        /// </summary>
        public string Validation
        {
            get { return Model.Validation; }
            set
            {
                // Validation text goes through the context like the other editable properties.
                Context.SetProperty(Model, "Validation", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsLocked.
        /// </summary>
        public bool IsLocked
        {
            get { return Model.IsLocked; }
            set
            {
                // The lock flag is written through the context; the getter reads it from the
                // model.
                Context.SetProperty(Model, "IsLocked", value);
            }
        }

        /// <summary>
        /// Gets or sets the AddEnumerations.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> AddEnumerations
        {
            get
            {
                return addEnumerations;
            }

            private set
            {
                if (this.addEnumerations != value)
                {
                    this.addEnumerations = value;
                    this.RaiseViewModelPropertyChanged(() => AddEnumerations);
                }
            }
        }

        /// <summary>
        /// Gets or sets the AddPath.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> AddPath
        {
            get
            {
                return addPath;
            }

            private set
            {
                if (this.addPath != value)
                {
                    this.addPath = value;
                    this.RaiseViewModelPropertyChanged(() => AddPath);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorBaseParameterViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="BaseParameter"/>.</param>
        /// <param name="context">The <see cref="BaseTemplateEditorContext"/>.</param>
        protected InspectorBaseParameterViewModel(BaseParameter model, BaseTemplateEditorContext context)
            : base(model, context)
        {
            // The commands are created before any model state is read.
            AddEnumerations = new RelayCommand<object>(ExecuteAddEnumerations);
            AddPath = new RelayCommand<object>(ExecuteAddPath);
            // The flag must be set before FormatValues and UpdateEnumeration, so that writes made
            // while loading use the initialization calls.
            onInitialize = true;
            // FormatValues must exist before UpdateEnumeration, because UpdateTypeString reads and
            // adds to it.
            FormatValues = new JaldeMex.ProcessExpert.Collections.ObservableCollection<string>();
            UpdateEnumeration();


            if (Type == CanonicalType.EnumerationType)
            {
                // For enumerations, UpdateEnumeration has already selected a default during
                // initialization. This second lookup is handed to DispatchHelper at background
                // priority; if it runs after the constructor returns, onInitialize is already
                // false and its write uses UpdateElementProperty.
                DispatchHelper.DispatcherQueueBackground(UpdateDefaultValue);
            }
            else
            {
                UpdateDefaultValue();
            }

            // Every later write made through these setters goes through the general update calls.
            onInitialize = false;

            // The browse command is created last, after the initial state is loaded.
            BrowseGlobalContentClickCommand = new RelayCommand<RoutedEventArgs>(BrowseGlobalContentClickCommandHandler);
        }

        /// <summary>
        /// Defines a method for executing BrowseGlobalContentClickCommand.
        /// </summary>
        /// <param name="e">The <see cref="RoutedEventArgs"/>.</param>
        private void BrowseGlobalContentClickCommandHandler(RoutedEventArgs e)
        {
            // The version shown in the dialog title comes from the editor's Original when the
            // frame hosts a BaseTemplateEditorViewModel, and otherwise from the model's owner.
            var templatizationEditorViewModel = Frame.Content as BaseTemplateEditorViewModel;
            var version = templatizationEditorViewModel != null ? templatizationEditorViewModel.Original.Version : Model.Owner.Version;
            // The handler dispatches on the stored selectedType field.
            if (selectedType.Equals("Content Repository"))
            {
                // The title combines the template identifier, the version and a prompt. The
                // current default is passed to the helper, and a null or empty result leaves the
                // default unchanged.
                string itemPath = Helper.OpenBrowerContentDialog(this, new UserContentView() { Title = string.Format(CultureInfo.CurrentCulture, "{0}  ({1}): {2}", Context.BaseTemplate.Identifier, version, CommonResources.Resources.TextResources.SelectFileLocation), IconPath = Frame.GetNamedResource(Context.GetGraphicDesign(Context.BaseTemplate).GraphicResourceKey) as UIElement }, default(Scope), DefaultValueViewModel.ToString());
                if (!string.IsNullOrEmpty(itemPath))
                {
                    DefaultValueViewModel = itemPath;
                }
            }
            else if (selectedType.Equals("Url"))
            {
                // The file dialog starts on the desktop unless the current default's folder
                // exists. For example, a default of C:\data\a.txt starts in C:\data when that
                // folder exists.
                string defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                if (DefaultValueViewModel != null && !string.IsNullOrEmpty(DefaultValueViewModel.ToString()) && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(DefaultValueViewModel.ToString())))
                {
                    defaultPath = System.IO.Path.GetDirectoryName(DefaultValueViewModel.ToString());
                }

                var filePath = DirectoryHelper.ShowSingleSelectBrowseDialog(CommonResources.Resources.TextResources.SelectFileLocation, defaultPath);
                if (!string.IsNullOrEmpty(filePath))
                {
                    DefaultValueViewModel = filePath;
                }
            }
        }

        /// <summary>
        /// Defines a method for executing AddEnumerations command.
        /// </summary>
        /// <param name="sender">The <see cref="object"/>.</param>
        private void ExecuteAddEnumerations(object sender)
        {
            // The dialog view model receives the live EnumerationsValues collection along with the
            // model and the frame.
            var vm = new AddEnumerationsDialogViewModel(Model, Frame, EnumerationsValues);

            // Blocks until the dialog closes, and only then disposes the dialog view model.
            Context.ShowDialogBlockingAll(this, new Resources.Views.UcAddEnumerationsDialog { DataContext = vm, AssociatedTargets = new List<object>() { Model } });
            vm.Dispose();
            vm = null;
        }

        /// <summary>
        /// Defines a method for executing ExecuteAddPath command.
        /// </summary>
        /// <param name="sender">The <see cref="object"/>.</param>
        private void ExecuteAddPath(object sender)
        {
        }

        /// <summary>
        /// The OnModelPropertyChanged.
        /// </summary>
        /// <param name="sender">The <see cref="object"/>.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/>.</param>
        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change to DefaultValue or Type reloads the shown default. A change to Enumerations
            // rebuilds the list, which for enumerations also reloads the default.
            if (e.PropertyName.Equals("DefaultValue") || e.PropertyName.Equals("Type"))
            {
                UpdateDefaultValue();
            }

            if (e.PropertyName.Equals("Enumerations"))
            {
                UpdateEnumeration();
            }

            // The header text is refreshed here on a Type change, while the base class handles
            // Identifier changes.
            if (e.PropertyName == "Type")
            {
                RaiseViewModelPropertyChanged(() => HeaderDetail);
            }

            // Always forwards to the base class after the local handling.
            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// See <see cref="IViewModel.EditorModeChangeCompleted"/> for more details.
        /// </summary>
        public override void EditorModeChangeCompleted()
        {
            // Recomputed from the editor mode alone each time a mode change completes.
            BrowserButtonEnabled = this.Context.Editor.Mode == EditorMode.Edit;
        }
    }
}
