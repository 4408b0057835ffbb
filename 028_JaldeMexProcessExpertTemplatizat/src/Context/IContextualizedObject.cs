/*
 * Exposes, read-only, the TemplatizationContext that an object belongs to.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    public interface IContextualizedObject
    {
        TemplatizationContext Context { get; }
    }
}
