namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    /// <summary>
    /// Menu categories a command binding's DisplayCategory names; menus are grouped in this order.
    /// </summary>
    public enum CommandCategory
    {
        Home = 0,
        New = 10,
        Edit = 30,
        Design = 40,
        Delete = 50
    }

    /// <summary>
    /// Display categories and orders of the explorers' commands: categories are grouped in ascending
    /// order, orders sort the commands inside one category.
    /// </summary>
    public static class CommandOrderCatalog
    {
        public const int Start = 0;
        public const int New = 10;
        public const int Delete = 50;

        public const int DetailsOrder = 10;
        public const int DeleteOrder = 100;
    }

    /// <summary>
    /// Names of the behaviour groups whose commands run once for a multiple selection.
    /// </summary>
    public static class CommandGroupCatalog
    {
        public const string Delete = "Delete";
    }
}
