/*
 * Describes one pending change to a named dbf table: the key values whose rows are to be deleted,
 * the whole records to write, and the key fields that identify a record.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public class UpdateTable
    {
        public UpdateTable(string tableName)
        {
            TableName = tableName;
            // Default key field; the page code replaces it with PAGE or NAME.
            TableKey = "SOCOID";
            DeleteRecords = new Collection<DbfKeyCollection>();
            UpdateRecords = new List<IDictionary<string, string>>();
        }

        public ICollection<DbfKeyCollection> DeleteRecords { get; private set; }
        public DbfKeyCollection TableKey { get; set; }
        public string TableName { get; set; }
        public ICollection<IDictionary<string, string>> UpdateRecords { get; private set; }

        public override string ToString()
        {
            // For example, a pages table with one update and no deletes prints pages[U:1,D:0].
            return TableName + "[U:" + UpdateRecords.Count + ",D:" + DeleteRecords.Count + "]";
        }

        public DbfKeyCollection RecordKey(IDictionary<string, string> record)
        {
            // Values are taken in key-field order; a record that lacks a key field throws from the
            // indexer.
            var fields = TableKey.Select(k => record[k]);
            return new DbfKeyCollection(fields);
        }
    }
}
