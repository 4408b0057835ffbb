/*
 * Creates read-only columns for the rules table grid, resolving their header template and styles
 * by resource key through TemplatizationContext. NewHeaderColumn gives the identifier column,
 * NewColumn gives one column per rule column view model, and NewLastColumn gives a star-width
 * filler that takes the remaining width.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class RulesTableBinder
    {
        public TemplatizationContext Context { get; private set; }
        
        public RulesTableBinder(TemplatizationContext context)
        {
            Context = context;
        }

        public DataGridRuleColumn NewColumn(RuleTableColumnViewModel sender)
        {
            // Columns without a model member are not created, and callers receive null.
            if (sender.Model.Member == null)
                return null;

            var result = new DataGridRuleColumn
                             {
                                 IsReadOnly = true,
                                 Header = sender,
                                 HeaderTemplate = Context.GetResource<DataTemplate>("TwsDtHeaderColumn"),
                                 ContentStyle = Context.GetResource<Style>("RuleCellCheckStyle"),
                                 CellStyle = Context.GetResource<Style>("RuleRowCellSelector")
                             };
            // The column's Binding property follows sender's Binding property one way, so changes
            // in the view model update the column but not the reverse.
            BindingOperations.SetBinding(result, DataGridRuleColumn.BindingProperty, new Binding("Binding") { Source = sender, Mode = BindingMode.OneWay });
            return result;
        }

        public DataGridRuleColumn NewHeaderColumn()
        {
            // Unlike NewColumn, this column sets its Binding directly to "Identifier" and keeps a
            // minimum width of 69.
            return new DataGridRuleColumn
                       {
                           Binding = "Identifier",
                           IsReadOnly = true,
                           ContentStyle = Context.GetResource<Style>("RuleCellTextStyle"),
                           CellStyle = Context.GetResource<Style>("RuleRowCellSelector"),
                           MinWidth = 69
                       };
        }

        public DataGridRuleColumn NewLastColumn()
        {
            // A star width of 1 lets this column absorb the grid's remaining width after the other
            // columns.
            return new DataGridRuleColumn
            {
                IsReadOnly = true,
                Width = new DataGridLength(1, DataGridLengthUnitType.Star)
            };
        }

    }
}
