namespace JaldeMex.ProcessExpert.Project
{
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;

    /// <summary>
    /// A dependency of an application instance (its Parent) on the data under DataKey, of the
    /// type DependencyType, as the instance facet queries read them.
    /// </summary>
    [Persistible]
    public class DependencyReference : Entity
    {
        /// <summary>
        /// Gets or sets the key of the instance that depends.
        /// </summary>
        [Persistent]
        public long Parent { get; set; }

        /// <summary>
        /// Gets or sets the type of the dependency.
        /// </summary>
        [Persistent]
        public int DependencyType { get; set; }

        /// <summary>
        /// Gets or sets the path of the data depended on.
        /// </summary>
        [Persistent]
        public string DataKey { get; set; }
    }
}
