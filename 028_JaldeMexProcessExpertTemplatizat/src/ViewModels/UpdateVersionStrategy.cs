/*
 * None is an alias of Custom at 0, so both names denote the default value.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public enum UpdateVersionStrategy
    {
        Custom = 0,
        NewBuild = 1,
        NewMinor = 2,
        NewMajor = 3,
        None = Custom
    }
}
