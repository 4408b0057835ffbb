using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    /// <summary>
    /// Anti <see cref="ExpandExplorerItem"/> command to invalidate and validate <see cref="ExpandExplorerItem"/>.
    /// </summary>
    public class ExpandExplorerItemAntiCommand : AntiCommand
    {
        /// <summary>
        /// Initialize the anti command.
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// Get the commands that are to invalidated.
        /// </summary>
        public override ReadOnlyCollection<Type> CommandsToBeVoided
        { 
            // A new read-only list is built on every read, so callers cannot change the voided set
            // shared by other instances.
            get 
            {
                // Only ExpandExplorerItem is voided; any other command type passes through
                // unaffected.
                return new ReadOnlyCollection<Type>(new List<Type>() { typeof(ExpandExplorerItem) });
            }        
        }
     
        /// <summary>
        /// Gets the command types that this command is compatible with.
        /// </summary>
        public override ReadOnlyCollection<Type> CommandsAllowed
        {
            get
            {
                return new ReadOnlyCollection<Type>(new List<Type>());
            }
        }

        /// <summary>
        /// Check whether the command can be executed or not.
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // Always executable, so the voiding step is never blocked by item state.
            return true;
        }
    }
}
