using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Project.EquipmentRules
{
    /// <summary>
    /// Defines the <see cref="IImplicitEquipmentRule"/> for <see cref="FolderPathRule"/>.
    /// </summary>
    [Export(typeof(IImplicitEquipmentRule))]
    public class FolderPathRule : IImplicitEquipmentRule
    {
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
        /// <returns>Type of the <see cref="ImplicitRuleType"/>.</returns>
        public ImplicitRuleType RuleType { get { return ImplicitRuleType.FolderPathRule; } }

        /// <summary>
        /// Gets the equipment rule.
        /// </summary>
        /// <returns><see cref="object"/> equipment rule.</returns>
        public object GetRule()
        {
            // GetRule resets the limits on every call to 7 levels of at most 12 characters each,
            // with 2 characters for uniqueness. That allows up to 84 characters across all levels.
            MaxLevels = 7;
            MaxLengthPerLevel = 12;
            LengthForUniqueness = 2;
            return this;
        }
    }
}
