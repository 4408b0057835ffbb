/*
 * Opens, saves and closes project settings, each reporting a Result, and reports whether the
 * settings have unsaved modifications.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Interfaces
{
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// ISettings interface
    /// </summary>
    public interface ISettings
    {
        Result OpenProjectSettings();

        Result SaveProjectSettings();

        Result CloseProjectSettings();

        bool IsProjectSettingsModified();
    }
}
