/*
 * Represents one rule row: an identifier plus an ordered list of cells, each created with a
 * RuleType value and inserted relative to a reference cell. The Cells setter wraps any assigned
 * list in a References collection bound to this row under the name Cells. Both the constructor's
 * empty list and the collection loaded by Read pass through that setter. Deleting the row deletes
 * every cell first and then evicts the row itself.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Templatization
{
	[Persistible(Global = true)]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
	public class Row : Entity, IIdentifiable
	{
		[Persistent]
		private string identifier;
		[Persistent]
		[DataMember(Name = "Cells")]
		private References<Cell> cells;
		[Persistent]
		[DataMember]
		public string Identifier
		{
			get
			{
				return identifier;
			}
			internal set
			{
				if (!(identifier == value))
				{
					string oldValue = identifier;
					identifier = value;
					OnModified("Identifier", value, oldValue, keepDependents: true);
				}
			}
		}
		[Persistent]
		public IList<Cell> Cells
		{
			get
			{
				return cells;
			}
			internal set
			{
				if (cells != value)
				{
					IList<Cell> oldValue = cells;
					cells = new References<Cell>(value, this, "Cells");
					OnModified("Cells", value, oldValue, keepDependents: true);
				}
			}
		}
		protected internal Row()
		{
			Cells = new List<Cell>();
		}
		public virtual void Delete()
		{
			Cells.ForEach(delegate(Cell cell)
			{
				cell.Delete();
			});
			Evict();
		}
		public Cell CreateCell(RuleType value)
		{
			return CreateCell(value, null, isAfter: true);
		}
		public Cell CreateCell(RuleType value, Cell reference, bool isAfter)
		{
			Cell cell = new Cell(){Value = value};
			if (isAfter)
			{
				// The reference cell may be null, which is what the single-argument overload
				// passes.
				Helper.InsertAfter(Cells, reference, cell);
			}
			else
			{
				Helper.InsertBefore(Cells, reference, cell);
			}
			return cell;
		}
		public void UpdateCellValue(Cell cell, RuleType value)
		{
			cell.Value = value;
		}
		public void DeleteCell(Cell cell)
		{
			// The cell leaves the list before it is deleted, so the row does not go on holding a
			// deleted cell.
			Cells.Remove(cell);
			cell.Delete();
		}
		public override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.Write("Identifier", Identifier);
			writer.Write("Cells", Cells);
		}
		public override void Read(IReader reader)
		{
			base.Read(reader);
			Identifier = reader.Read<string>("Identifier");
			Cells = reader.ReadCollection<Cell>("Cells");
		}
	}
}
