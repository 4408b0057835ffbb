namespace JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels
{
    #region Using Directives

    using System;
    using System.ComponentModel;
    using System.Security;
    using System.Windows.Controls;
    using System.Windows.Input;
    using CommonResources;
    using Constants = JaldeMex.ProcessExpert.CommonResources.Constants;
    using FoundationServices.Authentication;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.FoundationUtils.Properties;
    using JaldeMex.ProcessExpert.FoundationUtils.ServiceLocator;
    using Utilities.MVVM;

    #endregion Using Directives

    /// <summary>
    /// The LogOn View Model
    /// </summary>
    public class LogOnDialogViewModel : BaseViewModel
    {
        #region Private fields

        /// <summary>
        /// Set once by Dispose so a second call does nothing.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Replaced on every log-on attempt; see CreateAuthenticator.
        /// </summary>
        private Authenticator authenticator;
        private string credentialsId;
        private AuthenticationStatus status;
        private bool saveCredentials;

        private RelayCommand<PasswordBox> logOnCommand;
        private RelayCommand closingCommand;
        private RelayCommand contextualHelpCommand;

        #endregion Private fields

        /// <summary>Gets the authenticator.</summary>
        /// <value>The authenticator.</value>
        public Authenticator Authenticator
        {
            get { return authenticator; }
        }

        /// <summary>The log on service</summary>
        private readonly ILogonService logOnService;

        /// <summary>The background worker</summary>
        private readonly BackgroundWorker worker;

        /// <summary>The _is log on dialog</summary>
        private bool isLogOnDialog;

        /// <summary>
        /// Occurs when [close event handler].
        /// </summary>
        public event EventHandler CloseEventHandler;

        #region View Binding

        /// <summary>
        /// Gets or sets a value indicating whether this instance is log on dialog.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is log on dialog; otherwise, <c>false</c>.
        /// </value>
        public bool IsLogOnDialog
        {
            // True for a fresh log on, false for unlocking a known user. This choice drives the
            // trigger after success and the help topic.
            get
            {
                return isLogOnDialog;
            }

            set
            {
                isLogOnDialog = value;

                RaiseViewModelPropertyChanged("IsLogOnDialog");
            }
        }

        /// <summary>
        /// Gets or sets the credentials id.
        /// </summary>
        /// <value>
        /// The credentials id.
        /// </value>
        public string CredentialsId
        {
            get
            {
                return credentialsId;
            }

            set
            {
                credentialsId = value;

                RaiseViewModelPropertyChanged("CredentialsId");
            }
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public AuthenticationStatus Status
        {
            get
            {
                return status;
            }

            set
            {
                status = value;

                // Only the initialize error keeps its message; every other status clears it.
                // LogOnSucceeded and LastErrorMessage depend on Status, so they are raised with
                // it.
                if (status != AuthenticationStatus.UnhandlerAuthInitializeError)
                {
                    this.LastErrorMessage = null;
                }

                RaiseViewModelPropertyChanged("Status");
                RaiseViewModelPropertyChanged("LogOnSucceeded");
                RaiseViewModelPropertyChanged("LastErrorMessage");
            }
        }

        /// <summary>
        /// Gets or sets the last error message.
        /// </summary>
        /// <value>
        /// The last error message.
        /// </value>
        public string LastErrorMessage { get; set; }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        public static string Header
        {
            get
            {
                // Always empty.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the log on status.
        /// </summary>
        /// <value>
        /// The log on status.
        /// </value>
        public bool LogOnSucceeded
        {
            get
            {
                return Status == AuthenticationStatus.Authenticated;
            }
        }

        #endregion View Binding

        #region Commands

        /// <summary>
        /// Gets the log on command.
        /// </summary>
        /// <value>
        /// The log on command.
        /// </value>
        public ICommand LogOnCommand
        {
            // Commands are created on first access and reused after that.
            get { return logOnCommand ?? (logOnCommand = new RelayCommand<PasswordBox>(LogOnCommandExecute)); }
        }

        /// <summary>
        /// Gets the closing command.
        /// </summary>
        /// <value>
        /// The closing command.
        /// </value>
        public ICommand ClosingCommand
        {
            get { return closingCommand ?? (closingCommand = new RelayCommand(ClosingCommandExecute)); }
        }

        /// <summary>
        /// Gets the contextual help command.
        /// </summary>
        /// <value>
        /// The contextual help command.
        /// </value>
        public ICommand ContextualHelpCommand
        {
            get { return contextualHelpCommand ?? (contextualHelpCommand = new RelayCommand(ContextualHelpCommandExecute)); }
        }

        #endregion Commands

        #region Instance Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LogOnDialogViewModel" /> class.
        /// </summary>
        /// <param name="logOnService">The log on service.</param>
        public LogOnDialogViewModel(ILogonService logOnService)
            : this(null, logOnService)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogOnDialogViewModel" /> class.
        /// </summary>
        /// <param name="userId">The user id.</param>
        /// <param name="logOnService">The log on service.</param>
        public LogOnDialogViewModel(string userId, ILogonService logOnService)
        {
            // Initial state; this also clears LastErrorMessage.
            Status = AuthenticationStatus.Waiting;

            // With no user id this is a log-on dialog, prefilled from the registry with the last
            // user. Otherwise it unlocks the given user, whose id is used as is.
            if (string.IsNullOrWhiteSpace(userId))
            {
                IsLogOnDialog = true;
                this.CredentialsId = RegistryHelper.GetRegistryKeyValue(Constants.RegistryKey, "LastLoggedInUser", true);
            }
            else
            {
                IsLogOnDialog = false;
                this.CredentialsId = userId;
            }

            // Lite is detected by comparing the registered product name with the enum member's
            // name.
            if (BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.ProcessExpertLite.ToString()))
            {
                this.IsInstalledProductIsLite = true;
            }
            else
            {
                this.IsInstalledProductIsLite = false;
            }

            this.logOnService = logOnService;

            // One worker per dialog. BackgroundWorker refuses a new run while the previous one is
            // still busy.
            this.worker = new BackgroundWorker();
            this.worker.DoWork += Worker_DoWork;
            this.worker.RunWorkerCompleted += WorkerOnRunWorkerCompleted;
        }

        #endregion Instance Constructors

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether [save credentials].
        /// </summary>
        ///
        /// <value>
        /// true if [save credentials], false if not.
        /// </value>
        public bool SaveCredentials
        {
            get
            {
                return saveCredentials;
            }

            set
            {
                saveCredentials = value;
                RaiseViewModelPropertyChanged("SaveCredentials");
            }
        }

        /// <summary>
        /// Get value to filter ContextHelp
        /// </summary>
        public bool IsInstalledProductIsLite { get; }

        #endregion Public Properties

        #region Close Event handler method

        /// <summary>
        /// Called when [close window].
        /// </summary>
        protected void OnCloseWindow()
        {
            if (CloseEventHandler != null)
            {
                this.CloseEventHandler(this, null);
            }
        }

        #endregion Close Event handler method

        #region Command Methods

        /// <summary>
        /// Log ons the command execute.
        /// </summary>
        /// <param name="passwordBox">The password box.</param>
        private void LogOnCommandExecute(PasswordBox passwordBox)
        {
            // Status is set first so the view shows progress before the call starts.
            Status = AuthenticationStatus.Authenticating;
            // The authenticator is built from the same credentials before the service call starts.
            CreateAuthenticator(passwordBox.SecurePassword);
            this.worker.RunWorkerAsync(passwordBox.SecurePassword);
        }

        /// <summary>
        /// Handles the DoWork event of the Worker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var password = e.Argument as SecureString;
            // The service result becomes Result and is cast back to AuthenticationStatus on
            // completion.
            e.Result = this.logOnService.LogOn(this.credentialsId, password, this.IsLogOnDialog);
        }

        /// <summary>
        /// Workers the on run worker completed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="args">The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        private void WorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            // BackgroundWorker raises this on the context that started it, so Status updates reach
            // the view there.
            if (args.Error != null)
            {
                // A lockout is recognised only by this exact message text; any other failure maps
                // to the initialize error.
                if (args.Error.Message.Equals("The referenced account is currently locked out and may not be logged on to"))
                {
                    Status = AuthenticationStatus.UnhandlerAuthAccountLogOut;
                    return;
                }

                Status = AuthenticationStatus.UnhandlerAuthInitializeError;
            }
            else
            {
                // Any status other than Authenticated returns early and keeps the dialog open for
                // another attempt.
                Status = (AuthenticationStatus)args.Result;
                if (Status != AuthenticationStatus.Authenticated)
                {
                    return;
                }

                // The mode chooses between the log-on and the unlock notification.
                if (IsLogOnDialog)
                {
                    ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => AuthenticateCommandHandler.TriggerLogOn(), () => DataExchangeManager.DataExchangeHandler.TriggerAuthenticateForClient("LogOn"));
                }
                else
                {
                    ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => AuthenticateCommandHandler.TriggerUnlock(), () => DataExchangeManager.DataExchangeHandler.TriggerAuthenticateForClient("Unlock"));
                }

                // The window closes only after a successful authentication.
                OnCloseWindow();
            }
        }

        /// <summary>
        /// Closings the command execute.
        /// </summary>
        private void ClosingCommandExecute()
        {
            OnCloseWindow();
        }

        /// <summary>
        /// Contextual help command execute.
        /// </summary>
        private void ContextualHelpCommandExecute()
        {
            // The product variant picks both the help file and the topic. Files are looked up in
            // "User Guides" beside the application's base directory.
            string helpManiFile = BrandingResourceMapper.IsInstalledProductLite ? "LTGspg.chm" : "PEGspg.chm";
            string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\User Guides\" + helpManiFile));
            string topicLite = "LTGspg_D-SE-0077910.htm";
            string topicPe = "PEGspg_D-SE-0077910.htm";
            string topicAuthLite = "LTGspg_D-SE-0049310.htm";
            string topicAuthPe = "PEGspg_D-SE-0049310.htm";

            string topic = BrandingResourceMapper.IsInstalledProductLite ? topicLite : topicPe;
            string topicAuth = BrandingResourceMapper.IsInstalledProductLite ? topicAuthLite : topicAuthPe;

            // The log-on dialog shows the authentication topic; unlock shows the other one.
            string topicHelp = this.IsLogOnDialog ? topicAuth : topic;

            // A missing help file produces a message instead of an exception.
            if (System.IO.File.Exists(path))
            {
                System.Windows.Forms.Help.ShowHelp(null, path, topicHelp);
            }
            else
            {
                System.Windows.MessageBox.Show("Help File Not Found");
            }
        }

        #endregion Command Methods

        #region Create Objects Methods

        /// <summary>
        /// Creates the authenticator.
        /// </summary>
        /// <param name="password">The password.</param>
        private void CreateAuthenticator(SecureString password)
        {
            // The previous authenticator is disposed before replacement, so at most one is held.
            if (this.authenticator != null)
            {
                this.authenticator.Dispose();
                this.authenticator = null;
            }

            this.authenticator = new Authenticator(this.CredentialsId, password);
        }
        #endregion Create Objects Methods

        #region Dispose

        /// <summary>
        /// Releases the authenticator.
        /// </summary>
        /// <param name="disposing">Disposing</param>
        protected void Dispose(bool disposing)
        {
            // Repeated calls do nothing. The authenticator is released only on the disposing path.
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this.authenticator != null)
                {
                    this.authenticator.Dispose();
                }
            }

            disposed = true;
        }
        #endregion
    }
}
