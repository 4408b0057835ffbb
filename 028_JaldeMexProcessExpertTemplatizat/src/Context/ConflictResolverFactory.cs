/*
 * Picks and builds a resolver for a given conflict. The constructor keeps a list of the context's
 * extensions that are ConflictResolverProviders with metadata stage "Templatization".
 * GetConflictResolver asks those providers in list order and instantiates the type named by the
 * first one that accepts the conflict.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    public class ConflictResolverFactory
    {
        public List<ConflictResolverProvider> Providers { get; private set; }
        public TemplatizationContext Context { get; set; }

        public ConflictResolverFactory(TemplatizationContext context)
        {
            this.Context = context;
            this.Providers = this.Context.Extensions.OfType<ConflictResolverProvider>().Where(e=>e.Metadata.Stage=="Templatization").ToList();
        } 

        public ConflictResolver GetConflictResolver(object conflict, Action<MessageBoxResult, object> handle)
        {
            Type type = GetConflictResolverType(this.Providers, conflict);

            // Activator passes conflict, context and handle to the type's constructor; null comes
            // back when no provider matched or the created instance is not a ConflictResolver.
            return type != null ? Activator.CreateInstance(type, conflict, this.Context, handle) as ConflictResolver : null;
        }

        private static Type GetConflictResolverType(IEnumerable<ConflictResolverProvider> providers, object conflict)
        {
            return providers.Where(provider => provider.CanProvideConflictResolver(conflict)).Select(provider => provider.GetConflictResolverType(conflict)).FirstOrDefault();
        }
    }
}
