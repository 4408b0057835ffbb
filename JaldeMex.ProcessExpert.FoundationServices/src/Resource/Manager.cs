// The server's resources (tool slots, ...) and the extensions that manage them.
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;

namespace JaldeMex.ProcessExpert.FoundationServices.Resource
{
    public class Manager : IResourceManager
    {
        private readonly object sync = new object();
        private readonly List<FoundationEssentials.Resources.Resource> resources = new List<FoundationEssentials.Resources.Resource>();
        private readonly List<IExtensionManager> extensions = new List<IExtensionManager>();

        public IEnumerable<FoundationEssentials.Resources.Resource> AvailableResources
        {
            get
            {
                lock (this.sync)
                {
                    return this.resources.ToList();
                }
            }
        }

        /// <summary>
        /// The one instance of the extension type, made on first use.
        /// </summary>
        public T GetExtension<T>() where T : class, IExtensionManager
        {
            lock (this.sync)
            {
                var extension = this.extensions.OfType<T>().FirstOrDefault();
                if (extension == null)
                {
                    extension = Activator.CreateInstance<T>();
                    this.extensions.Add(extension);
                }

                return extension;
            }
        }

        /// <summary>
        /// Adds a resource; one already held under the same identity is replaced.
        /// </summary>
        public void Add(FoundationEssentials.Resources.Resource resource)
        {
            lock (this.sync)
            {
                this.resources.RemoveAll(r => r.Identity == resource.Identity);
                this.resources.Add(resource);
            }
        }

        public void Remove(string identity)
        {
            lock (this.sync)
            {
                this.resources.RemoveAll(r => r.Identity == identity);
            }
        }

        /// <summary>
        /// Gives back the resource of that identity; false when none is held under it.
        /// </summary>
        public bool ReleaseResource(string identity)
        {
            var resource = this.AvailableResources.FirstOrDefault(r => r.Identity == identity);
            if (resource == null)
            {
                return false;
            }

            resource.Release();
            return true;
        }

        /// <summary>
        /// Gives back every resource in use or kept idle.
        /// </summary>
        public void ReleaseAll()
        {
            foreach (var resource in this.AvailableResources.Where(r => r.State == ResourceState.InUse || r.State == ResourceState.Idle))
            {
                resource.Release();
            }
        }

        /// <summary>
        /// The idle resources, the ones to take back first (lowest priority, longest unused) first.
        /// </summary>
        public IEnumerable<FoundationEssentials.Resources.Resource> GetIdleResources()
        {
            return this.AvailableResources
                .Where(r => r.State == ResourceState.Idle)
                .OrderBy(r => (r as IResourceSpecificData)?.ResourcePriority ?? ResourcePriority.Normal)
                .ThenBy(r => (r as IResourceSpecificData)?.LastUsedDateTime ?? DateTime.MinValue)
                .ToList();
        }
    }
}
