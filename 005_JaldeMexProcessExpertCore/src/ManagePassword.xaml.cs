/*
 * User control for a password dialog that lists ManageOfflinePasswordViewModel entries, binds them
 * through itself as DataContext, and keeps its host window open until the entries pass checking.
 * The first constructor takes view models paired with IProtectData lists. When disabling
 * protection, each visible entry's password is verified against its protect data in the entry's
 * namespace; when enabling, each must hold a valid new password. The second constructor has no
 * protect data, so the button instead closes once any entry holds a password. Only CloseWindow
 * lets the window close.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using Microsoft.Win32;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Interaction logic for ManagePassword.xaml
    /// </summary>
    public partial class ManagePassword : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Chooses between verifying existing passwords (false) and requiring new ones (true) in
        /// the protect-data check.
        /// </summary>
        private bool isEnablePassword;
        /// <summary>
        /// Read by the window's Closing handler; it stays false until CloseWindow runs, so every
        /// other close attempt is cancelled.
        /// </summary>
        private bool canClose;
        /// <summary>
        /// Used to open a scope for each entry's namespace when verifying passwords against protect
        /// data.
        /// </summary>
        private IServiceHub currentServiceHub;
        /// <summary>
        /// Each pair links an entry's view model to its protect data; an empty list selects the
        /// offline path on button click.
        /// </summary>
        private List<Tuple<ManageOfflinePasswordViewModel, List<IProtectData>>> protectClasses;

        /// <summary>
        /// Gets the information shown about the protection change
        /// </summary>
        public string ChangeProtectionInfo { get; private set; }

        /// <summary>
        /// Gets or sets the View Model for Manage Passwords
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public ObservableCollection<ManageOfflinePasswordViewModel> ClassViewModel 
        {
            get
            {
                return this.classViewModel;
            }

            set
            {
                this.classViewModel = value;
                // Raised so bindings to ClassViewModel pick up a replaced collection.
                OnPropertyChanged("ClassViewModel");
            }
        }

        /// <summary>
        /// Event to notify the Property Changed 
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method to notify on Property Changed
        /// </summary>
        /// <param name="propertyName">Name of the Property </param>
        public void OnPropertyChanged(string propertyName)
        {
            // Raises only when a handler is attached, so the calls made inside the constructors
            // reach no listener.
            if (PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }
        
        [SuppressMessage(
            "Microsoft.Design",
            "CA1006:DoNotNestGenericTypesInMemberSignatures",
            Justification = "Reviewed. Suppression is OK here.")]
        private ObservableCollection<ManageOfflinePasswordViewModel> classViewModel =
        new ObservableCollection<ManageOfflinePasswordViewModel>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagePassword" /> class
        /// </summary>
        /// <param name="classes">List classes to manage passwords</param>
        /// <param name="isEnablePassword">Determines whether Password is Enabled or not</param>
        /// <param name="serviceHub">The ServiceHub containing execution context</param>
        public ManagePassword(List<Tuple<ManageOfflinePasswordViewModel, List<IProtectData>>> classes, bool isEnablePassword, IServiceHub serviceHub)
        {
            // Fills the collection before DataContext and InitializeComponent are set, so the
            // first binding pass already sees the visible entries.
            this.CreateViewModels(classes, isEnablePassword);
            this.DataContext = this;
            this.isEnablePassword = isEnablePassword;
            this.currentServiceHub = serviceHub;
            this.protectClasses = classes;
            // Example: isEnablePassword false puts "disable" in place of {0}.
            this.ChangeProtectionInfo = string.Format(
                CultureInfo.CurrentUICulture,
                "Provide the passwords for proceeding with {0} of Control Application and Facet Template Password Protection",
                isEnablePassword ? "enable" : "disable");

            this.InitializeComponent();
            // The host window is looked up once the control is loaded, and the Closing hook is
            // attached then.
            this.Loaded += this.OnWindowLoaded;
            this.canClose = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagePassword" /> class
        /// </summary>
        /// <param name="viewModels">List of View Models</param>
        /// <param name="changeProtectedInfo">Information to change the Protection</param>
        public ManagePassword(List<ManageOfflinePasswordViewModel> viewModels, string changeProtectedInfo)
        {
            foreach (var viewModel in viewModels)
            {
                this.classViewModel.Add(viewModel);
            }

            this.OnPropertyChanged("ClassViewModel");

            this.DataContext = this;
            this.isEnablePassword = true;
            // An empty protect list makes the button run the offline path, which needs only one
            // entry with a new password.
            this.protectClasses = new List<Tuple<ManageOfflinePasswordViewModel, List<IProtectData>>>();

            // Assign the new message.
            this.ChangeProtectionInfo = changeProtectedInfo;

            this.InitializeComponent();
            this.Loaded += this.OnWindowLoaded;
            this.canClose = false;
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this).Closing += this.OnWindowClosing;
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Cancels every close until canClose is true.
            e.Cancel = !this.canClose;
        }

        private void CreateViewModels(List<Tuple<ManageOfflinePasswordViewModel, List<IProtectData>>> classes, bool isEnablePassword)
        {
            // Remove hidden items.
            foreach (var data in classes)
            {
                // Hidden entries are left out of the displayed list but remain in protectClasses,
                // where the verify loop skips them.
                if (!data.Item1.IsHidden)
                {
                    this.classViewModel.Add(data.Item1);
                }
            }

            this.OnPropertyChanged("ClassViewModel");
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // Which check runs depends only on whether protect data was supplied, that is, on
            // which constructor built the control.
            if (this.protectClasses.Any())
            {
                this.VerifyProtectDataAndUpdateViewModel();
            } 
            else
            {
                this.ValidateOfflinePasswordAndUpdateViewModel();
            }
        }

        private void ValidateOfflinePasswordAndUpdateViewModel()
        {
            // Mark entries without a password as not verified.
            foreach (var viewModel in this.classViewModel)
            {
                // Entries still marked verified but with no NewPassword, such as ones never typed
                // into, are turned into failures here; entries already failing keep their own
                // state.
                if (viewModel.IsVerified && string.IsNullOrEmpty(viewModel.NewPassword))
                {
                    viewModel.IsVerified = false;
                    viewModel.ShowErrorIcon = true;

                    // Error message for not assigning any password
                    viewModel.PasswordError =
                        "Password must contain at least one uppercase letter, one lowercase letter, one number and one special character. \r\nMinimum length is 8 characters."
                        + "Maximum length is 16 characters.";
                }
            }

            // Closes when at least one entry is verified; for example, three entries with one
            // valid password still close the window, leaving the other two flagged.
            var isValidPassword = this.classViewModel.Any(x => x.IsVerified); // Checks if there is at least one valid entry of password.
            if (isValidPassword)
            {
                this.CloseWindow();
            }
        }

        private void VerifyProtectDataAndUpdateViewModel()
        {
            // Cleared by any visible entry that fails, including from inside the execution-scope
            // lambda below, which captures it.
            bool allVerified = true;
            var wrongPasswordCount = 0;
            foreach (var protectClass in this.protectClasses)
            {
                var viewModel = protectClass.Item1;

                // Don't process the hidden items.
                if (viewModel.IsHidden)
                {
                    continue;
                }

                // Disable mode checks the typed password against the stored protection of the
                // entry's namespace.
                if (!this.isEnablePassword)
                {
                    // The verification runs inside an execution context scope for the entry's
                    // namespace, built from the current context info.
                    this.currentServiceHub.CreateNewExecutionContextScope(viewModel.Namespace, SvcExecutionContext.Current.Info)
                    .ExecuteRequest(() =>
                    {
                        // Get password protect data in the namespace
                        var protectData = protectClass.Item2.FirstOrDefault();
                        // Without protect data, the entry keeps its IsVerified value and does not
                        // fail the check.
                        if (protectData != null)
                        {
                            // Verified with the raw Password and the entry's Key, not with
                            // NewPassword or OldPassword.
                            viewModel.IsVerified = protectData.VerifyPassword(viewModel.Password, viewModel.Key);
                            if (!viewModel.IsVerified)
                            {
                                allVerified = false;
                                viewModel.ShowErrorIcon = true;
                                wrongPasswordCount++;
                                viewModel.PasswordError =
                                   "Password provided is incorrect. Please provide the correct password.";
                            }
                            else
                            {
                                viewModel.PasswordError = null;
                            }
                        }
                    });
                }
                else
                {
                    // Flag to indicate if no password is entered in passwordBox.
                    var isNullPassword = viewModel.IsVerified && string.IsNullOrEmpty(viewModel.NewPassword);
                    // Enable mode fails an entry if the Password setter rejected its text or
                    // nothing valid was typed, so an untouched entry counts as failed.
                    if (!viewModel.IsVerified || isNullPassword)
                    {
                        allVerified = false;
                        viewModel.IsVerified = false;
                        viewModel.ShowErrorIcon = true;
                        wrongPasswordCount++;

                        // Error message for not assigning any password
                        viewModel.PasswordError =
                        "Password must contain at least one uppercase letter, one lowercase letter, one number and one special character. \r\nMinimum length is 8 characters."
                        + "Maximum length is 16 characters.";
                    }
                    else
                    {
                        viewModel.PasswordError = string.Empty;
                    }
                }
            }

            // The window closes only when every visible entry passed; otherwise it stays open with
            // the failed entries flagged.
            if (allVerified)
            {
                this.CloseWindow();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK here")]
        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void CloseWindow()
        {
            var window = Window.GetWindow(this);
            // With no host window nothing closes, and canClose stays false.
            if (window != null)
            {
                // Set before Close so that OnWindowClosing lets this close through.
                this.canClose = true;
                window.Close();
            }
        }
    }
}
