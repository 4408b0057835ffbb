using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Column filter data for a single column.
    /// </summary>
    public class ColumnFilterDataItem
    {
        /// <summary>
        /// Optional display name; left null when the parameterless constructor is used.
        /// </summary>
        private readonly string name;

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get
            {
                // A null, empty or whitespace name falls back to ColumnName, so Name is never
                // blank unless both are.
                if (!string.IsNullOrWhiteSpace(name))
                {
                    return this.name;
                }

                return this.ColumnName;
            }
        }

        /// <summary>
        /// Gets or sets the name of the column.
        /// </summary>
        /// <value>The name of the column.</value>
        public string ColumnName { get; set; }

        /// <summary>
        /// Gets the filters.
        /// </summary>
        /// <value>The filters.</value>
        public List<FilterData> Filters { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilterDataItem"/> class.
        /// </summary>
        public ColumnFilterDataItem()
        {
            // Filters starts as an empty list and cannot be replaced from outside, only filled.
            this.Filters = new List<FilterData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnFilterDataItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public ColumnFilterDataItem(string name)
            : this()
        {
            // Runs after this() so that Filters is already created.
            this.name = name;
        }
    }
}
