/*
 * Role is 0, Interface is 1 and Template is 2, so Role is the default value.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable
{
    public enum RuleTableType
    {
        Role,
        Interface,
        Template
    }
}
