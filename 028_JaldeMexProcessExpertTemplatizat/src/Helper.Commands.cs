using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public static partial class Helper
    {
        /// <summary>
        /// Releases the menu commands a view built (their submenus first, then the commands they
        /// wrap) and empties the list, before the view builds new ones or goes away.
        /// </summary>
        public static void CleanCommands(IList<IContextMenuCommand> commands)
        {
            if (commands == null)
            {
                return;
            }

            foreach (var command in commands)
            {
                if (command == null)
                {
                    continue;
                }

                if (command.SubmenuCommands != null && !command.SubmenuCommands.IsReadOnly)
                {
                    CleanCommands(command.SubmenuCommands);
                }

                (command.UserCommand as IDisposable)?.Dispose();
                (command as IDisposable)?.Dispose();
            }

            if (!commands.IsReadOnly)
            {
                commands.Clear();
            }
        }
    }
}
