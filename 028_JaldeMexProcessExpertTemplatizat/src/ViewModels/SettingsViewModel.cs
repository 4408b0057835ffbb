/*
 * Backs a closable settings pane that edits the editor root's user settings through a property
 * grid. The grid gets a single property definition, FolderPerRow. This view model exposes that
 * value by reading the settings object and writing through the context's SetProperty. Change
 * notifications from the settings are re-raised under the same property name, so the grid
 * refreshes. The subscription is removed during cleanup.
 */
#region Using

using System.Collections.Generic;
using System.ComponentModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using Telerik.Windows.Controls.Data.PropertyGrid;

#endregion

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Class SettingsViewModel.
    /// </summary>
    /// <seealso cref="ToolExplorerViewModel" />
    public class SettingsViewModel : ToolExplorerViewModel
	{
        #region Properties

        /// <summary>
        /// Gets or sets the properties.
        /// </summary>
        /// <value>The properties.</value>
        [RaisePropertyChanged]
        public PropertyDefinitionCollection Properties
        {
            get => _mProperties;
            private set
            {
                if (_mProperties == value) return;
                _mProperties = value;
                RaiseViewModelPropertyChanged("Properties");
            }
        }
        private PropertyDefinitionCollection _mProperties;

        /// <summary>
        /// Gets or sets the folder per row.
        /// </summary>
        /// <value>The folder per row.</value>
        public int FolderPerRow
        {
            // Reads straight from the shared settings object; no copy is kept here.
            get => settings.FolderPerRow;
            // The write goes through the context rather than the settings object; any
            // PropertyChanged the settings then raise is relayed by SettingsPropertyChanged.
            set => Context.SetProperty(settings, "FolderPerRow", value);
        }
        #endregion

        #region Private Variables

        /// <summary>
        /// The editor root's settings object, whose events this view model subscribes to for its
        /// whole lifetime.
        /// </summary>
        private readonly UserSettings settings;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsViewModel"/> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        public SettingsViewModel(IViewFrame frame)
            : base(frame)
        {
            ToolName = TextResources.SWSettings;
            AllowClose = true;
            // Context.Editor and its Root must already exist when the pane is built.
            settings = Context.Editor.Root.UserSettings;
            // Removed in CleanUpmanagedResources; without the removal, the settings object would
            // keep this view model reachable through the handler.
            settings.PropertyChanged += SettingsPropertyChanged;
            InitializeProperties();
        }

        private void InitializeProperties()
        {
            // The definitions go into a fresh collection that is assigned once, so Properties
            // changes a single time rather than once per definition.
            var pdc = new PropertyDefinitionCollection();
            foreach (var item in GetSettings())
            {
                pdc.Add(item);
            }

            Properties = pdc;
        }

        private static IEnumerable<PropertyDefinition> GetSettings()
        {
            // The definition's name matches the FolderPerRow property exposed above.
            var settings = new List<PropertyDefinition>
                               {
                                   new BasePropertyDefinition("FolderPerRow")
                                       {
                                            DisplayName = Strings.NodesPerBranch,
                                            GroupName = Strings.CategoryGeneral
                                       }
                               };
            return settings;
        }

        private void SettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raised under the settings' property name; for example, a FolderPerRow change on
            // the settings surfaces as this view model's FolderPerRow.
            RaiseViewModelPropertyChanged(e.PropertyName);
        }

        protected override void CleanUpmanagedResources()
        {
            // Unsubscribes before the base cleanup runs.
            settings.PropertyChanged -= SettingsPropertyChanged;
            base.CleanUpmanagedResources();
        }
    }
}
