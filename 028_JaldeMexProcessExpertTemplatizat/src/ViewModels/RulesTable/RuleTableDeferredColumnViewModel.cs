/*
 * Column view model for a column whose member is handled through a DeferredExtension. The header
 * text is the extension's DisplayName, and the extension's callback raises Identifier changes so
 * the shown name follows it. The extension is disposed before the base cleanup.
 */
using JaldeMex.ProcessExpert.Data.Contract.Identifier;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class RuleTableDeferredColumnViewModel : RuleTableColumnViewModel
    {
        public override string Identifier
        {
            get
            {
                return DeferredExtension.DisplayName;
            }
        }

        public override bool IsDeferred
        {
            get
            {
                return true;
            }
        }

        public DeferredExtension DeferredExtension { get; private set; }

        public RuleTableDeferredColumnViewModel(Column column, ClientEssentials.UIFramework.IViewFrame viewFrame, RulesTableViewModel ruleTable) : base(column, viewFrame, ruleTable)
        {
            // The cast throws InvalidCastException if the column's member is not an Element; the
            // callback ignores its argument and only refreshes Identifier.
            DeferredExtension = new DeferredExtension((Element)column.Member, Context, (o) => { RaiseViewModelPropertyChanged("Identifier"); });
        }

        protected override void CleanUpmanagedResources()
        {
            DeferredExtension.Dispose();
            base.CleanUpmanagedResources();
        }
    }
}
