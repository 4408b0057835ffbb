namespace JaldeMex.ProcessExpert.Controls.DataGrid.Behaviors
{
    /// <summary>
    /// A search panel of a work area: it runs the query of the text typed and shows its results.
    /// </summary>
    public interface ISearchProvider
    {
    }
}
