namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A row of a grid whose cells are edited asynchronously (the edit commits when the server answers).
    /// </summary>
    public interface IGridColumnAsyncEditable
    {
    }

    /// <summary>
    /// A list view model shown in the work area's own data grid.
    /// </summary>
    public interface ICustomDataGrid
    {
    }
}
