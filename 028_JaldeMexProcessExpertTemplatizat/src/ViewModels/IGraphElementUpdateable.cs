/*
 * Single Update method that accepts an untyped target object.
 */
using yWorks.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IGraphElementUpdateable
    {
        void Update(object target);
    }
}
