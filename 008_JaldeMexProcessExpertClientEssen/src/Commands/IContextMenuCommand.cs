namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    using System.Collections.Generic;
    using System.Windows.Input;
    using FoundationEssentials.Commands;
    using UIFramework;

    /// <summary>
    /// A command offered in a menu: its display data, the user command it runs and its sub-menu.
    /// </summary>
    public interface IContextMenuCommand : ICommand
    {
        string HotkeyLabel { get; }

        string Name { get; }

        int Order { get; }

        string ToolTip { get; set; }

        string ReasonIfDisabled { get; }

        int DisplayCategory { get; }

        bool HasSeparator { get; set; }

        bool IsDefault { get; set; }

        bool IsChecked { get; set; }

        string IconResource { get; set; }

        string IconFill { get; }

        UserCommand UserCommand { get; }

        IList<IContextMenuCommand> SubmenuCommands { get; }

        IFeedbackHandler CommandFeedbackHandler { get; }

        IViewFrame Frame { get; }
    }
}
