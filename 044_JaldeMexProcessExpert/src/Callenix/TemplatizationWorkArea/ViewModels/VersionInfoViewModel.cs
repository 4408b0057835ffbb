/*
 * Backs the save dialog by holding a "major.minor" version string and a change description. From
 * the content's current version it builds three candidates: the current version, the next minor
 * and the next major. Picking a save option, through OptionCommand or SelectedOption, copies one
 * candidate into Version and decides whether the user may edit it. YesCommand rejects a blank
 * description with a message and otherwise reports Yes to the dialog owner.
 */
namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;

    /// <summary>
    /// Version information view model class.
    /// </summary>
    public class VersionInfoViewModel : InteractiveViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// Placeholder version; Major and Minor split it into "?" and "?".
        /// </summary>
        private const string UndefinedVersion = "?.?";

        /// <summary>
        /// Starting from a two-part string lets Major and Minor split it safely before the
        /// constructor assigns the real version.
        /// </summary>
        private string version = UndefinedVersion;
        private string changeDescription = string.Empty;
        private SaveOption selectedOption;
        /// <summary>
        /// The order matters: index 0 is the current version, 1 the next minor and 2 the next
        /// major, as SaveOptionChanged reads them.
        /// </summary>
        private List<Version> versions;
        private Content target;
        private bool isAllowEdit;
        private RelayCommand<string> optionCommand;
        private readonly IModalDialogFeedback dialog;

        /// <summary>
        /// Initializes a new instance of the <see cref="VersionInfoViewModel"/> class.
        /// </summary>
        /// <param name="frame">Current view frame.</param>
        /// <param name="model">Current Model instance.</param>
        public VersionInfoViewModel(IViewFrame frame, Content model, IModalDialogFeedback dialogOwner)
            : base(frame)
        {
            // target has to be set before SetVersionOptions, which parses target.Version.
            this.target = model;
            this.Version = model.Version;

            this.SetVersionOptions();

            this.dialog = dialogOwner;
            this.OptionCommand = new RelayCommand<string>(this.ChangeOption);
            this.YesCommand = new RelayCommand<object>(this.Save);

            this.SetVersionOptions();
            // This goes through the setter, so when the value changes SaveOptionChanged resets
            // Version and IsAllowEdit. Save has no case of its own and falls to the default
            // branch.
            this.SelectedOption = SaveOption.Save;
        }

        /// <summary>
        /// Gets or sets a value indicating whether save display instruction check box in template mode.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsAllowEdit
        {
            get
            {
                return this.isAllowEdit;
            }
            private set
            {
                if (this.isAllowEdit != value)
                {
                    this.isAllowEdit = value;
                    this.RaiseViewModelPropertyChanged("IsAllowEdit");
                }
            }
        }

        [RaisePropertyChanged]
        public RelayCommand<string> OptionCommand
        {
            get
            {
                return this.optionCommand;
            }

            private set
            {
                if (this.optionCommand != value)
                {
                    this.optionCommand = value;
                    this.RaiseViewModelPropertyChanged("OptionCommand");
                }
            }
        }

        /// <summary>
        /// Gets the or sets Save command.
        /// </summary>
        public RelayCommand<object> YesCommand { get; private set; }

        /// <summary>
        /// Gets or sets Content Version.
        /// </summary>
        public string Version
        {
            get
            {
                return this.version;
            }

            set
            {
                // No equality check here, so every assignment raises change notices, including for
                // Major and Minor, which are derived from this string.
                this.version = value;
                this.RaiseViewModelPropertyChanged("Version");
                this.RaiseViewModelPropertyChanged("Minor");
                this.RaiseViewModelPropertyChanged("Major");
            }
        }

        /// <summary>
        /// Gets or sets the major version.
        /// </summary>
        public string Major
        {
            get
            {
                // For "3.4" this returns "3".
                return this.version.Split('.')[0];
            }

            set
            {
                // The setter replaces one part and rejoins through Version, so Major "5" on "3.4"
                // gives "5.4" and raises the notices.
                var vers = this.version.Split('.');
                vers[0] = value;
                this.Version = string.Join(".", vers);
            }
        }

        /// <summary>
        ///  Gets or sets the minor version.
        /// </summary>
        public string Minor
        {
            get
            {
                // Needs at least one dot; for "3.4" this returns "4".
                return this.version.Split('.')[1];
            }

            set
            {
                var vers = this.version.Split('.');
                vers[1] = value;
                this.Version = string.Join(".", vers);
            }
        }

        /// <summary>
        /// Gets or sets the content change description.
        /// </summary>
        public string ChangeDescription
        {
            get
            {
                return this.changeDescription;
            }

            set
            {
                if (this.changeDescription != value)
                {
                    this.changeDescription = value;
                    this.RaiseViewModelPropertyChanged("ChangeDescription");
                }
            }
        }

        /// <summary>
        /// Gets or sets selected option.
        /// </summary>
        public SaveOption SelectedOption
        {
            get
            {
                return this.selectedOption;
            }

            set
            {
                // Only a real change recomputes the version, so choosing the current option again
                // keeps any manual edits.
                if (selectedOption != value)
                {
                    this.selectedOption = value;
                    this.SaveOptionChanged();
                    this.RaiseViewModelPropertyChanged("SelectedOption");
                }
            }
        }

        /// <summary>
        /// Set Version options.
        /// </summary>
        private void SetVersionOptions()
        {
            // System.Version parses the content version, so "2.3" yields the candidates 2.3, 2.4
            // and 3.0.
            Version current = new Version(target.Version);

            this.versions = new List<Version>() { current };
            this.versions.Add(new Version(current.Major, current.Minor + 1));
            this.versions.Add(new Version(current.Major + 1, 0));
        }

        /// <summary>
        /// Change options command.
        /// </summary>
        /// <param name="type">Save option.</param>
        private void ChangeOption(string type)
        {
            SaveOption option;
            // If the string does not match an enum name, option keeps default(SaveOption).
            Enum.TryParse(type, out option);
            this.SelectedOption = option;
        }

        /// <summary>
        /// Change active combo box item.
        /// </summary>
        private void SaveOptionChanged()
        {
            switch (this.SelectedOption)
            {
                // A revision bumps the minor part, a new version bumps the major part and resets
                // minor to 0; both lock editing.
                case SaveOption.CreateRevision:
                    this.Version = this.versions[1] == null ? UndefinedVersion : this.versions[1].ToString();
                    this.IsAllowEdit = false;
                    break;
                case SaveOption.CreateVersion:
                    this.Version = this.versions[2] == null ? UndefinedVersion : this.versions[2].ToString();
                    this.IsAllowEdit = false;
                    break;
                // Only SaveVersion keeps the current number and allows the user to edit it.
                case SaveOption.SaveVersion:
                    this.Version = this.versions[0].ToString();
                    this.IsAllowEdit = true;
                    break;
                default:
                    this.Version = this.versions[0].ToString();
                    this.IsAllowEdit = false;
                    break;
            }
        }

        ////-- Commands

        /// <summary>
        /// Save content information.
        /// </summary>
        private void Save(object parameter)
        {
            // A blank or whitespace-only description shows a message titled like the dialog and
            // returns, leaving the dialog open.
            if (string.IsNullOrEmpty(this.ChangeDescription) || string.IsNullOrWhiteSpace(this.ChangeDescription))
            {
                string messageText = string.Format(CultureInfo.CurrentCulture, ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings.EmptyValueError, ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings.ChangeDescription);
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    this.Frame,
                    messageText,
                    (this.dialog as Resources.Views.Templatizer.SaveGenieDialog).Title,
                    this.IconResourceKey);
                return;
            }

            // Reporting Yes to the owner is what leads the container to copy Version and
            // ChangeDescription into its save command.
            this.dialog?.Invoked(MessageBoxResult.Yes);
        }

        /// <summary>
        /// Get help info.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Always gives the same help key, whatever item or context is passed in.
            return new HelpContext("GT.TemplatizeGenie", false, string.Empty);
        }

        /// <summary>
        /// Help info.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims every contextual help request, so GetHelpContext answers them all.
            return true;
        }
    }
}
