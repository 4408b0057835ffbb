namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Controls;

    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Settings.ViewModels;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.Utilities.Extensions;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    /// <summary>
    /// User Settings ViewModel.
    /// </summary>
    public class UserSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// PhysicalModelLevel To LevelStyle ViewModel Mapping Dictionary
        /// </summary>
        private Dictionary<PhysicalModelLevel, LevelStyleViewModel> physicalModelToLevelStyleMap = new Dictionary<PhysicalModelLevel, LevelStyleViewModel>();

        /// <summary>
        /// A collection of Level Setting viewmodels
        /// </summary>
        private List<SettingViewModel> levelSettingsViewModels = new List<SettingViewModel>();

        /// <summary>
        /// The selected level setting
        /// </summary>
        private LevelSettingViewModel selectedLevelSetting;

        /// <summary>
        /// A collection of settings view model
        /// </summary>
        private List<SettingViewModel> settings;

        /// <summary>
        /// A collection of LevelStyle view model
        /// </summary>
        private List<LevelStyleViewModel> levelStyleViewModels;

        /// <summary>
        /// SelectionChanged eventHandler for Level Setting TreeView
        /// </summary>
        private RelayCommand<SelectionChangedEventArgs> levelSettingSelectionChangedCommand;

        /// <summary>
        /// Gets or sets the settings.
        /// </summary>
        /// <value>The settings.</value>
        public List<SettingViewModel> Settings
        {
            get
            {
                return this.settings;
            }

            private set
            {
                this.settings = value;
                this.RaiseViewModelPropertyChanged(() => this.Settings);
            }
        }

        /// <summary>
        /// Gets or sets the level style view models.
        /// </summary>
        /// <value>The level style view models.</value>
        public List<LevelStyleViewModel> LevelStyleViewModels
        {
            get
            {
                return this.levelStyleViewModels;
            }

            private set
            {
                this.levelStyleViewModels = value;
                this.RaiseViewModelPropertyChanged(() => this.LevelStyleViewModels);
            }
        }

        /// <summary>
        /// Gets or sets the selected level setting.
        /// </summary>
        /// <value>The selected level setting.</value>
        public SettingViewModel SelectedLevelSetting
        {
            get { return this.selectedLevelSetting; }

            set
            {
                // Only LevelSettingViewModel instances are accepted. Category nodes and null are
                // dropped silently, so the tree cannot select a category as the current level.
                if (value as LevelSettingViewModel != null && this.selectedLevelSetting != value)
                {
                    this.selectedLevelSetting = value as LevelSettingViewModel;
                    this.RaiseViewModelPropertyChanged(() => this.SelectedLevelSetting);
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectionChanged event for the Level Setting TreeView.
        /// </summary>
        /// <value>
        /// The level setting selection changed command.
        /// </value>
        public RelayCommand<SelectionChangedEventArgs> LevelSettingSelectionChangedCommand
        {
            get
            {
                return this.levelSettingSelectionChangedCommand;
            }

            set
            {
                this.levelSettingSelectionChangedCommand = value;
                this.RaiseViewModelPropertyChanged(() => this.LevelSettingSelectionChangedCommand);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettingsViewModel" /> class.
        /// </summary>
        /// <param name="model">User settings model.</param>
        /// <param name="frame">The frame.</param>
        public UserSettingsViewModel(object model, IViewFrame frame) 
            : base(model, frame)
        {
            this.LevelSettingSelectionChangedCommand = new RelayCommand<SelectionChangedEventArgs>(ExecuteLevelSettingSelectionChangedCommand);
        }

        /// <summary>
        /// Loads the user settings.
        /// </summary>
        public void LoadData()
        {
            // Level styles must be loaded first: selecting the first level setting can raise
            // IsSettingSelected, and OnLevelSettingSelected then looks its style up in the map.
            this.LoadLevelStyles();
            // Calling LoadData a second time adds every enum value to the map again, and
            // Dictionary.Add throws on a duplicate key.
            this.LoadUserSettings();
        }

        /// <summary>
        /// Loads the user settings.
        /// </summary>
        private void LoadUserSettings()
        {
            // The cast throws if the model passed to the constructor is not a UserSettings.
            var applicationUserSettings = (UserSettings)this.Model;

            this.Settings = new List<SettingViewModel>();

            // Sub-category Appearance
            var appearanceCategory = new SettingViewModel(this.Frame) { Category = TextResources.SWAppearance };

            var levelNo = 1;

            this.levelSettingsViewModels = new List<SettingViewModel>();

            // Level numbers start at 1 and follow the order of PhysicalLevels. The third entry
            // gets LevelId 3 and a name made of the level text, " 3" and " :".
            foreach (var levelSetting in applicationUserSettings.PhysicalLevels.Select((PhysicalLevel physicalLevel) => this.Frame.ViewModelFactory.CreateViewModel<LevelSettingViewModel, PhysicalLevel>(physicalLevel, this.Frame)))
            {
                levelSetting.LevelName = TextResources.SWLevel + " " + levelNo.ToString() + " :";
                levelSetting.LevelId = levelNo;
                // These handlers are removed again in CleanUpmanagedResources, so the level
                // settings do not keep this view model alive.
                levelSetting.IsSettingSelected += this.OnLevelSettingSelected;
                levelSetting.PhysicalModelLevelChanged += this.OnLevelSettingPhysicalModelLevelChanged;
                this.levelSettingsViewModels.Add(levelSetting);
                levelNo++;
            }

            // With no physical levels this is null, and the SelectedLevelSetting setter ignores
            // null, so the previous selection stays.
            this.SelectedLevelSetting = this.levelSettingsViewModels.FirstOrDefault();
  
            appearanceCategory.AddChildSettings(this.levelSettingsViewModels);
            this.Settings.Add(appearanceCategory);
        }

        /// <summary>
        /// Loads the level styles
        /// </summary>
        private void LoadLevelStyles()
        {
            this.LevelStyleViewModels = new List<LevelStyleViewModel>();
            // One style view model per PhysicalModelLevel value. Two enum names with the same
            // value would make the map Add throw.
            foreach (var levelStyleViewmodel in Enum.GetValues(typeof(PhysicalModelLevel)).Cast<object>().Select((object enumValue) => new LevelStyleViewModel((PhysicalModelLevel)enumValue)))
            {
                levelStyleViewmodel.LevelStyleSelected += this.OnLevelStyleSelected;
                this.LevelStyleViewModels.Add(levelStyleViewmodel);
                // The map lets a level setting find its style in one lookup, without scanning the
                // list.
                this.physicalModelToLevelStyleMap.Add(levelStyleViewmodel.PhysicalModelLevel, levelStyleViewmodel);
            }
        }

        /// <summary>
        /// Occurs when [physical model changed]
        /// </summary>
        public event EventHandler<PhysicalModelChangedEventArgs> PhysicalModelChanged;

        /// <summary>
        /// When the Physical Model Level is changed call this method.
        /// This then raise the PhysicalModelChanged Event
        /// </summary>
        /// <param name="levelId">ID of the level</param>
        /// <param name="physicalModelLevel">Physical model level</param>
        private void OnPhysicalModelChanged(int levelId, PhysicalModelLevel physicalModelLevel)
        {
            var eventArgs = new PhysicalModelChangedEventArgs { LevelId = levelId, PhysicalModelLevel = physicalModelLevel };
            // The field is passed by ref so the extension can read the current subscriber list
            // before it raises the event.
            eventArgs.RaiseEventWithCustomArgs(eventArgs, ref this.PhysicalModelChanged);
        }

        /// <summary>
        /// Called when Physical Model Level of the setting is changed
        /// </summary>
        /// <param name="sender">Thr sender object</param>
        /// <param name="e">EventArgs</param>
        private void OnLevelSettingPhysicalModelLevelChanged(object sender, System.EventArgs e)
        {
            // Only LevelSettingViewModel instances subscribe to this handler, so the cast holds.
            var levelSettingViewModel = (LevelSettingViewModel)sender;
            this.OnPhysicalModelChanged(levelSettingViewModel.LevelId, levelSettingViewModel.PhysicalModelLevel);
        }

        /// <summary>
        /// Called when LevelStyle is being selected
        /// </summary>
        /// <param name="sender">Thr sender object</param>
        /// <param name="e">EventArgs</param>
        private void OnLevelStyleSelected(object sender, System.EventArgs e)
        {
            var levelStyleViewmodel = (LevelStyleViewModel)sender;

            // Uncheck all the level styles except the newly selected one
            foreach (var levelStyle in this.LevelStyleViewModels.Where(item => item.PhysicalModelLevel != levelStyleViewmodel.PhysicalModelLevel))
            {
                levelStyle.IsSelected = false;
            }

            var levelSetting = this.SelectedLevelSetting as LevelSettingViewModel;

            // The value is only assigned when it differs. This avoids raising PhysicalModelChanged
            // again for a level that already has this style.
            if (levelSetting != null && levelSetting.PhysicalModelLevel != levelStyleViewmodel.PhysicalModelLevel)
            {
                this.selectedLevelSetting.PhysicalModelLevel = levelStyleViewmodel.PhysicalModelLevel;
            }
        }

        /// <summary>
        /// Called when Setting is being selected
        /// </summary>
        /// <param name="sender">Thr sender object</param>
        /// <param name="e">EventArgs</param>
        private void OnLevelSettingSelected(object sender, System.EventArgs e)
        {
            var levelSettingViewModel = (LevelSettingViewModel) sender;
          
            // Every style is cleared before the matching one is set, so exactly one stays
            // selected.
            foreach (var levelStyle in this.LevelStyleViewModels)
            {
                levelStyle.IsSelected = false;
            }

            // This throws KeyNotFoundException if the map has no entry for the level, for example
            // before LoadLevelStyles has run or after cleanup has set the map to null.
            this.physicalModelToLevelStyleMap[levelSettingViewModel.PhysicalModelLevel].IsSelected = true; 
        }

        /// <summary>
        /// Called when a TreeView has item Seletced
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        private static void ExecuteLevelSettingSelectionChangedCommand(SelectionChangedEventArgs eventArgs)
        {
            // Only the first added item is checked. Marking the event handled stops it before
            // later handlers see a non-selectable item.
            if (eventArgs.AddedItems.Count >= 1)
            {
                var viewModel = eventArgs.AddedItems[0] as SettingViewModel;
                if (viewModel != null)
                {
                    if (!viewModel.IsSelectable)
                    {
                        eventArgs.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            foreach (var levelStyle in this.LevelStyleViewModels)
            {
                levelStyle.LevelStyleSelected -= this.OnLevelStyleSelected;
            }

            foreach (var levelSetting in this.levelSettingsViewModels.OfType<LevelSettingViewModel>())
            {
                levelSetting.IsSettingSelected -= this.OnLevelSettingSelected;
                levelSetting.PhysicalModelLevelChanged -= this.OnLevelSettingPhysicalModelLevelChanged;
            }

            // The map is cleared and set to null, so any selection event that arrives after
            // cleanup fails at the lookup.
            this.physicalModelToLevelStyleMap.Clear();
            this.physicalModelToLevelStyleMap = null;

            // Settings holds only the category nodes. Whether disposing them also disposes their
            // child level settings depends on SettingViewModel.
            foreach (var viewModel in this.Settings)
            {
                viewModel.Dispose();
            }

            base.CleanUpmanagedResources();
        }
    }
}
