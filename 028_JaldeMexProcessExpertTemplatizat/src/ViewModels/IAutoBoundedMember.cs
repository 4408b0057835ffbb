using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A bindable, directional graph member with ports and a context, able to spawn an
    /// opposite-direction counterpart.
    /// </summary>
    public interface IAutoBoundedMember : IOptimizedBindingObject, IBindableObject, IMemberDirection, IGraphicalMember, Context.IContextualizedObject, CanvasFoundation.Core.Port.IPortContainer, IDirectionableViewModel
    {
        /// <summary>
        ///     Returns true if element can have an autobounded
        ///     uncertain object (an element with direction type
        ///     inverse from itself).
        /// </summary>          
        bool CanCreateAutoBoundedObject();
    }
}
