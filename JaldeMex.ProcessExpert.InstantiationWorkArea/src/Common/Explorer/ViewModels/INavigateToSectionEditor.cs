namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Common.Explorer.ViewModels
{
    /// <summary>
    /// A host of a functional tree that opens the editor of a section chosen in it.
    /// </summary>
    public interface INavigateToSectionEditor
    {
        void InvokeUserCommand(string sectionName, string sectionType);
    }
}
