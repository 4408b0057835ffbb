/*
 * Pairs a string identifier with a References collection of Cell items, and Table.Rows collects
 * rows of this type. The overrides keep the cell collection in step with the entity. Flushing
 * passes on to the cells after the base, reloading merges the other row's cells into the existing
 * collection, and deletion clears cell references before the base deletion runs.
 */
#region

using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Row", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Row : Entity, IIdentifiable
        {
                private string _identifier;
                /// <summary>
                /// The overrides below call into this collection without a null check, so it must
                /// be set before they run.
                /// </summary>
                private References<Cell> _cells;

                #region Public Properties

                [DataMember(Name = "Identifier")]
                public virtual string Identifier
                {
                        get { return _identifier; }
                        internal set
                        {
                                if (_identifier != value)
                                {
                                        _identifier = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("Identifier"));
                                }
                        }
                }

                [DataMember(Name = "Cells")]
                public References<Cell> Cells
                {
                        get { return _cells; }
                        internal set
                        {
                                // This compares collection instances, so changes inside the
                                // collection raise nothing here.
                                if (_cells != value)
                                {
                                        _cells = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("Cells"));
                                }
                        }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                        // The row's own queue is flushed before its cells' queues.
                        Cells.FlushEventsQueue();
                }

                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        var c = newValue as Row;
                        if (c != null)
                        {
                                Identifier = c.Identifier;
                                // The existing collection takes in the source's cells through
                                // ApplyChanges. The instance is kept, so the Cells setter and its
                                // event are not involved.
                                Cells.ApplyChanges(c.Cells);
                        }
                }

                public override void OnDelete()
                {
                        // Cell references are cleared while the row is still intact, before
                        // Entity's deletion runs.
                        Cells.ClearReferences();
                        base.OnDelete();
                }

                public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
                {
                        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
                }
        }
}
