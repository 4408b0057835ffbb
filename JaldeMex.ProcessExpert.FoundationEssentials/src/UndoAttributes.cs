using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    /// <summary>Marks a command whose changes the user can undo.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class UndoableAttribute : Attribute
    {
    }

    /// <summary>Marks a command that leaves no undo step, even when its base is undoable.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SkipUndoAttribute : Attribute
    {
    }
}
