/*
 * Base view model for one rule table row, wrapping a Row model and its per-column cells.
 * MapperCells maps a column member's id (UId.Id) to the container holding that row's cell for the
 * column. Subclasses fill it through CreateContainerForCell, UnregisterCell removes an entry, and
 * UpdatedColumnMember re-keys an entry when a column switches to another member. Selection changes
 * are pushed to the owning RulesTableViewModel through SelectedRowsUpdated. Context menu commands
 * are fetched from the frame's DomainObjectService on every read of Commands.
 */
using JaldeMex.ProcessExpert.Components;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.Data.Contract.Identifier;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.Collections.Generic;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Presentation.Contract.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public abstract class RuleTableBaseRowViewModel : RulesTableModelViewModel
    {
        private bool isSelected;
        public Row Model
        {
            // The constructor hands the Row to the base, so this cast holds; binding rows pass a
            // RowDummy, which is also a Row.
            get { return (Row)base.Model; }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            // The setter has no equality check, so every assignment, even of the same value,
            // raises the change and makes the table recompute its selected rows.
            set
            {
                isSelected = value;
                this.RaiseViewModelPropertyChanged("IsSelected");
                this.RulesTableViewModel.SelectedRowsUpdated();
            }
        }

        #region Reassignable
        private RelayCommand<ChangeValueEventArgs> changeIdentifierCommand;
        [RaisePropertyChanged]
        public RelayCommand<ChangeValueEventArgs> ChangeIdentifierCommand
        {
            get { return changeIdentifierCommand; }
            set
            {
                if (changeIdentifierCommand != value)
                {
                    changeIdentifierCommand = value;
                    this.RaiseViewModelPropertyChanged("ChangeIdentifierCommand");
                }
            }
        }

        private string errorIdentifier;
        [RaisePropertyChanged]
        public string ErrorIdentifier
        {
            get { return errorIdentifier; }
            set
            {
                if (errorIdentifier != value)
                {
                    errorIdentifier = value;
                    this.RaiseViewModelPropertyChanged("ErrorIdentifier");
                }
            }
        }

        private bool isIdentifierEditing;

        [RaisePropertyChanged]
        public bool IsIdentifierEditing
        {
            get { return isIdentifierEditing; }
            set
            {
                if (isIdentifierEditing != value)
                {
                    isIdentifierEditing = value;
                    RaiseViewModelPropertyChanged("IsIdentifierEditing");
                }
            }
        }



        /// <summary>
        /// Reads the identifier from the Row model; RuleTableRowBindingViewModel overrides it with
        /// a fixed string because its model is an empty RowDummy.
        /// </summary>
        public virtual string Identifier
        {
            get
            {
                return Model.Identifier;
            }
        }

        private bool isImplicit;
        [RaisePropertyChanged]
        public bool IsImplicit
        {
            get
            {
                return isImplicit;
            }
            // Only subclasses can set this; binding rows set it to true in their constructor.
            protected set
            {
                if (isImplicit != value)
                {
                    isImplicit = value;
                    RaiseViewModelPropertyChanged("IsImplicit");
                }
            }

        }

        /// <summary>
        /// Keyed by the column member's UId.Id, the same key UnregisterCell and UpdatedColumnMember
        /// use.
        /// </summary>
        private Dictionary<long, RuleTableCellContainerViewModel> mapperCells;
        [RaisePropertyChanged]
        public Dictionary<long, RuleTableCellContainerViewModel> MapperCells
        {
            get
            {
                return mapperCells;
            }
            // Assigned once in the constructor; afterwards the dictionary is only changed in
            // place, so no further change notification is raised for it.
            private set
            {
                if (mapperCells != value)
                {
                    mapperCells = value;
                    RaiseViewModelPropertyChanged("MapperCells");
                }
            }
        }

        #endregion

        public ICommand InputCommand { get; set; }

        public virtual IEnumerable<ICommand> Commands
        {
            get
            {
                // Not cached: every read asks the DomainObjectService again with the current Row
                // and this view model.
                return Frame.DomainObjectService.GetContextMenuCommands(Model, this);
            }
        }

        protected RuleTableBaseRowViewModel(Row row, IViewFrame viewFrame, RulesTableViewModel ruleTable)
            : base(row, viewFrame, ruleTable)
        {
            InputCommand = new InputBindingCommand(viewFrame, row, this);
            MapperCells = new Dictionary<long, RuleTableCellContainerViewModel>();
        }

        /// <summary>
        /// Looks up the entry by the column member's current id; if the member changed without
        /// UpdatedColumnMember, the old key is not the one removed.
        /// </summary>
        public void UnregisterCell(Column sender)
        {
            Helper.DeleteValue(MapperCells, sender.Member.UId.Id);
        }

        /// <summary>
        /// Moves a cell to a new key when a column's member changes, e.g. the container under 10
        /// becomes the container under 20 after member 10 is replaced by 20. If oldMember has no
        /// entry the call does nothing; if newMember already has one, Dictionary.Add throws
        /// ArgumentException.
        /// </summary>
        public virtual void UpdatedColumnMember(RuleTableColumnViewModel sender, long oldMember, long newMember)
        {
            if (!MapperCells.ContainsKey(oldMember))
            {
                return;
            }

            // The container is read before the entry is deleted so the same instance can be
            // re-added under the new key without being rebuilt.
            var cell = MapperCells[oldMember];
            Helper.DeleteValue(MapperCells, oldMember);
            MapperCells.Add(newMember, cell);
        }
        /// <summary>
        /// Each row type decides which cell view model it builds for a column and adds it to
        /// MapperCells.
        /// </summary>
        public abstract void CreateContainerForCell(Column sender);

        protected override void CleanUpmanagedResources()
        {
            // Clearing only drops references to the containers; RuleTableRowBindingViewModel
            // disposes them before it calls this method.
            MapperCells.Clear();
            
            base.CleanUpmanagedResources();
        }
    }
}
