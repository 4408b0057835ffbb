namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    /// <summary>
    /// A lock token a frame's content passes to the frame's LockUnlock: the frame locks while it holds
    /// one and unlocks when the same kind of token comes again.
    /// </summary>
    public interface ISimpleFrameContentLock
    {
    }
}
