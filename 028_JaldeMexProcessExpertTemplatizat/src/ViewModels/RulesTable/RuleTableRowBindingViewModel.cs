/*
 * Implicit rule table row that has no real Row: it uses a RowDummy and shows a fixed identifier.
 * For each column it builds a RuleTableCellBindingViewModel that binds the column's member to this
 * row's binding property, wraps it in a container and stores it in MapperCells under the member
 * id. When a column changes member, the entry is re-keyed and its cell is pointed at the new
 * member. Cleanup disposes every container before the base clears the map.
 */
using JaldeMex.ProcessExpert.Data.Contract.Identifier;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Presentation.Contract.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class RuleTableRowBindingViewModel : RuleTableBaseRowViewModel
    {
        readonly string dummyIdentifier;
        readonly string bindingProperty;
        public string Binding
        {
            get
            {
                return bindingProperty;
            }
        }

        public override string Identifier
        {
            get
            {
                return dummyIdentifier;
            }
        }

        /// <summary>
        /// RowDummy keeps the base class's Row cast valid; IsImplicit is set to true so the row is
        /// marked as implicit.
        /// </summary>
        public RuleTableRowBindingViewModel(string identifier, string binding, ClientEssentials.UIFramework.IViewFrame viewFrame, RulesTableViewModel ruleTable) : base(new RowDummy(), viewFrame, ruleTable)
        {
            bindingProperty = binding;
            IsImplicit = true;
            dummyIdentifier = identifier;
        }
        public override void CreateContainerForCell(Column sender)
        {
            // Dictionary.Add throws if the column already has a cell in this row; UpdateCells is
            // the variant that checks first.
            MapperCells.Add(sender.Member.UId.Id ,new RuleTableCellContainerViewModel(new RuleTableCellBindingViewModel(sender.Member, bindingProperty, Frame, RulesTableViewModel), Frame, RulesTableViewModel));
        }

        public override void UpdatedColumnMember(RuleTableColumnViewModel sender, long oldMember, long newMember)
        {
            // The base re-keys first, so the lookup under newMember finds the moved container and
            // not a missing entry.
            base.UpdatedColumnMember(sender, oldMember, newMember);
            if (MapperCells.ContainsKey(newMember))
            {
                var cell = MapperCells[newMember].Cell as RuleTableCellBindingViewModel;
                // Containers holding another kind of cell are left unchanged.
                if (cell == null)
                {
                    return;
                }
                cell.UpdateRulable(sender.Model.Member);
            }
        }

        /// <summary>
        /// A null column is ignored and an existing entry is kept, so calling this again for the
        /// same column adds nothing.
        /// </summary>
        public void UpdateCells(Column sender)
        {
            if (sender != null && !MapperCells.ContainsKey(sender.Member.UId.Id))
            {
                MapperCells.Add(sender.Member.UId.Id ,new RuleTableCellContainerViewModel(new RuleTableCellBindingViewModel(sender.Member, bindingProperty, Frame, RulesTableViewModel), Frame, RulesTableViewModel));
            }
        }

        protected override void CleanUpmanagedResources()
        {
            // Disposing a container disposes its cell; base cleanup then only clears the emptied
            // references.
            foreach (var cell in MapperCells.Values)
            {
                cell.Dispose();
            }
            base.CleanUpmanagedResources();
        }
    }
}
