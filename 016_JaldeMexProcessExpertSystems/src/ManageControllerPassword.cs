using System;
using System.ComponentModel;
using System.Security;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Manage Controller Password View model.
    /// </summary>
    public class ManageControllerPassword : INotifyPropertyChanged
    {
        /// <summary>
        /// The default is true rather than null, so the view starts out showing no verification
        /// failure; null remains available as a third state.
        /// </summary>
        private bool? isVerified = true;
        private bool isEnabled = true;
        /// <summary>
        /// The password starts as empty rather than null, so a first assignment of null still
        /// counts as a change and raises notification.
        /// </summary>
        private string password = string.Empty;

        /// <summary>
        /// Gets or sets the SystemName.
        /// </summary>
        /// <value>
        /// The SystemName.
        /// </value>
        public string SystemName { get; set; }

        /// <summary>
        /// Gets or sets the EngineType.
        /// </summary>
        /// <value>
        /// The EngineType.
        /// </value>
        public string EngineType { get; set; }

        /// <summary>
        /// Gets or Sets the Password;
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }

            set
            {
                if (password != value)
                {
                    password = value;
                    // Notification is raised only on an actual change, which avoids redundant
                    // updates to the bound view.
                    OnPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// Gets or Sets enabled;
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }

            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or Sets forgot password visibility;
        /// </summary>
        public bool IsForgotPasswordVisible { get; set; }

        /// <summary>
        /// Gets or Sets the controller
        /// </summary>
        public string Controller { get; set; }

        /// <summary>
        /// Gets or Sets the engine display name
        /// </summary>
        public string EngineDisplayName { get; set; }

        /// <summary>
        /// Gets or Sets the verification succeeded;
        /// </summary>
        public bool? IsVerified
        {
            get
            {
                return isVerified;
            }

            set
            {
                if (isVerified != value)
                {
                    isVerified = value;
                    OnPropertyChanged("IsVerified");
                }
            }
        }

        /// <summary>
        /// Gets or Sets the PeSystem. 
        /// </summary>
        public PeSystem PeSystem { get; set; }

        /// <summary>
        /// Gets or Sets the random number used to change password.
        /// </summary>
        public string RandomNumber { get; set; }

        /// <summary>
        /// Property change handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Marshal's a property changed event.
        /// </summary>
        /// <param name="propertyName">The name of the property being changed.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // The null check keeps this from throwing when nothing is subscribed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Message notification class
    /// </summary>
    public class AfterSystemRestore : FoundationEssentials.Messaging.IMessage
    {
        /// <summary>
        /// System to be used with backup system
        /// </summary>
        public string System { get; private set; }

        /// <summary>
        /// Version
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AfterSystemRestore"/> class.
        /// </summary>
        /// <param name="system">System name</param>
        /// <param name="version">Version</param>
        public AfterSystemRestore(string system, string version)
        {
            // Both values are fixed at construction, so subscribers receive the message immutably.
            this.System = system;
            this.Version = version;
        }
    }

    /// <summary>
    /// Message notification class
    /// </summary>
    public class BeforeSystemBackup : FoundationEssentials.Messaging.IMessage
    {
        /// <summary>
        /// System to be used for backup
        /// </summary>
        public string System { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BeforeSystemBackup"/> class.
        /// </summary>
        /// <param name="system">System name</param>
        public BeforeSystemBackup(string system)
        {
            // The system name is set once here, because the message has no public setter.
            this.System = system;
        }
    }

    /// <summary>
    /// Raised when a new system is created based on TestSystem
    /// </summary>
    public class NewSystemCreated : FoundationEssentials.Messaging.IMessage
    {
        /// <summary>
        /// Name of the System based on TestSystem
        /// </summary>
        public string System { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether is new system creation.
        /// </summary>
        /// <value><c>true</c> if new system creation; otherwise, <c>false</c>.</value>
        public bool IsNewSystemCreation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="NewSystemCreated"/> class.
        /// </summary>
        /// <param name="system">Name of the System</param>
        public NewSystemCreated(string system)
        {
            // IsNewSystemCreation is settable after construction and defaults to false when the
            // sender leaves it unset.
            this.System = system;
        }
    }

    /// <summary>
    /// Raised when ClearData task is executed
    /// </summary>
    public class BeforeSystemDeletion : FoundationEssentials.Messaging.IMessage
    {
        /// <summary>
        /// Gets or sets the system namespace.
        /// </summary>
        /// <value>
        /// The system namespace.
        /// </value>
        public string SystemNamespace { get; set; }
    }
}
