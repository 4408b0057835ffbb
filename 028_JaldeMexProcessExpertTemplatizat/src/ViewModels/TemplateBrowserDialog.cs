using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    ///<summary>
    /// Provides container for the Template Browser.
    ///</summary> 
    public class TemplateBrowserDialog : ViewModelBase, IContextualHelpProvider
    {
        #region Private fields

        private RelayCommand<RoutedEventArgs> rowDoubleClickCommand;
        private RelayCommand<RoutedEventArgs> buttonClickCommand;

        private string title;
        private bool isOpen;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Template browser view model.
        /// </summary>
        /// <value>The template browser.</value>
        public BrowserViewModel TemplateBrowser
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the Title in the top part of the dialog.
        /// </summary>
        /// <value>The title.</value>
        [RaisePropertyChanged]
        public string Title
        {
            get
            {
                return title;

            }
            set
            {
                if (title != value)
                {
                    title = value;
                    this.RaiseViewModelPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Gets or sets the path to an icon image to be shown in the left part of the dialog.
        /// </summary>
        /// <value>The icon path.</value>
        public object IconPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this Dialog should be closed.
        /// </summary>
        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                // Setting this to true signals the view to close the dialog. The backing field is
                // named isOpen, but it holds the close request.
                return isOpen;
            }
            set
            {
                if (isOpen != value)
                {
                    isOpen = value;
                    this.RaiseViewModelPropertyChanged("Close");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether we should display the message about selecting a template.
        /// </summary>
        /// <value><c>true</c> if [show message if no template selected]; otherwise, <c>false</c>.</value>
        private bool showMessageIfNoTemplateSelected = true;

        /// <summary>
        /// Gets the selected templates from the template browser.
        /// </summary>
        /// <value>The selections.</value>
        public List<object> Selections
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the ButtonClick command which invokes the command handler,If <see cref="TemplateBrowser.SelectedItem" /> is IBaseTemplateProvider then closes the TemplateBrowser, else show a warning message "Replace Operation is not possible with selected item" 
        /// </summary> 
        public RelayCommand<RoutedEventArgs> ButtonClickCommand
        {
            get
            {
                return buttonClickCommand;
            }
            set
            {
                buttonClickCommand = value;
                RaiseViewModelPropertyChanged(() => ButtonClickCommand);
            }
        }

        /// <summary>
        /// Gets or sets the RowDoubleClick command which invokes the command handler,if <see cref="TemplateBrowser.SelectedItem" /> is IBaseTemplateProvider then closes the TemplateBrowser.
        /// </summary> 
        public RelayCommand<RoutedEventArgs> RowDoubleClickCommand
        {
            get
            {
                return rowDoubleClickCommand;
            }
            set
            {
                rowDoubleClickCommand = value;
                RaiseViewModelPropertyChanged(() => RowDoubleClickCommand);
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of TemplateBrowserDialog for template editor.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="model">The model.</param>
        public TemplateBrowserDialog(object model, IViewFrame frame) : base(model, frame)
        {
            // Nested, IncludedPort and Logic models in a template editor use the plain browser.
            // Every other model gets the composite editor browser in replace mode. Matching is
            // done by type name, so renaming those types changes which browser is chosen.
            if (frame.ContextInfo is BaseTemplateEditorContext && (model.GetType().Name == "Nested" || model.GetType().Name == "IncludedPort" || model.GetType().Name == "Logic" ))
            {
              TemplateBrowser = new BrowserViewModel(this, frame, model);
            }
            else
            {
                TemplateBrowser = new BrowserCompositeEditorViewModel(this, frame, model);
            }
            rowDoubleClickCommand = new RelayCommand<RoutedEventArgs>(RowDoubleClickCommandHandler);
            buttonClickCommand = new RelayCommand<RoutedEventArgs>(ButtonClickCommandHandler);
        }

        /// <summary>
        /// Constructor of TemplateBrowserDialog for Wizard.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="supportedTemplates">The supported Templates.</param>
        /// <param name="expandSupportedItemFolder">if set to <c>true</c> [expand supported item folder].</param>
        public TemplateBrowserDialog(IViewFrame frame, IList<string> supportedTemplates, bool expandSupportedItemFolder) : base(frame)
        {
            TemplateBrowser = new TemplateWizardBrowserViewModel(frame, supportedTemplates, expandSupportedItemFolder);

            rowDoubleClickCommand = new RelayCommand<RoutedEventArgs>(RowDoubleClickCommandHandler);
            buttonClickCommand = new RelayCommand<RoutedEventArgs>(ButtonClickCommandHandler);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Invokes the command to Close the Template browser dialog if the Selected item in Template Browser is IBaseTemplateProvider.
        /// </summary>
        /// <param name="e">routed event</param>
        private void ButtonClickCommandHandler(RoutedEventArgs e)
        {
            CreateSelectedInstance();
        }

        /// <summary>
        /// Invokes the command to Close the Template browser dialog if the Selected item in Template Browser is IBaseTemplateProvider.
        /// </summary>
        /// <param name="e">routed event</param>
        private void RowDoubleClickCommandHandler(RoutedEventArgs e)
        {
            // A double click on a folder or other non-template row must not show a warning, so the
            // message is suppressed for this call only. The flag is restored afterwards so later
            // button clicks still warn.
            showMessageIfNoTemplateSelected = false;
            CreateSelectedInstance();
            showMessageIfNoTemplateSelected = true;
        }

        /// <summary>
        /// Creates selected templates.
        /// </summary>
        private void CreateSelectedInstance()
        {
            // Only a template provider can be accepted; anything else leaves the dialog open.
            if (!(TemplateBrowser.SelectedItem is IBaseTemplateProvider))
            {
                if (showMessageIfNoTemplateSelected)
                {
                    // show warning message if the selected item is not an IBaseTemplateProvider in blocking dialog
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, Strings.ReplaceInvalidTemplateSelection, Title, IconPath, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, null, null);
                }
            }
            else
            { Close = true; }
        }

        /// <summary>
        /// Unsubscribes to events and cleans up any unmanaged resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Only the wizard browser is disposed here. The dialog-hosted browsers are left to be
            // released elsewhere.
            if (TemplateBrowser is TemplateWizardBrowserViewModel)
            {
                TemplateBrowser.Dispose();
            }
            base.CleanUpmanagedResources();
        }

        #endregion

        #region IContextualHelpProvider methods

        /// <get>Contextual help context</get>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            HelpContext helpcontext = new HelpContext("GT.ReplaceDialog");
            // IContextualHelpProvider method implementation to return the help context based on the type of Template browser dialog
            if (TemplateBrowser is TemplateWizardBrowserViewModel)
            {
                helpcontext = new HelpContext("GT.WizardInterfaceBrowserDialog");
            }
            return helpcontext;
        }

        /// <get>Specify whether this provider can handle incoming help item</get>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The dialog accepts every help request, even when a specific help item was supplied,
            // unlike the other providers.
            return true;
        }

        #endregion
    }
}
