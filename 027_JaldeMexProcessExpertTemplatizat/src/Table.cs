/*
 * Holds two References collections, one of Column and one of Row. Each override passes the work on
 * to both collections, columns before rows. Flushing runs the base first, reloading merges the
 * other table's collections into the existing ones, and deletion clears both before Entity's
 * deletion.
 */
#region

using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Table", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class Table : Entity
        {
                /// <summary>
                /// The overrides use both collections without null checks, so they must be set
                /// before flushing, reloading or deletion.
                /// </summary>
                private References<Column> _columns;
                private References<Row> _rows;

                #region Public Properties

                [DataMember(Name = "Columns")]
                public References<Column> Columns
                {
                        get { return _columns; }
                        internal set
                        {
                                // This compares collection instances, so additions or removals
                                // inside the collection raise nothing here.
                                if (_columns != value)
                                {
                                        _columns = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("Columns"));
                                }
                        }
                }

                [DataMember(Name = "Rows")]
                public References<Row> Rows
                {
                        get { return _rows; }
                        internal set
                        {
                                if (_rows != value)
                                {
                                        _rows = value;
                                        OnPropertyChanged(new PropertyChangedEventArgs("Rows"));
                                }
                        }
                }
                #endregion

                public override void FlushEventsQueue()
                {
                        base.FlushEventsQueue();
                        Columns.FlushEventsQueue();
                        Rows.FlushEventsQueue();
                }

                public override void Reload(object newValue)
                {
                        base.Reload(newValue);
                        var c = newValue as Table;
                        if (c != null)
                        {
                                // ApplyChanges keeps this table's collection instances, so the
                                // Columns and Rows setters and their events are not used.
                                Columns.ApplyChanges(c.Columns);
                                Rows.ApplyChanges(c.Rows);
                        }
                }

                public override void OnDelete()
                {
                        // Both collections are cleared before Entity's deletion runs.
                        Columns.ClearReferences();
                        Rows.ClearReferences();
                        base.OnDelete();
                }

                public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
                {
                        base.UpdateOneToOneRelationship(relationship, relatedObjectId);
                }
        }
}
