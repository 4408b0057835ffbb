using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Menu categories of the supervision commands, on the places of the shared command categories.
    /// </summary>
    public enum CommandDisplayCategories
    {
        Creators = CommandCategory.New,
        Modifiers = CommandCategory.Edit
    }

    /// <summary>
    /// Places of the supervision commands within their category.
    /// </summary>
    public enum CommandDisplayOrder
    {
        Modifiers_Specific,
        Modifiers_SpecificPageStyle,
        Modifiers_PageStyleDeleteOfPagetype
    }
}
