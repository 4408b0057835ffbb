/*
 * View model for one column of a rules table, exposing the Column model, its member identifier and
 * an editable binding string. It reacts to model changes by refreshing its member when the
 * column's Member changes and by updating the cell state of rows when an "Always" property
 * changes.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public partial class RuleTableColumnViewModel : RulesTableModelViewModel, IDragSource, IDropTarget
    {
        #region Properties
        /// <summary>
        /// Hides the base Model with a typed view; the cast throws if the model is not a Column.
        /// </summary>
        public new Column Model { get { return (Column)base.Model; } }
        public virtual string Identifier
        {
            get
            {
                // Reads through Member, so it throws while the column has no member.
                return Model.Member.Identifier;
            }
        }

        /// <summary>
        /// Columns are not deferred here; subclasses may override.
        /// </summary>
        public virtual bool IsDeferred
        {
            get
            {
                return false;
            }
        }

        public IRuleable CurrentMember { get; private set; }

        #region Binding

        [RaisePropertyChanged]
        public string Binding
        {
            get
            {
                return _Binding;
            }
            set
            {
                if (this._Binding != value)
                {
                    this._Binding = value;
                    this.RaiseViewModelPropertyChanged("Binding");
                }
            }
        }
        string _Binding;

        #endregion
        #endregion

        #region IDragSource Implementation

        public System.Windows.IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        #endregion

        /// <summary>
        /// Member changes count only when they come from this column's Model, but an "Always"
        /// change from any sender updates the rows for this column's member; the base handler runs
        /// last.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (sender.Equals(Model) && e.PropertyName == "Member")
            {
                UpdateMember();
            }
            if (e.PropertyName == "Always")
            {
                RulesTableViewModel.UpdateRowsCellState(Model.Member);
            }

            base.OnModelPropertyChanged(sender, e);
        }
    }
}
