using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// The property constants.
    /// </summary>
    public static class PropertyConstants
    {
        /// <summary>
        /// The name property.
        /// </summary>
        public const string NameProperty = "$Name";

        /// <summary>
        /// The instance identifier description.
        /// </summary>
        public const string InstanceIdPropertyDescription = "Instance Identifier";

        /// <summary>
        /// The name description.
        /// </summary>
        public const string NamePropertyDescription = "Instance Name";

        /// <summary>
        /// The instance description.
        /// </summary>
        public const string DescriptionPropertyDescription = "Instance Description";

        /// <summary>
        /// The security area description.
        /// </summary>
        public const string AreaPropertyDescription = "Security Area";
    }
}
