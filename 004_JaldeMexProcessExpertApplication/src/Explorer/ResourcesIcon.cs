namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    /// <summary>
    /// The keys of the application work area's icons among the frame views' resources.
    /// </summary>
    public enum ResourcesIcon
    {
        Folder,
        Application
    }
}
