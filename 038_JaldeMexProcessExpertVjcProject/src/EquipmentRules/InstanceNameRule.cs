using System;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Project.EquipmentRules
{
    /// <summary>
    /// Defines the <see cref="IImplicitEquipmentRule"/> for <see cref="InstanceNameRule"/>.
    /// </summary>
    [Export(typeof(IImplicitEquipmentRule))]
    public class InstanceNameRule : IImplicitEquipmentRule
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
        public ImplicitRuleType RuleType { get { return ImplicitRuleType.InstanceNameRule; } }

        /// <summary>
        /// Gets the equipment rule.
        /// </summary>
        /// <returns><see cref="object"/> equipment rule.</returns>
        public object GetRule()
        {
            // GetRule overwrites any values set earlier and returns this same instance. The limits
            // are a single level of at most 18 characters, with the first 2 characters used for
            // uniqueness.
            MaxLevels = 1;
            MaxLengthPerLevel = 18;
            LengthForUniqueness = 2;
            return this;
        }
    }
}
