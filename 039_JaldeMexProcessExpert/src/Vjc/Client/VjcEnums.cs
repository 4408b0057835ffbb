using System;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    #region Enums

    /// <summary>
    /// Enum to specify the action to be performed for a conflicted setting
    /// </summary>
    public enum ConflictItemAction
    {
        /// <summary>
        /// Skip is the default value (0) of an unset field.
        /// </summary>
        Skip,
        Update,
        Create,
    }


    /// <summary>
    /// setting state
    /// </summary>
    public enum SettingState
    {
        /// <summary>
        /// None is the default value (0), meaning the setting is unchanged.
        /// </summary>
        None,
        Created,
        Modified,
        Deleted,
    }

    /// <summary>
    /// Values follow declaration order, so False is 0 and True is 1. Reordering the members would
    /// swap the stored values.
    /// </summary>
    public enum BoolEnum
    {
        False,

        True,
    }

    #endregion
}
