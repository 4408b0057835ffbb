/*
 * Turns a changing collection of RuleTableColumnViewModel into DataGridRuleColumn objects for a
 * RuleTable, each built by the table's ColumnBinder. Every column created is recorded in mapper
 * under its source view model and removed again when that item is deleted. Once initialization
 * finishes, the table receives the adapted collection through InitializeColumns.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class RulesTableColumnsAdapter : CollectionAdapter<RuleTableColumnViewModel, DataGridRuleColumn>
    {
        private readonly RuleTable table;
        /// <summary>
        /// Maps each source column view model to the grid column built for it.
        /// </summary>
        private readonly Dictionary<object, System.Windows.Controls.DataGridColumn> mapper = new Dictionary<object, System.Windows.Controls.DataGridColumn>();
        public RulesTableColumnsAdapter(RuleTable ruleTable, IViewFrame frame, INotifyCollectionChanged enumerable)
             : base(frame, enumerable)
        {
            table = ruleTable;
            // Initialize does nothing while table is null, so if it runs before table is assigned,
            // this call is the one that sets up the collection.
            Initialize();
        }

        protected sealed override void Initialize()
        {
            if (table != null)
            {
                base.Initialize();
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Runs after the base has built the columns, so InitializeColumns receives the filled
            // collection.
            table.InitializeColumns(Collection);
        }
        protected override DataGridRuleColumn CreateViewModel(object model)
        {
            // The cast throws if the collection holds something other than a
            // RuleTableColumnViewModel; a null result from NewColumn is returned without being
            // recorded.
            var viewModel = table.ColumnBinder.NewColumn((RuleTableColumnViewModel) model);
            if (viewModel == null) return null;
            // Dictionary.Add throws if the same source item is adapted twice.
            mapper.Add(model, viewModel);
            return viewModel;
        }

        protected override void OnDeleteChild(object item)
        {
            // Dictionary.Remove on an item with no entry, such as one NewColumn returned null for,
            // just returns false.
            mapper.Remove(item);
        }

        protected override void CleanUpmanagedResources()
        {
            mapper.Clear();
            base.CleanUpmanagedResources();
        }
    }
}
