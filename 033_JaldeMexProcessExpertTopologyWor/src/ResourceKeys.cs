namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Resource keys of the toolbar icons the online editor swaps when the safety protection is
    /// locked or unlocked and when the safety or maintenance mode is switched.
    /// </summary>
    public static class ResourceKeys
    {
        public const string ToolbarMenuIconLockKey = "ToolbarMenuIconLockKey";

        public const string ToolbarMenuIconUnLockKey = "ToolbarMenuIconUnLockKey";

        public const string ToolbarMenuIconSafetyMode = "ToolbarMenuIconSafetyMode";

        public const string ToolbarMenuIconMaintenanceMode = "ToolbarMenuIconMaintenanceMode";
    }
}
