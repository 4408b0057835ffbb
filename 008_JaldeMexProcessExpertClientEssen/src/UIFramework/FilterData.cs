using System.Collections.Generic;
using Telerik.Windows.Data;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Represents a resolved filter descriptor data.
    /// </summary>
    public class FilterData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FilterData"/> class.
        /// </summary>
        public FilterData()
        {
            // Values starts empty and the setter is private, so callers add to this one list
            // instead of assigning a new one.
            this.Values = new List<string>();
        }
        
        /// <summary>
        /// Gets or sets the name of the filter.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        /// <value>The operator.</value>
        public FilterOperator Operator { get; set; }

        /// <summary>
        /// Gets or sets the logical operator.
        /// </summary>
        /// <value>The logical operator.</value>
        public FilterCompositionLogicalOperator LogicalOperator { get; set; }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>The values.</value>
        public IList<string> Values { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is case sensitive.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is case sensitive; otherwise, <c>false</c>.
        /// </value>
        public bool IsCaseSensitive { get; set; }
    }
}
