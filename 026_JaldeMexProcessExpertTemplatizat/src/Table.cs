/*
 * Keeps a rule table as parallel lists of columns and rows, in which each row's cell at index i
 * belongs to Columns[i]. Every operation that adds, moves or removes a column applies the same
 * change to the cells of every row, which preserves that alignment, and a row left with no cells
 * is removed. New cells default to RuleType.B when the column's member has Always set to B, and to
 * A otherwise. Columns serialize before rows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Templatization
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	[Persistible(Global = true)]
	public class Table : Entity
	{
		private const string DefaultRuleIdentifier = "Rule";
		[Persistent]
		[DataMember(Name = "Columns")]
		private References<Column> columns;
		[DataMember(Name = "Rows")]
		[Persistent]
		private References<Row> rows;
		[Persistent]
		public IList<Column> Columns
		{
			get
			{
				return columns;
			}
			internal set
			{
				if (columns != value)
				{
					IList<Column> oldValue = columns;
					columns = new References<Column>(value, this, "Columns");
					OnModified("Columns", value, oldValue, keepDependents: true);
				}
			}
		}
		[Persistent]
		public IList<Row> Rows
		{
			get
			{
				return rows;
			}
			internal set
			{
				if (rows != value)
				{
					IList<Row> oldValue = rows;
					rows = new References<Row>(value, this, "Rows");
					OnModified("Rows", value, oldValue, keepDependents: true);
				}
			}
		}
		internal Table()
		{
			Columns = new List<Column>();
			Rows = new List<Row>();
		}
		public virtual void Delete()
		{
			Columns.ForEach(delegate(Column column)
			{
				column.Delete();
			});
			Rows.ForEach(delegate(Row row)
			{
				row.Delete();
			});
			Evict();
		}
		public Row CreateRow()
		{
			Row row = new Row
			{
				Identifier = Helper.GenerateIdentifier(Helper.Identifiers(Rows), "Rule")
			};
			// The loop creates one cell per column, in column order; for example, columns whose
			// members have Always set to B, A and another value give cells B, A, A.
			for (int i = 0; i <= Columns.Count - 1; i++)
			{
				CreateRowCell(row, (Columns[i].Member.Always == RuleType.B) ? RuleType.B : RuleType.A);
			}
			Rows.Add(row);
			return row;
		}
		public Cell CreateRowCell(Row row, RuleType value)
		{
			return CreateRowCell(row, value, null, isAfter: true);
		}
		public Cell CreateRowCell(Row row, RuleType value, Column reference, bool isAfter)
		{
			// A reference column is translated to the cell at the same index in the row, which
			// relies on the alignment between Columns and each row's cells.
			return row.CreateCell(value, (reference == null) ? null : row.Cells[Columns.IndexOf(reference)], isAfter);
		}
		public void UpdateRowCellValue(Row row, Cell cell, RuleType value)
		{
			Helper.Drain(this);
			row.UpdateCellValue(cell, value);
		}
		public void UpdateRowIdentifier(Row row, string identifier)
		{
			// The row's own identifier is excluded from the check, so renaming a row to its
			// current name passes validation.
			Helper.ValidateIdentifier(Helper.IdentifiersExcept(Rows, row), identifier);
			row.Identifier = identifier;
		}
		public void DeleteRow(Row row)
		{
			Rows.Remove(row);
			row.Delete();
		}
		public void DeleteRowCell(Row row, Cell cell)
		{
			row.DeleteCell(cell);
			PurgeRow(row);
		}
		private void PurgeRow(Row row)
		{
			// Removing a row's last cell also removes the row; for example, deleting the only
			// column of a table empties Rows.
			if (row.Cells.Count == 0)
			{
				DeleteRow(row);
			}
		}
		internal Column this[IRuleable ruleable]
		{
			get
			{
				if (ruleable != null)
				{
					// Matches the column's member by reference, and returns null for a null
					// ruleable or when no column holds it.
					return Columns.FirstOrDefault((Column c) => c.Member == ruleable);
				}
				return null;
			}
		}
		public Column CreateColumn(IRuleable ruleable)
		{
			return CreateColumn(ruleable, null, isAfter: true);
		}
		public Column CreateColumn(IRuleable ruleable, Column reference, bool isAfter)
		{
			Column column = new Column{Member = ruleable};
			// Each existing row gets a cell at the matching position, keeping rows aligned with
			// the new column. The cells are created before the column is inserted so the reference
			// index lookups still use the old column order.
			using (IEnumerator<Row> enumerator = Rows.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					Row current = enumerator.Current;
					CreateRowCell(current, (ruleable.Always == RuleType.B) ? RuleType.B : RuleType.A, reference, isAfter);
				}
			}
			if (isAfter)
			{
				Helper.InsertAfter(Columns, reference, column);
			}
			else
			{
				Helper.InsertBefore(Columns, reference, column);
			}
			return column;
		}
		public void UpdateColumnValue(Column column, RuleType value)
		{
			int columnIndex = Columns.IndexOf(column);
			foreach (Row row in Rows)
			{
				UpdateRowCellValue(row, row.Cells[columnIndex], value);
			}
		}
		public void MoveColumnBefore(Column reference, Column column)
		{
			foreach (Row row in Rows)
			{
				// Cells move first, while Columns still has its old order, because the index
				// lookups for reference and column must match the cells' current positions. Moving
				// the column first would pick the wrong cells.
				Helper.MoveBefore(row.Cells, (reference == null) ? null : row.Cells[Columns.IndexOf(reference)], row.Cells[Columns.IndexOf(column)]);
			}
			Helper.MoveBefore(Columns, reference, column);
		}
		public void MoveColumnAfter(Column reference, Column column)
		{
			foreach (Row row in Rows)
			{
				Helper.MoveAfter(row.Cells, (reference == null) ? null : row.Cells[Columns.IndexOf(reference)], row.Cells[Columns.IndexOf(column)]);
			}
			Helper.MoveAfter(Columns, reference, column);
		}
		public void DeleteColumn(Column column)
		{
			// The index is taken once, before any change. Rows are iterated over a copy because
			// DeleteRowCell can remove a row from Rows through PurgeRow.
			int columnIndex = Columns.IndexOf(column);
			foreach (Row item in Rows.ToList())
			{
				DeleteRowCell(item, item.Cells[columnIndex]);
			}
			Columns.Remove(column);
			column.Delete();
		}
		public override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.Write("Columns", Columns);
			writer.Write("Rows", Rows);
		}
		public override void Read(IReader reader)
		{
			base.Read(reader);
			Columns = reader.ReadCollection<Column>("Columns");
			Rows = reader.ReadCollection<Row>("Rows");
		}
	}
}
