using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Project.EquipmentRules
{
    /// <summary>
    /// Defines the <see cref="IExplicitEquipmentRule"/> for <see cref="NameIdRule"/>.
    /// </summary>
    [Export(typeof(IExplicitEquipmentRule))]
    public class NameIdRule : IExplicitEquipmentRule
    {
        /// <summary>
        /// Gets or sets the total max levels.
        /// </summary>
        /// <value>
        /// The total max levels.
        /// </value>
        public double TotalMaxLevels { get; set; }

        /// <summary>
        /// Gets or sets the max levels.
        /// </summary>
        /// <value>
        /// The max levels.
        /// </value>
        public double MaxLevels { get; set; }

        /// <summary>
        /// Gets or sets the length of the max that each level can have.
        /// </summary>
        /// <value>
        /// The length of the max that each level can have.
        /// </value>
        public double MaxLengthPerLevel { get; set; }

        /// <summary>
        /// Gets or sets the length for uniqueness within a project.
        /// </summary>
        /// <value>
        /// The length for uniqueness within a project.
        /// </value>
        public double LengthForUniqueness { get; set; }

        /// <summary>
        /// Gets the type of this equipment rule.
        /// </summary>
        /// <returns>Type of the <see cref="ExplicitRuleType"/>.</returns>
        public ExplicitRuleType RuleType { get { return ExplicitRuleType.NameIdRule; } }

        /// <summary>
        /// Gets the equipment rule.
        /// </summary>
        /// <returns><see cref="object"/> equipment rule.</returns>
        public object GetRule()
        {
            // GetRule resets the limits on every call. TotalMaxLevels and MaxLevels are both 3,
            // each level holds at most 18 characters, and 2 characters are used for uniqueness.
            TotalMaxLevels = 3;
            MaxLevels = 3;
            MaxLengthPerLevel = 18;
            LengthForUniqueness = 2;
            return this;
        }
    }
}
