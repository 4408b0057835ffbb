/*
 * Duplicate is 0, so it is the default value, and NoAction is an alias of None at 1.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public enum DuplicateActionType
    {
        None = 1,
        Duplicate = 0,
        Replace = 2,
        NoAction = None
    }
}
