/*
 * Drives a rules table editor. On startup it picks one of the aggregate's rule tables by table
 * type, wraps that table's columns and rows in collection adapters, puts fixed binding rows at the
 * top, and sets which cells are enabled from each column member's Always rule. Column additions
 * and deletions are copied into every row's cell containers through adapter events. Column drag
 * and drop is checked against the aggregate view model and carried out by running reorder commands
 * on the context, either on the interface block or on the table itself. Menu commands are rebuilt
 * at startup, on mode changes and on selection changes, and cleanup undoes every subscription.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Communication.Services;
using JaldeMex.ProcessExpert.Core.DomainObject;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.CommonResources;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.Commands;

#endregion

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    /// <summary>
    ///   ViewModel designed to handle the rules table view in the ABE
    /// </summary>
    public class RulesTableViewModel : ToolEditorViewModel, IViewModel, IDropHandler, IDragHandler, IFeedbackProvider, IContextualHelpProvider
    {
        #region Fields

        /// <summary>
        /// The rule table being edited. It is assigned in OnEditorStartup and is the source for
        /// both adapters.
        /// </summary>
        private Table ruleTable;
        private CollectionAdapter<Column, RuleTableColumnViewModel> columns;
        /// <summary>
        /// Fixed at construction. It chooses which aggregate rule table is used, the child editor
        /// name, the extra default row, the help topic and which rows depend on the Always rule.
        /// </summary>
        private readonly RuleTableType ruleTableType;
        private bool allowDragDrop;

        #endregion

        #region IViewModel Impl

        /// <summary>
        /// Gets the model.
        /// </summary>
        public object Model
        {
            get { return this.ruleTable; }
        }

        #endregion

        #region properties

        public CollectionAdapter<Column, RuleTableColumnViewModel> Columns
        {
            get { return this.columns; }
            private set
            {
                this.columns = value;
                this.RaiseViewModelPropertyChanged("Columns");
            }
        }

        [RaisePropertyChanged]
        public CollectionAdapter<Row, RuleTableBaseRowViewModel> Rows { get; private set; }

        /// <summary>
        /// Null until Registry has created the adapters. Only rule rows that are marked selected
        /// are counted, not other row types.
        /// </summary>
        public IEnumerable<RuleTableBaseRowViewModel> SelectedRows
        {
            get
            {
                if (Rows == null)
                {
                    return null;
                }
                return from r in Rows.Collection.OfType<RuleTableRowViewModel>()
                       where r.IsSelected
                       select r;
            }
        }

        [RaisePropertyChanged]
        public RulesTableBinder Binder { get; private set; }

        [RaisePropertyChanged]
        public List<IContextMenuCommand> MenuCommands { get; private set; }

        public bool AllowDragDrop
        {
            get
            {
                return this.allowDragDrop;
            }
            set
            {
                if (this.allowDragDrop != value)
                {
                    this.allowDragDrop = value;
                    this.RaiseViewModelPropertyChanged("AllowDragDrop");
                }
            }
        }

        public RuleTableType RuleTableType
        {
            get
            {
                return this.ruleTableType;
            }
        }

        public Table RuleTable
        {
            get
            {
                return this.ruleTable;
            }
            set
            {
                this.ruleTable = value;
            }
        }

        #endregion

        #region Constructor

        public RulesTableViewModel(IViewFrame viewFrame, RuleTableType type)
            : base(viewFrame)
        {
            // The tool stays busy from construction until Registry has built the adapters and the
            // default rows.
            this.IsToolBusy = true;
            this.ruleTableType = type;
            // The binder is given the editor context, so the context must already be available
            // from the frame at this point.
            this.Binder = new RulesTableBinder(this.Context);

            if (type == RuleTableType.Template)
            {
                this.Context.Editor.ChildEditorName = "ElementRulesEditorViewModel";
            }
            else
            {
                this.Context.Editor.ChildEditorName = "InterfaceRulesEditorViewModel";
            }
        }

        /// <summary>
        /// It is called when a model is assigned.
        /// </summary>
        public override void OnEditorStartup()
        {
            // An Interface table uses the aggregate's first rule table and a Template table uses
            // the second. For any other type RuleTable keeps its current value.
            switch (ruleTableType)
            {
                case RuleTableType.Interface:
                    this.RuleTable = this.Context.Editor.Aggregate.Rules[0];
                    break;

                case RuleTableType.Template:
                    this.RuleTable = this.Context.Editor.Aggregate.Rules[1];
                    break;
            }

            base.OnEditorStartup();

            // Runs after the base startup, once RuleTable has been set, because the adapters are
            // built over its Columns and Rows collections.
            this.Registry();
        }

        #endregion

        #region Registry

        private void Registry()
        {
            // LockLoader is static, so table loading is serialized across all instances of this
            // view model, not only within one.
            lock (LockLoader)
            {
                // The table's column collection must implement INotifyCollectionChanged. The cast
                // throws otherwise.
                this.Columns = new CollectionAdapter<Column, RuleTableColumnViewModel>(this.Frame, (INotifyCollectionChanged)this.ruleTable.Columns, this.GetViewModelArguments);
                this.Columns.ViewModelGeneratedEventHandler += this.ColumnViewModelGeneratedEventHandler;
                this.Columns.ItemDeleted += this.OnColumnsDeleted;

                
                // Rows are created after Columns. The handler for new columns walks
                // Rows.Collection, and AddDefaultRules needs both collections.
                Rows = new CollectionAdapter<Row, RuleTableBaseRowViewModel>(Frame, (INotifyCollectionChanged)ruleTable.Rows, GetViewModelArguments) { IgnoreIndex = true };
                Rows.ViewModelGeneratedEventHandler += RowsViewModelGeneratedEventHandler;

                this.AddDefaultRules();

                // Only rows that depend on the Always rule are updated. This sets the initial
                // enabled state of their cells from each column member.
                this.UpdateCellsState(this.GetAlwaysDependencyRows());

                this.IsToolBusy = false;

                this.UpdateMenu();
            }
        }
        
        #endregion

        #region DefaultRules

        public override void OnEditorModeChange()
        {
            this.UpdateMenu();
        }

        /// <summary>
        /// Creates a new rule.
        /// </summary>
        public void CreateNewRule()
        {
            // The new rule is created through a command executed by the context rather than by
            // editing RuleTable directly.
            this.Context.Execute(new CreateRule() { Target = this.RuleTable });
        }

        private void AddDefaultRules()
        {
            // The list is reversed and each row is then inserted at index 0, so the rows end up in
            // their original order above any existing rules. For example, [Always, Default]
            // becomes [Default, Always], and inserting Default and then Always gives Always,
            // Default, existing rows.
            var rows = this.GetDummyRowsViewModels();
            rows.Reverse();

            foreach (var row in rows)
            {
                for (int i = 0; i <= this.Columns.Collection.Count - 1; i++)
                {
                    // Each default row gets a cell for every column that already exists before it
                    // is added. Columns added later reach it through
                    // ColumnViewModelGeneratedEventHandler.
                    row.UpdateCells(this.Columns.Collection[i].Model);
                }

                if (this.Rows.Collection.Count == 0)
                {
                    Rows.TryAddChild(row);
                }
                else
                {
                    Rows.TryInsertChild(0, row);
                }
            }
        }

        #endregion

        #region ViewModel Life Cycle

        /// <summary>
        /// Handle rows view creation.
        /// </summary>
        private void RowsViewModelGeneratedEventHandler(ObservableViewModelBase sender, ViewModelGeneratedEventArgs e)
        {
            // A newly generated row has its cells' enabled state set straight away. This assumes
            // every generated row is a RuleTableRowViewModel, because the cast throws otherwise.
            this.UpdateCellsState(
                new List<RuleTableRowViewModel>()
                {
                    (RuleTableRowViewModel)sender
                });
        }

        /// <summary>
        /// Updates the cell state for a given rulable. 
        /// </summary>
        public void UpdateRowsCellState(IRuleable rulable)
        {
            // Limits the update to the rows that depend on the Always rule for this table type.
            UpdateRowsCellState(rulable, this.GetAlwaysDependencyRows());
        }

        /// <summary>
        /// Updates the cell state for a given rulable.
        /// </summary>
        public static void UpdateRowsCellState(IRuleable rulable, IEnumerable<RuleTableBaseRowViewModel> collection)
        {
            // Rows without a cell container for this member are skipped. A container without a
            // cell is left alone.
            foreach (var row in collection)
            {
                if (!row.MapperCells.ContainsKey(rulable.UId.Id))
                {
                    continue;
                }

                var container = row.MapperCells[rulable.UId.Id];
                if (container.Cell != null)
                {
                    ((RuleTableCellViewModel)container.Cell).IsEnabled = rulable.Always != RuleType.Visible;
                }
            }
        }

        public void UpdateCellsState(IEnumerable<RuleTableBaseRowViewModel> collection)
        {
            // The rows are turned into a list once, because they are enumerated again for each
            // column. A LINQ query from GetAlwaysDependencyRows would otherwise be evaluated again
            // for every column.
            var ruleRows = collection as IList<RuleTableBaseRowViewModel> ?? collection.ToList();
            foreach (var column in this.Columns.Collection)
            {
                UpdateRowsCellState(column.Model.Member, ruleRows);
            }
        }

        /// <summary>
        /// Passes a column's member change from oldMember to newMember on to every row, so each row
        /// can update its cells for that column.
        /// </summary>
        public void UpdateColumnMember(RuleTableColumnViewModel sender, long oldMember, long newMember)
        {
            foreach (var row in this.Rows.Collection)
            {
                row.UpdatedColumnMember(sender, oldMember, newMember);
            }
        }

        private void ColumnViewModelGeneratedEventHandler(ObservableViewModelBase sender, ViewModelGeneratedEventArgs e)
        {
            // Every row gets a container for the new column's cells.
            var columnModel = (Column)((ViewModelBase)sender).Model;

            foreach (var row in this.Rows.Collection)
            {
                row.CreateContainerForCell(columnModel);
            }
        }

        /// <summary>
        /// Handle columns deleted event.
        /// </summary>
        private void OnColumnsDeleted(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For each removed column view model, every row drops its cells for that column before
            // the view model is disposed. The removed items must be view models that implement
            // IDisposable, because the casts throw otherwise.
            foreach (var item in e.OldItems)
            {
                var columnModel = (Column)((ViewModelBase)item).Model;

                foreach (var row in this.Rows.Collection)
                {
                    row.UnregisterCell(columnModel);
                }
                ((IDisposable)item).Dispose();
            }
        }
        #endregion

        #region IDropHandler Impl

        /// <summary>
        /// Invoked when the drop operation is finished.
        /// </summary>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            var columnSource = (RuleTableColumnViewModel)dragDropInformation.DragSource;
            var columnDestination = (RuleTableColumnViewModel)dragDropInformation.DropTarget;

            // When the edited aggregate is an interface, the columns stand for block members, so
            // the reorder is applied to the block and not to the table.
            var interfaz = this.Context.Aggregate as Interface;
            
            if (interfaz != null)
            {
                this.Context.Execute(new ReorderBlockMember()
                {
                    Block = (Block)(interfaz.Rules[0] == this.RuleTable ? interfaz.Elements[0] : interfaz.Elements[1]),
                    Target = columnSource.Model.Member,
                    Reference = (Member)columnDestination.Model.Member,
                    IsAfter = dragDropInformation.CurrentDropPosition == DragDropPosition.Bottom
                });
            }
            else
            {
                this.Context.Execute(new ReorderColumn()
                {
                    Table = this.RuleTable,
                    Target = columnDestination.Model,
                    Source = columnSource.Model,
                    IsAfter = dragDropInformation.CurrentDropPosition == DragDropPosition.Bottom
                });
            }
        }

        #endregion

        /// <summary>
        /// Supplies this table view model as the argument for the view models that both adapters
        /// generate.
        /// </summary>
        private object GetViewModelArguments(object sender)
        {
            return this;
        }

        protected virtual List<RuleTableRowBindingViewModel> GetDummyRowsViewModels()
        {
            // Every table gets the Always row first. A second fixed row follows, and which row
            // that is depends on the table type.
            var rows = new List<RuleTableRowBindingViewModel>()
            {
                new RuleTableRowBindingViewModel(Strings.Always, "Always", this.Frame, this)
            };

            switch (this.ruleTableType)
            {
                case RuleTableType.Interface:
                    rows.Add(new RuleTableRowBindingViewModel(Strings.LeftRight, "LeftRight", this.Frame, this));
                    break;
                case RuleTableType.Template:
                    rows.Add(new RuleTableRowBindingViewModel(Strings.Default, "Default", this.Frame, this));
                    break;
            }
            return rows;
        }

        public void SelectedRowsUpdated()
        {
            UpdateMenu();
        }
        
        /// <summary>
        /// In a Template table every row except the Always binding row depends on Always. In any
        /// other table only RuleTableRowViewModel rows are returned.
        /// </summary>
        private IEnumerable<RuleTableBaseRowViewModel> GetAlwaysDependencyRows()
        {
            if (this.ruleTableType == RuleTableType.Template)
            {
                return from r in this.Rows.Collection
                       where !(r is RuleTableRowBindingViewModel) || ((RuleTableRowBindingViewModel)r).Binding != "Always"
                       select r;
            }

            return this.Rows.Collection.OfType<RuleTableRowViewModel>();
        }

        /// <summary>
        /// Gets the column at the index
        /// </summary>
        public Column this[int index]
        {
            get
            {
                // Returns null for an index past the last column. For example, with 3 columns,
                // index 3 fails the test 2 < 3 and gives null.
                if (this.RuleTable.Columns.Count - 1 < index)
                {
                    return null;
                }
                return this.RuleTable.Columns[index];
            }
        }
    
        /// <summary>
        /// Gets a column view model related with an Element or GroupByMember in the rule table
        /// </summary>
        public RuleTableColumnViewModel this[IRulableViewModel ruleable]
        {
            get
            {
                // Matches by the column member equal to the given view model's model. The result
                // is null when no column wraps it.
                return this.Columns.Collection.FirstOrDefault(c => c.Model.Member.Equals(ruleable.Model));
            }
        }

        /// <summary>
        /// Event handler used to provide visual feedback and restricting drop operation depending on the
        /// CanDrop method of this class
        /// </summary>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // Position and message are added only when CanDrop accepts the drop. Otherwise its
            // status is returned unchanged.
            DragStatus dragOverInfo = CanDrop(dragDropInformation);
            if (dragOverInfo.DragDropValid)
            {
                // A pointer within 10 units of the top of the element under it means Top. For
                // example, Y = 4 gives Top and Y = 25 gives Bottom, which OnDrop turns into
                // IsAfter.
                DragDropPosition position = feedback.RelativePointToOriginalSource.Y <= 10d ? DragDropPosition.Top : DragDropPosition.Bottom;
                RuleTableColumnViewModel source = (RuleTableColumnViewModel)dragDropInformation.DragSource;
                RuleTableColumnViewModel target = (RuleTableColumnViewModel)dragDropInformation.DropTarget;

                dragOverInfo.DropPosition = position;
                dragOverInfo.Information = string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.DropPosition, source.Identifier, position, target.Identifier);
                dragOverInfo.ShowInformation = true;
            }
            return dragOverInfo;
        }

        /// <summary>
        /// Returns the data which should be available for other elements when the drop operation is performed.
        /// In this case it returns null, as the drag operation does not need to store anything.
        /// </summary>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        /// <summary>
        /// You cannot drag a Deferred column.
        /// </summary>
        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            // Deferred columns are refused as drag sources with a message. Every other source may
            // be dragged.
            if (dragDropInformation.DragSource is RuleTableDeferredColumnViewModel)
            {
                return Helper.InvalidDrag(Strings.ColumnSourceIsDeferredErrorMessage);
            }

            return Helper.ValidDrag();
        }

        public bool CanHandle(IDragSource dragSource)
        {
            return true;
        }

        /// <summary>
        ///  Not allows drop a column in the same position
        /// </summary>   
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            RuleTableColumnViewModel target = dragDropInformation.DropTarget as RuleTableColumnViewModel;
            RuleTableColumnViewModel source = dragDropInformation.DragSource as RuleTableColumnViewModel;
            // Both ends must be column view models and must be different columns. This invalid
            // status carries no message.
            if (target == null || source == null || target.Equals(source))
            {
                return Helper.InvalidDrag(null);
            }

            string msg;
            // The aggregate view model has the final say on whether the source member may move
            // relative to the target member, and its reason is shown to the user.
            if (!this.Context.AggregateViewModel.CanMove((Entity)source.Model.Member, (Entity)target.Model.Member, out msg))
            {
                return Helper.InvalidDrag(msg);
            }

            return Helper.ValidDrag();
        }

        private void UpdateMenu()
        {
            // The previous commands are cleaned before the list is replaced, so a rebuild leaves
            // no stale commands.
            Helper.CleanCommands(this.MenuCommands);
            // The commands are fetched for the current RuleTable with this view model as context,
            // so RuleTable must be set before the first call.
            this.MenuCommands = this.Frame.DomainObjectService.GetCommandTriggersCommands(this.RuleTable, this, null, CommandTriggers.TemplateComponentList, true).ToList();
        }

        #region Cleaning resources

        protected override void CleanUpmanagedResources()
        {
            // Menu commands are released first. Each adapter then has its handlers removed before
            // it is disposed, so disposal raises no events into this view model.
            Helper.CleanCommands(this.MenuCommands);
            this.MenuCommands = null;

            if (this.Columns != null)
            {
                this.Columns.ItemDeleted -= this.OnColumnsDeleted;
                this.Columns.ViewModelGeneratedEventHandler -= this.ColumnViewModelGeneratedEventHandler;
                this.Columns.Dispose();
            }

            if (this.Rows != null)
            {
                this.Rows.ViewModelGeneratedEventHandler -= this.RowsViewModelGeneratedEventHandler;
                this.Rows.Dispose();
            }
            base.CleanUpmanagedResources();
        }

        #endregion

        private static readonly object LockLoader = new object();

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Interface tables always use the interface rules pane topic, whatever element asked.
            if (this.ruleTableType == RuleTableType.Interface)
            {
                return new HelpContext("GT.InterfaceRulesPane");
            }

            var fwElement = item.Source as FrameworkElement;
            if (fwElement != null)
            {
                var dataContextVm = fwElement.DataContext as InterfaceEditorViewModel;
                // A Template table shown inside an interface editor reports role A when it is that
                // editor's RuleTableRoleA, and role B otherwise.
                if (dataContextVm != null && this.ruleTableType == RuleTableType.Template)
                {
                    return this != dataContextVm.RuleTableRoleA ? new HelpContext("GT.IE.InterfaceEditorForRoleB") : new HelpContext("GT.IE.InterfaceEditorForRoleA");
                }
            }

            // Used when no interface editor is found in the source element's data context.
            return new HelpContext("GT.ElementRulesPane");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Only requests without a specific help item are handled here, which matches the rule
            // used by the items.
            return item.HelpItem == null;
        }
    }
}
