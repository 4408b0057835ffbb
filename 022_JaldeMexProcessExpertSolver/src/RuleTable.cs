namespace JaldeMex.ProcessExpert.Solver
{
    using System.Collections.Generic;
    using System.Linq;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;

    /// <summary>
    /// A class that represents rule tables
    /// </summary>
    public class RuleTable
    {
        /// <summary>
        /// A table with no rows validates as true.
        /// </summary>
        public RuleTable(string identifier, RuleTableType tableType)
        {
            TableType = tableType;

            Identifier = identifier;
            Rows = new List<RuleRow>();
            IsValid = true;
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public string Identifier { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="RuleTable"/> is value.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Gets the type of the table.
        /// </summary>
        public RuleTableType TableType { get; private set; }

        /// <summary>
        /// Gets the rows.
        /// </summary>
        public IList<RuleRow> Rows { get; private set; }

        /// <summary>
        /// Adds the row.
        /// </summary>
        /// <param name="row">The row.</param>
        public void AddRow(RuleRow row)
        {
            Rows.Add(row);
            // Cells read TableType through this link, so rows must be added before validation.
            row.Parent = this;
        }

        /// <summary>
        /// Validates the table.
        /// Returns true if at least one row in a rule is validated.
        /// </summary>
        /// <returns></returns>
        public bool Validate(bool isBuildRule)
        {
            // The table is the OR of its rows, starting true only when there are no rows.
            IsValid = Rows.Count == 0;

            foreach (var row in Rows)
            {
                // An "Always" row counts only when it is the sole row. Alongside other rows it is
                // not validated at all.
                if (row.Identifier == "Always")
                {
                    if (Rows.Count <= 1)
                    {
                        // Plain assignment rather than OR. This is safe only because the row is
                        // alone.
                        IsValid = row.Validate(isBuildRule);
                    }
                }
                else
                {
                    IsValid |= row.Validate(isBuildRule);
                }
            }

            return IsValid;
        }
    }
}
