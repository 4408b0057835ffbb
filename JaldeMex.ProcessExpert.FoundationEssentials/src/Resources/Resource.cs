// Limited resources the server hands out to commands (tool slots, ...): their state, the
// constraints a use was made under, and the manager that holds them.
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    public enum ResourceState
    {
        Free,
        InUse,
        Idle,
        Boundary,
        Released
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Resources
{
    /// <summary>
    /// A condition a resource is chosen under: the resource with the lowest resistance wins,
    /// int.MaxValue rules it out.
    /// </summary>
    public interface IConstraint
    {
        string Description { get; }

        int CalculateResistance(Resource resource);

        void ApplyTo(Resource resource);

        void Release(Resource resource);
    }

    public enum ResourcePriority
    {
        Low,
        Normal,
        High
    }

    /// <summary>
    /// A server extension the resource manager keeps one instance of.
    /// </summary>
    public interface IExtensionManager
    {
    }

    public interface IResourceManager
    {
        IEnumerable<Resource> AvailableResources { get; }

        T GetExtension<T>() where T : class, IExtensionManager;

        void Add(Resource resource);

        void Remove(string identity);

        void ReleaseAll();
    }

    public abstract class Resource
    {
        private readonly List<IConstraint> constraints = new List<IConstraint>();

        protected Resource()
        {
            this.State = ResourceState.Free;
            this.SessionData = new Dictionary<string, object>();
        }

        public abstract string Identity { get; }

        /// <summary>
        /// An unlimited resource may be used by several callers at once.
        /// </summary>
        public virtual bool Unlimited
        {
            get { return true; }
        }

        public ResourceState State { get; set; }

        /// <summary>
        /// Only one instance of what the resource runs may be up on its machine at a time.
        /// </summary>
        public bool IsSingleInstance { get; set; }

        /// <summary>
        /// What the commands that use the resource keep with it, by name.
        /// </summary>
        public IDictionary<string, object> SessionData { get; private set; }

        public bool SessionDataExists(string key, out Type type)
        {
            object value;
            bool exists = this.SessionData.TryGetValue(key, out value);
            type = exists && value != null ? value.GetType() : null;
            return exists;
        }

        /// <summary>
        /// Takes the resource under the given constraints.
        /// </summary>
        public virtual void Use(List<IConstraint> constraints)
        {
            this.constraints.Clear();
            if (constraints != null)
            {
                this.constraints.AddRange(constraints);
            }

            foreach (var constraint in this.constraints)
            {
                constraint.ApplyTo(this);
            }

            this.State = ResourceState.InUse;
        }

        public void MarkUsed()
        {
            this.State = ResourceState.InUse;
        }

        /// <summary>
        /// Gives the resource back: the constraints it was taken under are released.
        /// </summary>
        public virtual void Release()
        {
            foreach (var constraint in this.constraints)
            {
                constraint.Release(this);
            }

            this.constraints.Clear();
            this.SessionData.Clear();
            this.State = ResourceState.Free;
        }

        public virtual bool Alive()
        {
            return true;
        }
    }
}
