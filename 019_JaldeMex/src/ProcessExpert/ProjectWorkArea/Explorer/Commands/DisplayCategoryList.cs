namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    /// <summary>
    /// Menu categories the project explorer's commands are listed under.
    /// </summary>
    public enum DisplayCategoryList
    {
        Open = 20,
        Edit = 30
    }
}
