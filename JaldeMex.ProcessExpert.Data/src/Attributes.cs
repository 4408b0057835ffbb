// Attributes that mark the domain's classes and members for the data layer.
using System;

namespace JaldeMex.ProcessExpert.Data.Attribute
{
    /// <summary>
    /// A class stored in a table of its own; Global ones live in the global database.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = false)]
    public sealed class PersistibleAttribute : System.Attribute
    {
        public PersistibleAttribute()
        {
            this.Check = true;
        }

        public bool Global { get; set; }

        /// <summary>Whether the class's references are checked; kept for the class's readers.</summary>
        public bool Check { get; set; }
    }

    /// <summary>
    /// A field (the column's storage) or property (the column's name) kept in the database.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class PersistentAttribute : System.Attribute
    {
        /// <summary>The column gets an index.</summary>
        public bool Indexed { get; set; }
    }

    /// <summary>
    /// A struct stored inside the column of the entity that holds it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Struct | AttributeTargets.Class)]
    public sealed class EmbeddableAttribute : System.Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : System.Attribute
    {
    }

    /// <summary>
    /// A reference loaded together with its owner.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class EagerLoadAttribute : System.Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
    public sealed class ExposeAsReadOnlyAttribute : System.Attribute
    {
    }

    /// <summary>
    /// A change of this member is published to the clients even when the class is not watched.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class)]
    public sealed class NotifyChangeAttribute : System.Attribute
    {
    }

    public enum TriggerOrder
    {
        First,
        Pre,
        Before,
        BeforeChange,
        Second,
        UnPlanned,
        After,
        Post,
        PreCommit,
        Last,
        End
    }

    /// <summary>
    /// Names a method of the entity that OnModified calls when the member changes: orders up to
    /// UnPlanned run before the change is recorded, the others after it; PreCommit ones run again
    /// at commit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public sealed class TriggerAttribute : System.Attribute
    {
        public TriggerAttribute(TriggerOrder order, string method)
        {
            this.Order = order;
            this.Method = method;
        }

        public TriggerOrder Order { get; private set; }

        public string Method { get; private set; }
    }
}
