/*
 * Presents one rule cell whose rule type steps through a fixed cycle each time its command fires.
 * TempValue starts as the model's Value and is advanced locally on each change. The new value is
 * then sent to the editor context as a property change on the model. The cell stays in an editing
 * state until the model reports that its Value changed, which copies the confirmed value back into
 * TempValue and clears the flag. Whether the cell is enabled is set from outside through
 * IsEnabled.
 */
#region Using Directives

using System.ComponentModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.MVVM;

#endregion

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class RuleTableCellViewModel : RulesTableModelViewModel
    {
        #region Fields

        private bool isEnabled = true;

        #endregion

        #region Constructor

        /// <summary>
        /// The cell is both the wrapped model and the source of the value that is cycled, and
        /// ruleTable is the owning table view model.
        /// </summary>
        public RuleTableCellViewModel(Cell cell, IViewFrame viewFrame, RulesTableViewModel ruleTable)
            : base(cell, viewFrame, ruleTable)
        {
            // OnInitialize is virtual and called from here. An override therefore runs before any
            // derived constructor body has run.
            this.Initialize();
        }

        private void Initialize()
        {
            this.ChangeValueCommand = new RelayCommand<string>(this.ChangeValue);
            this.OnInitialize();
        }

        #endregion

        protected virtual void OnInitialize()
        {
            // Seeds the working value from the model, so the first change cycles on from the
            // stored rule type.
            this.TempValue = this.Value;             
        }

        public string Binding { get; protected set; }
        public new Cell Model
        {
            get { return (Cell)base.Model; }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                this.isEnabled = value;
                this.RaiseViewModelPropertyChanged("IsEnabled");
            }
        }

        [RaisePropertyChanged]
        public bool IsEmpty { get; set; }

        [RaisePropertyChanged]
        public bool IsEditing { get; set; }

        public Column Column { get; set; }

        /// <summary>
        /// Reads straight through to the model, so it always reflects the stored value rather than
        /// the pending TempValue.
        /// </summary>
        public virtual RuleType Value
        {
            get { return Model.Value; }
        }

        [RaisePropertyChanged]
        public RuleType TempValue { get; set; }

        public void ChangeValue(string value)
        {
            // A change is dropped while an earlier one is still waiting for the model to confirm
            // it, and on empty cells.
            if (this.IsEditing || this.IsEmpty)
            {
                return;
            }
            this.ProcessChangeValue();
        }

        protected virtual void ProcessChangeValue()
        {
            this.SetNextValue();
            // This is set before the context call. If the model raises its Value change
            // synchronously, OnModelPropertyChanged clears the flag again. Setting the flag
            // afterwards would leave IsEditing true, and every later ChangeValue would be ignored.
            this.IsEditing = true;
            this.Context.SetProperty(this.Model, "Value", this.TempValue);
        }

        protected void SetNextTwoStateValue()
        {
            // Toggles between Visible and Hidden. Any other current value also becomes Visible.
            this.TempValue = this.TempValue == RuleType.Visible ? RuleType.Hidden : RuleType.Visible;
        }

        protected void SetNextValue()
        {
            // Cycles Hidden → ReadOnly → Visible → Hidden. For example, ReadOnly becomes Visible,
            // and any value not listed, Visible included, becomes Hidden.
            switch (this.TempValue)
            {
                case RuleType.Hidden:
                    this.TempValue = RuleType.ReadOnly;
                    break;
                case RuleType.ReadOnly:
                    this.TempValue = RuleType.Visible;
                    break;
                default:
                    this.TempValue = RuleType.Hidden;
                    break;
            }
        }

        [RaisePropertyChanged]
        public RelayCommand<string> ChangeValueCommand { get; set; }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to the model's Value ends the pending edit and replaces the working value
            // with the stored one, whatever caused the change.
            if (e.PropertyName == "Value")
            {
                this.IsEditing = false;
                this.TempValue = ((Cell)sender).Value;
            }
 
            base.OnModelPropertyChanged(sender, e);
        }
    }
}
