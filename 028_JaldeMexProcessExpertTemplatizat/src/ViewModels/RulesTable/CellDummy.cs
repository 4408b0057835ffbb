/*
 * Provides a concrete Cell that adds no members and can be created with no arguments.
 */
using JaldeMex.ProcessExpert.Data.Contract.Identifier;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Presentation.Contract.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class CellDummy : Cell
    {
        public CellDummy()
        { }
    }
}
