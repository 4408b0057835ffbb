using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Base facet for Vjc templates. It keeps genie elements from being adopted or copied
    /// between members.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public abstract class VjcFacet : JaldeMex.ProcessExpert.Templatization.Facet
    {
        /// <summary>
        /// Determines whether the specified element, belonging to a member with this aspect, is adoptable to an element of the template under consideration.
        /// </summary>
        /// <param name="element">The element to check.</param>
        /// <returns><see langword="true"/> if the element is adoptable, <see langword="false"/> otherwise.</returns>
        protected override bool IsAdoptable(JaldeMex.ProcessExpert.Templatization.Element element)
        {
            // A GenieElement is never adoptable. Any other element still has to pass the base
            // check.
            return !(element is GenieElement) && base.IsAdoptable(element);
        }

        /// <summary>
        /// Determines whether attaching the specified entities to the container or the entities attached to this member, copying this member for each given entity, is permissible.
        /// </summary>
        /// <param name="target">The host entity.</param>
        /// <param name="entities">The entities to check.</param>
        /// <returns><see langword="true"/> if copying without moving is permissible (the default), <see langword="false"/> otherwise.</returns>
        protected override bool IsCopyable(object target, IList<object> entities)
        {
            // Copying onto a GenieElement target is always refused. Other targets still have to
            // pass the base check.
            return !(target is GenieElement) && base.IsCopyable(target, entities);
        }
    }
}
