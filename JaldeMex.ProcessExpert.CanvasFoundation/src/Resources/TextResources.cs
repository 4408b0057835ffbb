namespace JaldeMex.ProcessExpert.CanvasFoundation.Resources
{
    /// <summary>
    /// The canvas foundation's texts; the editors name the class (an alias in the templatization work
    /// area) but read none of its texts yet.
    /// </summary>
    public static class TextResources
    {
    }
}
