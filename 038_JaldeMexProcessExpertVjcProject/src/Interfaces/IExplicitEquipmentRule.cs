namespace JaldeMex.ProcessExpert.Vjc.Project.Interfaces
{
    /// <summary>
    /// Interface IEquipmentRule
    /// </summary>
    public interface IEquipmentRule
    {
        /// <summary>
        /// Limits are typed as doubles, so callers comparing them with lengths or counts go through
        /// double comparison.
        /// </summary>
        double MaxLevels { get; set; }
        double MaxLengthPerLevel { get; set; }
        double LengthForUniqueness { get; set; }
        object GetRule();
    }

    /// <summary>
    /// Interface IExplicitEquipmentRule interface
    /// </summary>
    public interface IExplicitEquipmentRule : IEquipmentRule
    {
        /// <summary>
        /// Explicit rules carry an extra overall level cap alongside the per-rule MaxLevels.
        /// </summary>
        double TotalMaxLevels { get; set; }

        ExplicitRuleType RuleType { get; }
    }

    /// <summary>
    /// Interface IImplicitEquipmentRule
    /// </summary>
    public interface IImplicitEquipmentRule : IEquipmentRule
    {
        ImplicitRuleType RuleType { get; }
    }

    /// <summary>
    /// ExplicitRuleType enum
    /// </summary>
    public enum ExplicitRuleType
    {
        /// <summary>
        /// NameIdRule is pinned to 0 and is the default value; None is last.
        /// </summary>
        NameIdRule = 0,
        NamePathRule,
        None
    }

    /// <summary>
    /// ImplicitRuleType enum
    /// </summary>
    public enum ImplicitRuleType
    {
        /// <summary>
        /// FolderPathRule is the default value; None is last.
        /// </summary>
        FolderPathRule,
        InstanceNameRule,
        None
    }

}
