namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    /// <summary>
    /// Default mutex pass for frame contents
    /// </summary>
    public class FrameContentLock : ISimpleFrameContentLock
    {
    }
}
