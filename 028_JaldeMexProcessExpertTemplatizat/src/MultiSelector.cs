/*
 * Base for selections that keep one current target, the full list of targets and a parent object,
 * all fixed at construction.
 */
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public abstract class MultiSelector<T>
    {
        public object Parent { get; private set; }

        public T Target { get; private set; }

        public List<T> AllTargets { get; private set; }


        protected MultiSelector(T target, List<T> targets, object parent)
        {
            Target = target;
            AllTargets = targets;
            Parent = parent;
        }

    }
}
