using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Simple class to be used to represent the create elementary in the inspector to be used in the create elementary dummy
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.Templatization.Elementary" />
    public class InspectorElementaryDummy : Elementary
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is role a.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is role a; otherwise, <c>false</c>.
        /// </value>
        public bool IsRoleA { get; set; }
    }
}
