/*
 * Wraps one selectable choice of an inspector attribute, and toggling it pushes the owner's
 * combined selection back to the attribute.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorAttributeValue : ObservableViewModelBase
    {
        #region Variables

        private readonly string value;

        private bool isSelected;

        #endregion

        #region Properties

        public InspectorAttributeViewModel Owner { get; set; }

        public string Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// Raises the change and notifies the owner even when the value is unchanged. Owner must be
        /// set before the first assignment, because the call on it would fail otherwise.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;
                this.RaiseViewModelPropertyChanged("IsSelected");
                this.Owner.UpdateAttributeFromList();
            }
        }
        #endregion

        #region Constructors

        public InspectorAttributeValue(string value)
        {
            this.value = value;
        }
        #endregion
    }
}
