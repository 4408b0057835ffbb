/*
 * Keeps the column's CurrentMember in step with its model: the constructor seeds it from the
 * column, and UpdateMember swaps in the model's current member and passes the old and new entity
 * ids to the rules table, which moves the rows' cells.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public partial class RuleTableColumnViewModel
    {
        public RuleTableColumnViewModel(Column column, IViewFrame viewFrame, RulesTableViewModel ruleTable)
            : base(column, viewFrame, ruleTable)
        {
            this.CurrentMember = column.Member;
        }

        /// <summary>
        /// The column now shows another member: the rows move their cells to it.
        /// </summary>
        private void UpdateMember()
        {
            var oldMember = (Entity)this.CurrentMember;
            this.CurrentMember = this.Model.Member;
            // A column with no previous member reports 0 as the old id; the new member is cast and
            // dereferenced without a null check.
            this.RulesTableViewModel.UpdateColumnMember(this, oldMember == null ? 0 : oldMember.UId.Id, ((Entity)this.CurrentMember).UId.Id);
            this.RaiseViewModelPropertyChanged("Identifier");
        }
    }
}
