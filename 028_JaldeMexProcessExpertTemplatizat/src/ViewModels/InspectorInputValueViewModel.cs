/*
 * Shows an InputValue in the inspector. Value reads the model directly but writes through
 * Context.SetProperty, and HeaderDetail mirrors Value, refreshed when the model reports a Value
 * change. Read-only state follows the editor mode at construction and after each mode change, and
 * it also switches the browse button. The browse command opens a content dialog titled with the
 * base template identifier and version, and it stores any non-empty chosen path as the new Value.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System;
    using System.Globalization;
    using System.Windows;

    using ClientEssentials.UIFramework.Helpers;
    using Common.CommandInformation;
    using Controls;
    using RepositoryWorkArea.Source;
    using RepositoryWorkArea.View;
    using Repository;
    using Scope = JaldeMex.ProcessExpert.Repository.Scope;
    using FoundationEssentials.Commands;
    using ClientEssentials.UIFramework;
    using Templatization;
    using Utilities.MVVM;
    using Context;
    using Resources.Base;

    /// <summary>
    /// Represent an InputValue in the inspector
    /// </summary>
    public class InspectorInputValueViewModel :InspectorElementViewModel
    {

        /// <summary>
        /// Gets the model assoriated to this View Model.
        /// </summary>
        /// <value>The model.</value>
        public new InputValue Model
        {
            get { return (InputValue)base.Model; }
        }

        /// <summary>
        /// Gets or sets the BrowseGlobalContentClickCommand command.
        /// </summary>
        /// <value>The command.</value>
        public RelayCommand<RoutedEventArgs> BrowseGlobalContentClickCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        /// <value>The Value.</value>
        public string Value
        {
            get
            {
                return this.Model.Value;
            }

            set
            {
                // Writes go through the context, not the model; the header refresh then relies on
                // the model raising its own Value change, handled in OnModelPropertyChanged.
                this.Context.SetProperty(this.Model, "Value", value);
            }
        }

        public override string HeaderDetail
        {
            get { return Value; }
        }
        private bool readOnly;
        private bool browserButtonEnabled;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        public bool IsReadOnly
        {
            get { return readOnly; }
            // Always raises IsReadOnly, even when unchanged, and keeps the browse button as its
            // inverse: read-only true gives BrowserButtonEnabled false.
            set { readOnly = value; BrowserButtonEnabled = !value; RaiseViewModelPropertyChanged("IsReadOnly"); }
        }
        
        [RaisePropertyChanged]
        public bool BrowserButtonEnabled
        {
            get
            {
                return this.browserButtonEnabled;
            }

            set
            {
                // Unlike IsReadOnly, this raises only on an actual change.
                if (this.browserButtonEnabled != value)
                {
                    this.browserButtonEnabled = value;
                    RaiseViewModelPropertyChanged("BrowserButtonEnabled");
                }
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorInputValueViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        public InspectorInputValueViewModel(InputValue model, BaseTemplateEditorContext context)
            : base(model, context)
        {
            // Any mode other than Edit counts as read-only.
            IsReadOnly = (Context.Editor.Mode != EditorMode.Edit);
            BrowseGlobalContentClickCommand = new RelayCommand<RoutedEventArgs>(BrowseGlobalContentClickCommandHandler);
        }

        private void BrowseGlobalContentClickCommandHandler(RoutedEventArgs e)
        {
            // The version comes from the editor's Original when the frame's content is a
            // BaseTemplateEditorViewModel; otherwise it falls back to the version of the model's
            // owner.
            BaseTemplateEditorViewModel editor = Frame.Content as BaseTemplateEditorViewModel;

            Version version = editor != null ? editor.Original.Version : Model.Owner.Version;

            // The title reads identifier, two spaces, version in parentheses, a colon and the
            // localized select-location text; the icon is looked up by the graphic resource key of
            // the base template's design.
            UserContentView userContentView = new UserContentView
                                                  {
                                                      Title = string.Format(CultureInfo.InvariantCulture, "{0}  ({1}): {2}",
                                                                            Context.BaseTemplate.Identifier,
                                                                            version,
                                                                            CommonResources.Resources.TextResources.SelectFileLocation),
                                                      IconPath = Frame.GetNamedResource(Context.GetGraphicDesign(Context.BaseTemplate).GraphicResourceKey) as UIElement
                                                  };
            
            // The dialog opens at the machine scope with the current Value as its starting path.
            string path = RepositoryWorkArea.Source.Helper.OpenBrowerContentDialog(this, userContentView, Scope.Machine, Value);
            // An empty result means nothing was chosen, and Value is left as it was.
            if (path != string.Empty)
            {
                this.Value = path;
            }
        }

        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // HeaderDetail is derived from Value, so a Value change must refresh it before base
            // handling runs.
            if (e.PropertyName == "Value")
            {
                RaiseViewModelPropertyChanged("HeaderDetail");
            }
            base.OnModelPropertyChanged(sender, e);
        }

        public override void EditorModeChangeCompleted()
        {
            // Mode changes re-run the same rule as the constructor, which also updates the browse
            // button.
            IsReadOnly = (Context.Editor.Mode != EditorMode.Edit);
        }
    }
}
