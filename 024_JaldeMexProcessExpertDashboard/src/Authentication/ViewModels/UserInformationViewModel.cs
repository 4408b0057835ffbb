namespace JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels
{
    #region using Directives

    using System;
    using System.Net;
    using System.Windows;
    using System.Windows.Input;
    using CommonResources;
    using FoundationEssentials;
    using FoundationEssentials.Interfaces.UtilityCollections;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.Collections;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    #endregion using Directives

    /// <summary>
    /// User Information Dialog View Model
    /// </summary>
    public class UserInformationViewModel : BaseViewModel
    {
        #region Variable Declarations

        /// <summary>Gets or sets the user.</summary>
        /// <value>The user.</value>
        private readonly IUser user;

        private RelayCommand closingCommand;
        private RelayCommand contextualHelpCommand;

        /// <summary>
        /// Occurs when [close event handler].
        /// </summary>
        public event EventHandler CloseEventHandler;

        #endregion Variable Declarations

        #region Instance Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInformationViewModel" /> class.
        /// </summary>
        /// <param name="user">The user.</param>
        public UserInformationViewModel(IUser user)
        {
            // The user must be non-null; the constructor reads it immediately.
            this.user = user;

            // Created before UpdateDisplay fills it.
            AssignedRoles = new ObservableCollection<string>();

            UpdateDisplay();
        }

        #endregion Instance Constructors

        #region Public Properties

        /// <summary>Gets or sets the user name.</summary>
        /// <value>The user name.</value>
        public string UserName { get; set; }

        /// <summary>Gets or sets the display.</summary>
        /// <value>The display.</value>
        public string DisplayName { get; set; }

        /// <summary>Gets or sets the server name.</summary>
        public string ServerName { get; set; }

        /// <summary>Gets the assigned roles.</summary>
        /// <value>The assigned roles.</value>
        public ObservableCollection<string> AssignedRoles { get; private set; }

        #endregion Public Properties

        #region Commands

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
            get
            {
                return contextualHelpCommand ?? (contextualHelpCommand = new RelayCommand(ShowHelp));
            }
        }
        #endregion Commands

        #region Private methods

        /// <summary>
        /// Updates the display.
        /// </summary>
        private void UpdateDisplay()
        {
            // Gets User Object Values
            UserName = user.LoginId;

            // These properties raise no change notification, so the view sees only the values set
            // here.
            DisplayName = user.DisplayName;

            // This is the local host name, not taken from the user.
            ServerName = Dns.GetHostName();

            // Update Display
            AssignedRoles.Clear();

            // The collection is cleared first, so repeated updates do not duplicate roles.
            foreach (string role in user.RoleDescription)
            {
                AssignedRoles.Add(role);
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
        /// Shows the help topic for the user information dialog.
        /// </summary>
        public void ShowHelp()
        {
            // The product variant picks the installation guide and its topic.
            string helpManiFile = BrandingResourceMapper.IsInstalledProductLite ? "LTInstal.chm" : "PEInstal.chm";
            string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\User Guides\" + helpManiFile));
            string topicLite = "LTInstal_D-SE-0077911.htm";
            string topicPe = "PEInstal_D-SE-0077911.htm";
            string topic = BrandingResourceMapper.IsInstalledProductLite ? topicLite : topicPe;

            // A missing help file produces a message instead of an exception.
            if (System.IO.File.Exists(path))
            {
                System.Windows.Forms.Help.ShowHelp(null, path, topic);
            }
            else
            {
                MessageBox.Show("Help File Not Found");
            }
        }
        #endregion Private methods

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
    }
}
