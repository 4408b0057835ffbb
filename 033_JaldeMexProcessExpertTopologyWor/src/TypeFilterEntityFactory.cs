/*
 * Merges the entity names that a list of extensions advertise into one TypeFilterCollection, and
 * owns those extensions for disposal. Dispose follows the usual pattern: the disposed flag makes
 * repeat calls do nothing, and disposing the extensions happens only on an explicit Dispose. The
 * unmanaged hook is empty unless a subclass overrides it.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Topology;
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    public class TypeFilterEntityFactory : ITypeFilterEntityFactory, IDisposable
    {
        private bool disposed;

        public TypeFilterEntityFactory(List<ITypeFilterEntityFactoryExtension> extensions)
        {
            this.Extensions = extensions;
        }

        private List<ITypeFilterEntityFactoryExtension> Extensions { get; set; }

        /// <summary>
        /// Builds a new collection on every read, in extension order, so changes to an extension's
        /// list show up on the next read. Names that appear in more than one extension are all
        /// passed to Add.
        /// </summary>
        public TypeFilterCollection SupportedEntities
        {
            get
            {
                TypeFilterCollection supportedEntities = new TypeFilterCollection();

                foreach (ITypeFilterEntityFactoryExtension extension in this.Extensions)
                {
                    foreach (string entityName in extension.SupportedEntities)
                    {
                        supportedEntities.Add(entityName);
                    }
                }

                return supportedEntities;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                this.CleanUpManagedResources();
            }

            this.CleanUpUnmanagedResources();
            // Set after both cleanup steps, so a second Dispose returns early and extensions are
            // not disposed twice.
            this.disposed = true;
        }

        protected virtual void CleanUpUnmanagedResources()
        {
        }

        protected virtual void CleanUpManagedResources()
        {
            // Every extension passed to the constructor is disposed here, so the caller should not
            // use them after disposing the factory.
            foreach (ITypeFilterEntityFactoryExtension extension in this.Extensions)
            {
                extension.Dispose();
            }
        }
    }
}
