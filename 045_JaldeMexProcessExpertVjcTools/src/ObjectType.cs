namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Defines the various type of objects used by the GDA
    /// </summary>
    public enum ObjectType
    {
        /// <summary>
        /// Indicates a symbol object
        /// </summary>
        Symbol = 0,

        /// <summary>
        /// Indicates a Genie (tag) object
        /// </summary>
        Genie  = 1,

        /// <summary>
        /// Indicates a Super Genie object
        /// </summary>
        SuperGenie = 2,

        /// <summary>
        /// Indicates an unspecified object
        /// </summary>
        Undefined = 3,

        Unknown = Undefined,

        /// <summary>
        /// The animation objects of a page, which are its genies.
        /// </summary>
        Animation = Genie,

        // The supervision project names its clusters among the objects it reports on.
        Cluster = 4
    }
}
