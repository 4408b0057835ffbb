/*
 * Anti command bound to the same menu trigger and tree item type as OpenAndCloseExplorerItem, and
 * it names that command as the one to void.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands
{
    [CommandBinding(typeof(IInnerContentContainerTreeItemViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.Client)]
    public class OpenAndCloseExplorerItemAntiCommand : AntiCommand
    {
        /// <summary>
        /// Gets the command types that this command is compatible with.
        /// </summary>
        public override ReadOnlyCollection<Type> CommandsAllowed
        {
            get
            {
                // Each access builds a new empty list, so no command types are allowed alongside
                // it.
                return new ReadOnlyCollection<Type>(new List<Type>());
            }
        }


        public override ReadOnlyCollection<Type> CommandsToBeVoided
        { 
            get{
                // Only OpenAndCloseExplorerItem is listed, and a new collection is built on each
                // access.
                return new ReadOnlyCollection<Type>(new List<Type>() { typeof(OpenAndCloseExplorerItem) });
            }
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Always executable, and Initialize does nothing.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }
    }
}
