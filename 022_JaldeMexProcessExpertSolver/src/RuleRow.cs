using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// A class that represents rows in rule tables
    /// </summary>
    public class RuleRow
    {
        /// <summary>
        /// A row with no cells stays valid.
        /// </summary>
        public RuleRow(string identifier)
        {
            Identifier = identifier;
            Cells = new List<RuleCell>();
            IsValid = true;
        }

        /// <summary>
        /// Gets the cells.
        /// </summary>
        public IList<RuleCell> Cells { get; private set; }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public string Identifier { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="RuleRow"/> is value.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public RuleTable Parent { get; internal set; }

        /// <summary>
        /// Adds the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        public void AddCell(RuleCell cell)
        {
            Cells.Add(cell);
            // Cells reach their table through Parent.Parent, so this link must be set before
            // Validate.
            cell.Parent = this;
        }

         /// <summary>
        /// Validates the row.
        /// </summary>
        /// <returns></returns>
        public bool Validate(bool isBuildRule)
        {
            // The row is the AND of its cells. &= does not short-circuit, so every cell still runs
            // and updates its Value.
            IsValid = true;

            foreach (var cell in Cells)
            {
                IsValid &= cell.Validate(isBuildRule);
            }

            return IsValid;
        }
    }
}
