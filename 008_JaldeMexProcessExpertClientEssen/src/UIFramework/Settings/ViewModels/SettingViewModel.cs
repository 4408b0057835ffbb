namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Settings.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using JaldeMex.ProcessExpert.Utilities.Extensions;
    using ProcessExpert.ExceptionHandler;

    /// <summary>
    /// Model class for Setting
    /// </summary>
    public class SettingViewModel : ViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// The is selectable.
        /// </summary>
        private bool isselectable;

        /// <summary>
        /// The is selected.
        /// </summary>
        private bool isselected;

        /// <summary>
        /// The childrenSettings.
        /// </summary>
        private readonly List<SettingViewModel> childrenSettings = new List<SettingViewModel>();

        /// <summary>
        /// Event raised when the setting is the one selected
        /// </summary>
        public event EventHandler IsSettingSelected;

        /// <summary>
        /// Gets or sets a value indicating whether setting view model is Selectable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is Selectable; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelectable
        {
            get
            {
                return this.isselectable;
            }

            set
            {
                this.isselectable = value;
                this.RaiseViewModelPropertyChanged(() => this.IsSelectable);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether setting view model is Selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is Selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get
            {
                return this.isselected;
            }

            set
            {
                // Setting the current value again raises neither the change notification nor the
                // selection event.
                if (this.IsSelected != value)
                {
                    this.isselected = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsSelected);
                    // The event fires only on selection, not on deselection.
                    if (value == true)
                    {
                        this.OnIsSettingSelected();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets SettingViewModel level like Root, Child or Grand child.
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Gets or sets SettingViewModel category.
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets the Setting Children collection
        /// </summary>
        public ReadOnlyCollection<SettingViewModel> ChildrenSettings { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingViewModel"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="frame">
        /// The view frame.
        /// </param>
        public SettingViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
            this.ChildrenSettings = new ReadOnlyCollection<SettingViewModel>(this.childrenSettings);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingViewModel"/> class.
        /// </summary>
        /// <param name="frame">
        /// The view frame.
        /// </param>
        public SettingViewModel(IViewFrame frame)
            : base(null, frame)
        {
            this.ChildrenSettings = new ReadOnlyCollection<SettingViewModel>(this.childrenSettings);
        }

        /// <summary>
        /// Add a setting into the list
        /// </summary>
        /// <param name="childSetting">
        /// The child Setting.
        /// </param>
        public void AddChildSetting(SettingViewModel childSetting)
        {
            // A child's level is always its parent's level plus one, but grandchildren added
            // earlier keep their old levels when the child is later moved under another parent.
            childSetting.Level = this.Level + 1;
            this.childrenSettings.Add(childSetting);
        }

        /// <summary>
        /// Add a list of settings
        /// </summary>
        /// <param name="settings">The setting.</param>
        public void AddChildSettings(List<SettingViewModel> settings)
        {
            // Levels are set before the list is added, and duplicates are not checked, so a
            // setting already present is added again.
            foreach (SettingViewModel x in settings)
            {
                x.Level = this.Level + 1;
            }

            this.childrenSettings.AddRange(settings);
        }

        /// <summary>
        /// Remove a setting from the list
        /// </summary>
        /// <param name="childSetting">
        /// The child Setting.
        /// </param>
        /// <returns>
        /// Status of removing settings
        /// </returns>
        public bool RemoveChildSetting(SettingViewModel childSetting)
        {
            // Only a direct child is removed; the removed setting's level is left as it was.
            return this.childrenSettings.Remove(childSetting);
        }

        /// <summary>
        /// On is setting selected.
        /// </summary>
        private void OnIsSettingSelected()
        {
            if (this.IsSettingSelected != null)
            {
                this.IsSettingSelected.RaiseEventWithEventArgs(new EventArgs(), this);
            }
        }

        /// <summary>
        /// Dispose of managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Disposes the whole subtree depth first, children before their parent, and then this
            // instance through the base class.
            foreach (SettingViewModel s in this.ChildrenSettings)
            {
                this.DisposeSettings(s);
            }

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Disposes the settings.
        /// </summary>
        /// <param name="settingViewModel">
        /// Settingview model
        /// </param>
        private void DisposeSettings(SettingViewModel settingViewModel)
        {
            foreach (SettingViewModel s in settingViewModel.ChildrenSettings)
            {
                this.DisposeSettings(s);
            }

            settingViewModel.Dispose();
        }

        /// <summary>
        /// Gets the Help context for this provider.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        /// The help context
        /// </returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Every setting returns the same help context regardless of the item or invoke
            // context.
            return new HelpContext("AE.LayoutSettingsPane");
        }

        /// <summary>
        /// Determines whether this instance can handle the specified request for help.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle the specified request for help; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
