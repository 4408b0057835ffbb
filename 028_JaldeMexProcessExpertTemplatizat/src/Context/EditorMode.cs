/*
 * Editor modes where View is an alias of ReadOnly, so both names equal 0 and Edit is 1.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    public enum EditorMode
    {
        ReadOnly,
        Edit,
        View = ReadOnly
    }
}
