namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A tool that views the work area's content (navigation, toolbox); the explorer places such
    /// tools at the top left.
    /// </summary>
    public interface IToolViewer
    {
    }
}
