namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Graph.Enums
{
    /// <summary>
    /// Whether a graph editor lets its graph be edited or only shows it.
    /// </summary>
    public enum ControlMode
    {
        Edit,
        ReadOnly
    }
}
