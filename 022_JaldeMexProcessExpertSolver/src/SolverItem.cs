namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// SolverItem is an abstract class that represents a Template or a ReferenceType (Role, Parameter, ...)
    /// It provides basic attributes and function that are common to both types.
    /// </summary>
    public abstract class SolverItem
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the description of the object. 
        /// The value of the description defaults to the identifier of the object and cannot be empty 
        /// or null.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets the full path of the object in the form /ParentPath/Identifier where 
        /// ParentPath is the full path of the parent of the item and identifier is the item identifier
        /// itself.
        /// When a parent is null (for example, as it occurs during aggregation) it is treated as empty string
        /// </summary>
        /// <value>The path of the object.</value>
        public abstract string FullPath { get; }

        /// <summary>
        /// Gets the unique item identifier as defined in the XML template.
        /// </summary>
        public string Identifier { get; protected set; }

        /// <summary>
        /// Gets the path of the item's parent.
        /// </summary>
        public abstract string ParentPath { get; }

        /// <summary>
        /// Gets or sets the bottom-to-up index 
        /// so items closer to the root have higher order compared to items farther away.
        /// Meta data parameters have the lowest order
        /// (for example technical name will be calculated before other parameters on the template)
        /// similarly function pins have the highest
        /// </summary>
        public int Order { get; set; }

        #endregion Public Properties
    }
}
