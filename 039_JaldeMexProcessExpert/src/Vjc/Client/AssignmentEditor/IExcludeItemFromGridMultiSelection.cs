namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
    /// <summary>
    /// Marks an assignment editor item that is left out when several rows of the grid are selected.
    /// </summary>
    public interface IExcludeItemFromGridMultiSelection
    {
    }
}
