/*
 * Provides a concrete Row with no members; RuleTableRowBindingViewModel passes one as the model of
 * its implicit binding rows.
 */
using JaldeMex.ProcessExpert.Data.Contract.Identifier;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Presentation.Contract.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class RowDummy : Row
    {
        public RowDummy()
        { }
    }
}
