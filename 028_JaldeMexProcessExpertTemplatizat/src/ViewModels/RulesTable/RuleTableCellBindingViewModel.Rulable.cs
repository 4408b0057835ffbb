using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public partial class RuleTableCellBindingViewModel
    {
        /// <summary>
        /// A cell that shows the rule a ruleable (a column's member) holds under a property name,
        /// rather than a cell of the table.
        /// </summary>
        public RuleTableCellBindingViewModel(IRuleable rulable, string binding, IViewFrame viewFrame, RulesTableViewModel ruleTable)
            : base(null, viewFrame, ruleTable)
        {
            this.Binding = binding;
            this.UpdateRulable(rulable);
        }

        /// <summary>
        /// The cell now shows the rule of another ruleable.
        /// </summary>
        public void UpdateRulable(IRuleable rulable)
        {
            this.rulableModel = rulable;
            this.TempValue = this.Value;
        }
    }
}
