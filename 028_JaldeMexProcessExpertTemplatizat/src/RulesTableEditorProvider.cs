/*
 * Creates rules table view models: Column, Row and Cell models each get their own view model,
 * built with the view and the RulesTableViewModel passed as UI context; any other model gives
 * null.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public class RulesTableEditorProvider : ClientEssentials.UIFramework.DisposableViewModelFactoryExtension
    {
        /// <inheritdoc />
        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            var modelAsColumn = model as Templatization.Column;
            var modelAsRow = model as Templatization.Row;
            var modelAsCell = model as Templatization.Cell;
            // Direct cast, so a uicontext of another type throws before the model is checked; null
            // passes through as a null frame.
            var frame = (RulesTableViewModel)uicontext;

            if (modelAsColumn != null)
            {
                // A column whose Member is a DeferredPort, including any subclass since the test
                // uses is, gets the deferred column view model instead.
                if(!IsDeferred(modelAsColumn))
                    return new RuleTableColumnViewModel(modelAsColumn, view, frame);
                else
                    return new RuleTableDeferredColumnViewModel(modelAsColumn, view, frame);
            }
            if (modelAsRow != null)
            {
                return new RuleTableRowViewModel(modelAsRow, view, frame);
            }
            if (modelAsCell != null)
            {
                return new RuleTableCellViewModel(modelAsCell, view, frame);
            }
            return null;
        }

        private static bool IsDeferred(Templatization.Column column)
        {
            return column.Member is Templatization.DeferredPort;
        }

        /// <inheritdoc />
        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }

        /// <inheritdoc />
        public override bool IsSupported(Type modelObjType)
        {
            // Exact type matches, so subclasses of Column, Row or Cell are not accepted here even
            // though the as casts above would take them.
            return modelObjType == typeof(Templatization.Column) ||
                    modelObjType == typeof(Templatization.Row) ||
                    modelObjType == typeof(Templatization.Cell);
        }
    }
}
