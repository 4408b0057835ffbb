using JaldeMex.ProcessExpert.Core.Helper;
namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// View Model for managing Offline Passwords
    /// </summary>
    public class ManageOfflinePasswordViewModel : BaseViewModel
    {
        private string password;

        private bool isVerified;

        private bool isLoaded;

        private bool showErrorIcon;

        private string passwordError;

        /// <summary>
        /// Gets the Identifier or Name of Component
        /// </summary>
        public string Identifier { get; private set; }

        /// <summary>
        /// Gets or sets the new password
        /// </summary>
        public string NewPassword { get; set; }

        /// <summary>
        /// Gets or sets the old Password
        /// </summary>
        public string OldPassword { get; set; }

        /// <summary>
        /// Gets or sets the password error
        /// </summary>
        public string PasswordError
        {
            get
            {
                return this.passwordError;
            }

            set
            {
                this.passwordError = value; 
                this.OnPropertyChanged("PasswordError");
            }
        }

        /// <summary>
        /// Gets or sets the Password Value of Component
        /// </summary>
        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                // Set the initial password.
                if (this.isLoaded == false)
                {
                    this.password = value;
                    this.IsVerified = true;
                    OnPropertyChanged("Password");
                    return;
                }

                // User modification of the password.
                var isValidPassword = OfflinePasswordHelper.IsPasswordValid(value);

                if (!isValidPassword)
                {
                    this.password = value;
                    this.ShowErrorIcon = true;
                    this.IsVerified = false;
                    // Password change notification is not raised on this path, so bindings on
                    // Password keep the last valid value until a valid one arrives.
                    this.PasswordError =
                        "Password must contain at least one uppercase letter, one lowercase letter, one number and one special character. \r\nMinimum length is 8 characters."
                        + "Maximum length is 16 characters.";
                }
                else
                {
                    // assign data to this object, to update data binded UI.
                    this.ShowErrorIcon = false;
                    this.password = value;
                    this.IsVerified = true;
                    this.PasswordError = null;
                    
                    // set passwords according to IsEnablePassword flag.
                    if (this.IsEnablePassword)
                    {
                        this.NewPassword = this.password;
                        this.OldPassword = string.Empty;
                    }
                    else
                    {
                        this.OldPassword = this.password;
                        this.NewPassword = string.Empty;
                    }
                    
                    OnPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show error icon
        /// </summary>
        public bool ShowErrorIcon
        {
            get { return this.showErrorIcon; }

            set
            {
                this.showErrorIcon = value;
                // The raised name matches the property name ShowErrorIcon, so bindings on
                // ShowErrorIcon are refreshed by this setter.
                this.OnPropertyChanged("ShowErrorIcon");
            }
        }

        /// <summary>
        /// Gets or sets the IsVerified Value of Component
        /// </summary>
        public bool IsVerified
        {
            get
            {
                return this.isVerified;
            }

            set
            {
                this.isVerified = value; 
                OnPropertyChanged("IsVerified");
            }
        }

        /// <summary>
        /// Gets or sets the ToolTip Info of Component
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Gets the IsPasswordEnabled Value of Component
        /// </summary>
        public bool IsEnablePassword { get; private set; }

        /// <summary>
        /// Gets the Key Value of Component
        /// </summary>
        public long Key { get; private set; }

        /// <summary>
        /// Gets the Namespace Value of Component
        /// </summary>
        public string Namespace { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the View Model is Hidden
        /// </summary>
        public bool IsHidden { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageOfflinePasswordViewModel" /> class
        /// </summary>
        /// <param name="identifier">Identifier of Component</param>
        /// <param name="isEnablePassword">Password Enable or not</param>
        /// <param name="nameSpace">Namespace of View Model</param>
        /// <param name="key">The Key Value of View Model</param>
        public ManageOfflinePasswordViewModel(string identifier, bool isEnablePassword, string nameSpace, long key = 0)
        {
            // isLoaded must be false while Password is set and true only at the end, so the empty
            // initial password bypasses validation and later edits do not.
            this.isLoaded = false;
            this.Identifier = identifier;
            this.IsVerified = true;
            this.IsEnablePassword = isEnablePassword;
            // The initial empty password leaves NewPassword and OldPassword null until the user
            // types a valid password.
            this.Password = string.Empty;
            this.Key = key;
            this.Namespace = nameSpace;
            this.showErrorIcon = false;
            this.isLoaded = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageOfflinePasswordViewModel" /> class
        /// </summary>
        /// <param name="identifier">Identifier of Component</param>
        public ManageOfflinePasswordViewModel(string identifier)
        {
            this.isLoaded = false;
            this.Identifier = identifier;
            this.IsVerified = true;
            // This overload always uses the enable mode, so valid entries fill NewPassword.
            this.IsEnablePassword = true;
            this.Password = string.Empty;
            this.Key = 0;
            this.Namespace = string.Empty;
            this.showErrorIcon = false;
            this.isLoaded = true;

        }
    }
}
