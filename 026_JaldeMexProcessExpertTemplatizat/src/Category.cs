/*
 * Holds a named, ordered list of parameters that persists and externalizes itself, and keeps each
 * parameter's Category back-reference in step with membership. The mutating methods (Add, Insert,
 * InsertBefore, InsertAfter, Remove) change the list first and then set or clear
 * parameter.Category. Reorder rebuilds the order from a list of identifiers through
 * Parameter.Comparer. The Identifier and Parameters setters raise OnModified only when the value
 * actually changes. The nested Comparer puts non-deferred categories before deferred ones, and
 * orders deferred ones by their position in a given identifier list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;
using ICollectable = JaldeMex.ProcessExpert.Systems.ICollectable;

namespace JaldeMex.ProcessExpert.Templatization
{
    [Persistible(Global = true), DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public partial class Category : Entity, ICollectable, IIdentifiable
    {
        [Persistent]
        string identifier;
        [Persistent, DataMember(Name = "Parameters")]
        References<BaseParameter> parameters;
        /// <summary>
        /// Set once in the constructor; IsDeferred also becomes true when any contained parameter
        /// is deferred.
        /// </summary>
        private readonly bool deferred;

        [Persistent, DataMember]
        public string Identifier
        {
            get { return identifier; }
            set
            {
                if (identifier != value)
                {
                    var oldValue = identifier;
                    identifier = value;
                    OnModified("Identifier", value, oldValue);
                }
            }
        }

        [Persistent]
        public IList<BaseParameter> Parameters
        {
            get { return parameters; }
            private set
            {
                if (parameters != value)
                {
                    var oldValue = parameters;
                    // The field holds a new References wrapper built from value rather than value
                    // itself, so the getter returns that wrapper while OnModified reports value as
                    // the new value.
                    parameters = new References<BaseParameter>(value, this, "Parameters", false);
                    OnModified("Parameters", value, oldValue);
                }
            }
        }

        /// <summary>
        /// With no parameters, only the constructor flag decides.
        /// </summary>
        internal virtual bool IsDeferred => deferred || Parameters.Any(p => p.IsDeferred);

        internal Category(string identifier, bool deferred)
        {
            this.deferred = deferred;
            // Parameters is assigned before anything reads IsDeferred or Count, since both
            // dereference it.
            Parameters = new List<BaseParameter>();
            Identifier = identifier;
        }

        public virtual void Delete() => Evict();

        public int Count => Parameters.Count;

        public void Add(BaseParameter parameter)
        {
            Parameters.Add(parameter);
            parameter.Category = this;
        }
        public void Add(BaseParameter parameter, IEnumerable<string> identifiers)
        {
            // The position comes from SortedAdd with a comparer built from identifiers, so the new
            // parameter lands where that ordering ranks it instead of at the end.
            Parameters.SortedAdd(parameter, new Parameter.Comparer(identifiers));
            parameter.Category = this;
        }
        public void Insert(int index, BaseParameter parameter)
        {
            Parameters.Insert(index, parameter);
            parameter.Category = this;
        }
        public void InsertBefore(BaseParameter reference, BaseParameter parameter)
        {
            Parameters.InsertBefore(reference, parameter);
            parameter.Category = this;
        }
        public void InsertAfter(BaseParameter reference, BaseParameter parameter)
        {
            Parameters.InsertAfter(reference, parameter);
            parameter.Category = this;
        }
        public void Remove(BaseParameter parameter)
        {
            Parameters.Remove(parameter);
            // Category is cleared whether or not the list actually contained the parameter.
            parameter.Category = null;
        }
        public void Reorder(IEnumerable<string> identifiers)
        {
            // The snapshot is taken before Clear so the parameters are not lost; each one is then
            // re-added with SortedAdd, so the final order is whatever Parameter.Comparer ranks
            // from identifiers.
            var list = Parameters.ToList();
            var comparer = new Parameter.Comparer(identifiers);
            Parameters.Clear();
            foreach (var parameter in list) Parameters.SortedAdd(parameter, comparer);
        }

        public IEnumerable<T> Collect<T>() => Parameters.Collect<T>();

        #region Externalization
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Identifier", Identifier);
            writer.Write("Parameters", Parameters);
        }
        public override void Read(IReader reader)
        {
            base.Read(reader);
            Identifier = reader.Read("Identifier", string.Empty);
            // Fix restores each read parameter's Category back-reference to this category.
            Parameters = reader.ReadCollection<BaseParameter>("Parameters").Fix(p => p.Category = this);
        }
        #endregion

        internal class Comparer : IComparer<Category>
        {
            private readonly List<string> list;
            public Comparer(IEnumerable<string> identifiers) => list = identifiers.ToList();
            public int Compare(Category x, Category y)
            {
                // Trace: two non-deferred categories compare equal; a non-deferred one sorts
                // first; two deferred ones compare by index in the list, e.g. list ["x","y"] gives
                // 0.CompareTo(1) = -1, so x first, and an identifier missing from the list has
                // index -1 and sorts before every listed one.
                if (!x.IsDeferred && !y.IsDeferred) return 0;
                if (!x.IsDeferred && y.IsDeferred) return -1;
                if (x.IsDeferred && !y.IsDeferred) return 1;
                return list.IndexOf(x.Identifier).CompareTo(list.IndexOf(y.Identifier));
            }
        }
    }
}
