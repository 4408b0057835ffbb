namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Something the user can close (a frame, a tool item): closing may be vetoed or finish later,
    /// as the <see cref="ClosureResult"/> tells.
    /// </summary>
    public interface ICloseable
    {
        bool IsClosing { get; set; }

        ClosureResult TryClose();

        bool CanClose();
    }
}
