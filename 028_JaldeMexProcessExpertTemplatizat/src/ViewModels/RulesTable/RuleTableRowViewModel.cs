/*
 * Row of a rules table: a collection adapter builds one cell view model per Cell of the Row, and
 * each generated cell is registered by matching its index to a table column, enabling it from that
 * column's Always setting and storing it in MapperCells under the column member's id. Renaming
 * runs an UpdateTableRowIdentifier command, and a failure shows a blocking message and sets
 * CancelEditing. Cleanup disposes the adapter.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public class RuleTableRowViewModel : RuleTableBaseRowViewModel
    {
        #region Fields
        bool cancelEditing = false;
        #endregion
        #region Properties

        #region Cells

        [RaisePropertyChanged]
        public CollectionAdapter<Cell, RuleTableCellViewModel> Cells
        {
            get
            {
                return _Cells;
            }
            set
            {
                if (this._Cells != value)
                {
                    this._Cells = value;
                    this.RaiseViewModelPropertyChanged("Cells");
                }
            }
        }
        CollectionAdapter<Cell, RuleTableCellViewModel> _Cells;

        #endregion

        /// <summary>
        /// Set to true after a failed rename; nothing here sets it back, and every set raises the
        /// notification.
        /// </summary>
        public bool CancelEditing
        {
            get
            {
                return cancelEditing;
            }
            set
            {
                cancelEditing = value;
                this.RaiseViewModelPropertyChanged("CancelEditing");
            }
        }

        #endregion

        #region Con(Des)tructor

        public RuleTableRowViewModel(Row row, IViewFrame viewFrame, RulesTableViewModel ruleTable)
            : base(row, viewFrame, ruleTable)
        {
            this.ChangeIdentifierCommand = new RelayCommand<ChangeValueEventArgs>(this.ProcessUpdateIdentifier);
            // row.Cells must implement INotifyCollectionChanged or the cast throws;
            // CellsViewModelGenerated registers each cell view model as the adapter creates it.
            this.Cells = new CollectionAdapter<Cell, RuleTableCellViewModel>(viewFrame, (INotifyCollectionChanged)row.Cells, null, CellsViewModelGenerated);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// The cell may not exist yet, so the container can hold a null cell; RegisterCell later
        /// fills the Cell of the container it finds under the same member id.
        /// </summary>
        public override void CreateContainerForCell(Column sender)
        {
            RuleTableCellViewModel cellViewModel = this.Cells.Collection.FirstOrDefault(c => c.Column == sender);
            Helper.UpdateValue(this.MapperCells, sender.Member.UId.Id, new RuleTableCellContainerViewModel(cellViewModel, this.Frame, this.RulesTableViewModel));
        }
        #endregion
        #region Private Methods

        void CellsViewModelGenerated(ObservableViewModelBase sender, ViewModelGeneratedEventArgs e)
        {
            RegisterCell((RuleTableCellViewModel)sender);
        }

        void RegisterCell(RuleTableCellViewModel sender)
        {
            // The cell's index in the row picks the column, so the cell at index 2 maps to the
            // column at index 2; without a column the cell stays unregistered and enabled.
            Column column = this.RulesTableViewModel[this.Model.Cells.IndexOf(sender.Model)];
            if (column == null) return;
            sender.Column = column;

            //Cell is read only if the block column for which there is a corresponding cell is set to Always.
            sender.IsEnabled = (column.Member.Always == Core.Enums.RuleType.UserChecked) ? false : true;
            // An existing container gets the new cell in place, keeping anything bound to it;
            // otherwise a new container is stored under the member id.
            if (this.MapperCells.ContainsKey(column.Member.UId.Id))
                this.MapperCells[column.Member.UId.Id].Cell = sender;
            else
                Helper.UpdateValue(this.MapperCells, column.Member.UId.Id, new RuleTableCellContainerViewModel(sender, this.Frame, this.RulesTableViewModel));


        }

        void ProcessUpdateIdentifier(ChangeValueEventArgs e)
        {
            // e.NewValue is converted with ToString, so a null new value throws before the command
            // runs.
            this.Context.Execute(new UpdateTableRowIdentifier() { Table = this.RulesTableViewModel.RuleTable, Row = this.Model, Value = e.NewValue.ToString() },
                ProcessUpdateIdentifierResult);
        }

        void ProcessUpdateIdentifierResult(CommandInvocation invocation, params object[] parameters)
        {
            Result result = invocation.Result;
            // Success clears any earlier error; a failure sets ErrorIdentifier to its reason.
            ErrorIdentifier = invocation.Result.IsSuccess ? null : invocation.Result.ReasonForFailure;
            // A failure with an empty reason records no message and leaves CancelEditing
            // unchanged.
            if (!result.IsSuccess && !string.IsNullOrEmpty(ErrorIdentifier))
            {
                this.Context.ShowMessageBlockingAll(ErrorIdentifier, new MessageDialog()
                {
                    CommandHeader = TextResources.ActionRename,
                    AssociatedTargets = new System.Collections.Generic.List<object>() { Model }
                }, MessageBoxButton.OK, MessageBoxImage.Hand);
                this.CancelEditing = true;
            }
        }
        #endregion

        /// <summary>
        /// Drops the command and disposes the cell adapter before the base cleanup runs.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.ChangeIdentifierCommand = null;
            this.Cells.Dispose();
            base.CleanUpmanagedResources();
        }
    }
}
