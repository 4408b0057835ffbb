// The entities a context holds in memory: those it loaded or created in the current transaction,
// whether written yet or not.
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Data
{
    public partial class Context
    {
        public EntityHolder Holder
        {
            get { return new EntityHolder(this.identity.Values); }
        }
    }

    public sealed class EntityHolder
    {
        private readonly IEnumerable<Entity> entities;

        internal EntityHolder(IEnumerable<Entity> entities)
        {
            this.entities = entities;
        }

        public IList<T> All<T>() where T : class
        {
            return this.entities.OfType<T>().ToList();
        }
    }
}
