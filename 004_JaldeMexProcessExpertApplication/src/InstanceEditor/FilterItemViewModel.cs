/*
 * Holds one entry of the parameter filter list for data binding: the wrapped ParameterFilterItem
 * plus its tooltip, description and selection flag. Each property setter stores the new value and
 * raises a property-changed notification only when the value differs, so assigning the same value
 * twice notifies once. The two-argument constructor writes the backing fields directly, so it
 * raises no notifications, and it leaves ToolTip and Description null until they are set.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    /// <summary>
    /// Class which represents an individual filter item in the parameter filter UI
    /// </summary>
    public class FilterItemViewModel : ObservableViewModelBase
    {
        private ParameterFilterItem filterItem;
        private bool isselected;
        private string toolTip;
        private string description;

        public ParameterFilterItem FilterItem
        {
            get { return this.filterItem; }
            set
            {
                if (this.filterItem != value)
                {
                    this.filterItem = value;
                    RaiseViewModelPropertyChanged(() => this.FilterItem);
                }
            }
        }

        public string ToolTip
        {
            get { return this.toolTip; }
            set
            {
                // String != compares text by value, so assigning equal text raises no
                // notification.
                if (this.toolTip != value)
                {
                    this.toolTip = value;
                    RaiseViewModelPropertyChanged(() => this.ToolTip);
                }
            }
        }

        public string Description
        {
            get { return this.description; }
            set
            {
                if (this.description != value)
                {
                    this.description = value;
                    RaiseViewModelPropertyChanged(() => this.Description);
                }
            }
        }

        public bool IsSelected
        {
            get { return this.isselected; }
            set
            {
                // Re-selecting an already selected item raises no notification.
                if (this.isselected != value)
                {
                    this.isselected = value;
                    RaiseViewModelPropertyChanged(() => this.IsSelected);
                }
            }
        }

        /// <summary>
        /// Leaves every field at its default: no filter item, null texts and not selected.
        /// </summary>
        public FilterItemViewModel()
        {
        }

        /// <summary>
        /// Assigns the backing fields rather than the properties, so construction raises no change
        /// notifications, and a null item is kept as given.
        /// </summary>
        public FilterItemViewModel(ParameterFilterItem parameterFilterItem, bool selected)
        {
            this.filterItem = parameterFilterItem;
            this.isselected = selected;
        }
    }
}
