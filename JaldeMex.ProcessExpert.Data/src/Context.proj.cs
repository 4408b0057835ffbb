// A query with the condition also given as a predicate over the entity and the arguments.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Data
{
    public partial class Context
    {
        /// <summary>
        /// The entities of T that meet the condition (SQL, '?' for the arguments) and the predicate.
        /// </summary>
        public IList<T> Where<T>(string condition, Func<T, object[], bool> predicate, params object[] args) where T : class
        {
            return this.Where<T>(condition, args).Where(entity => predicate(entity, args)).ToList();
        }
    }
}
