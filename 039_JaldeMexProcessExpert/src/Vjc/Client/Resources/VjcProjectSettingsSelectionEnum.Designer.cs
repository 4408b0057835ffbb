namespace JaldeMex.ProcessExpert.Vjc.Client.Resources
{
    public enum VjcProjectSettingsSelectionEnum
    {
        Settings,
        AutoAssignment,
        PageTemplateSelection
    };
}
