/*
 * Four alignment sides, valued Left 0, Top 1, Right 2 and Bottom 3.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public enum NodeAlignment
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
