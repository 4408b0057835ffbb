using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    /// <summary>
    /// Marks a class as a command of the client.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class CommandAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a command shown to the user for display only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DisplayCommandAttribute : Attribute
    {
    }

    /// <summary>
    /// Where a command is visible.
    /// </summary>
    public enum CommandVisibility
    {
    }

    /// <summary>
    /// The state of a command in the client's menus and toolbars.
    /// </summary>
    public enum CommandStatus
    {
    }

    /// <summary>
    /// Keys by their key codes; a code converts to <see cref="KeyData"/> by cast.
    /// </summary>
    public enum KeyCode
    {
        D0 = KeyData.D0
    }
}
