using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    /// <summary>
    /// An extension that gives the view model resolving a kind of conflict (an import's clashing
    /// content, ...): Mapper maps the conflict's type to the resolver's type.
    /// </summary>
    public abstract class ConflictResolverProvider : IClientExtension
    {
        protected ConflictResolverProvider()
        {
            Mapper = new Dictionary<Type, Type>();
        }

        public IMetaExtension Metadata { get; set; }

        protected Dictionary<Type, Type> Mapper { get; set; }

        /// <summary>
        /// True when a mapping's key is the conflict's type or one of its base types.
        /// </summary>
        public virtual bool CanProvideConflictResolver(object conflict)
        {
            return conflict != null && Mapper.Keys.Any(type => conflict.GetType().IsClassOrSubclass(type));
        }

        /// <summary>
        /// The resolver type of the last mapping whose key matches, so a subclass mapped after its
        /// base type wins; null when none matches.
        /// </summary>
        public virtual Type GetConflictResolverType(object conflict)
        {
            return conflict == null ? null : Mapper.Reverse().Where(map => conflict.GetType().IsClassOrSubclass(map.Key)).Select(map => map.Value).FirstOrDefault();
        }
    }
}
