/*
 * Cell view model that shows and toggles a RuleType property of a ruleable model, where the
 * property name comes from Binding. A click advances to the next two-state value, marks the cell
 * as editing and executes a command that writes TempValue to the model through Context. When the
 * model then raises a change for that same property, editing ends and TempValue is reloaded from
 * the model, so the shown value follows the model rather than the click.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Presentation.Contract.Input;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using System.ComponentModel;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public partial class RuleTableCellBindingViewModel : RuleTableCellViewModel
    {
        /// <summary>
        /// The model whose Binding-named property this cell reads and writes.
        /// </summary>
        private IRuleable rulableModel;

        /// <summary>
        /// Sealed so that the shown value always comes from the model itself, read by property name
        /// on each access.
        /// </summary>
        public sealed override RuleType Value
        {
            get
            {
                return rulableModel.GetValue<RuleType>(Binding);
            }
        }

        protected override void OnInitialize()
        {
            //This value is not editing, so doesnot set
        }

        /// <summary>
        /// Order matters: TempValue must be advanced before the command is built, since the command
        /// carries TempValue; IsEditing stays true until OnModelPropertyChanged sees the matching
        /// property change.
        /// </summary>
        protected override void ProcessChangeValue()
        {
            SetNextTwoStateValue();
            IsEditing = true;
            Context.Execute(GetValidCommand());
        }

        /// <summary>
        /// With Binding "Always" a Member model gets UpdateRuleableMemberProperty, which also
        /// carries the member's Owner, and any other model gets UpdateRuleableProperty; every other
        /// Binding uses a plain SetProperty on the model.
        /// </summary>
        private Command GetValidCommand()
        {
            if (Binding == "Always")
            {
                var member = rulableModel as Member;
                if (member == null)
                {
                    return new UpdateRuleableProperty { Ruleable = rulableModel, Property = Binding, Value = TempValue };
                }
                else
                {
                    return new UpdateRuleableMemberProperty { Element = member.Owner, Ruleable = rulableModel, Property = Binding, Value = TempValue };
                }
            }
            return new SetProperty { Target = rulableModel, Property = Binding, Value = TempValue };
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the bound property on this cell's own model ends editing; all other
            // notifications go straight to the base.
            if (sender.Equals(rulableModel) && (e.PropertyName == Binding))
            {
                IsEditing = false;
                TempValue = sender.GetValue<RuleType>(Binding);
            }
            base.OnModelPropertyChanged(sender, e);
        }
    }
}
