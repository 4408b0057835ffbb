/*
 * Wraps any cell object so a row can keep its cells in MapperCells under one type. The container
 * has no model of its own, and on cleanup it disposes its cell when that cell implements
 * IDisposable.
 */
using System;
using JaldeMex.ProcessExpert.Data.Contract.Identifier;
using JaldeMex.ProcessExpert.Presentation.Contract.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class RuleTableCellContainerViewModel : RulesTableModelViewModel
    {
        /// <summary>
        /// Typed as object so any kind of cell view model can be held.
        /// </summary>
        private object cell;
        [RaisePropertyChanged]
        public object Cell
        {
            get
            {
                return cell;
            }
            set
            {
                if (cell != value)
                {
                    cell = value;
                    RaiseViewModelPropertyChanged("Cell");
                }
            }

        }
        /// <summary>
        /// Null is passed as the model because the container only carries the child cell.
        /// </summary>
        public RuleTableCellContainerViewModel(object child, IViewFrame viewFrame, RulesTableViewModel ruleTable) : base(null, viewFrame, ruleTable)
        {
            Cell = child;
        }

        protected override void CleanUpmanagedResources()
        {
            // Cells that are not IDisposable are simply released with the container.
            var disposable = Cell as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
            base.CleanUpmanagedResources();
        }
    }
}
