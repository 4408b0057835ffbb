// One lock object per entity (type and key) of the server process, for jobs that must not run
// side by side on the same entity.
using System;
using System.Collections.Concurrent;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    public class ProcessSynchronizer
    {
        private readonly ConcurrentDictionary<Tuple<Type, long>, object> roots = new ConcurrentDictionary<Tuple<Type, long>, object>();

        public object GetSynchronizationRoot<T>(long key)
        {
            return this.roots.GetOrAdd(Tuple.Create(typeof(T), key), k => new object());
        }
    }
}
