/*
 * Lets a multitarget command pass a container's select-all state to its inner command as entity
 * keys. Subclasses call InitializeVirtualizedSelectionCommand with the container, after
 * InnerCommand has been set.
 */
using System.Collections.Generic;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.ExceptionHandling;
using JaldeMex.ProcessExpert.FoundationEssentials.Performance;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// Whenever the container is in select-all mode, InnerCommand must be a TInnerCommand, since
    /// the cast there is a hard cast.
    /// </summary>
    public abstract class VirtualizedItemSelectionCommandWrapper<TInnerCommand> : StaticMultitargetCommand, IWellKnownCommandHolder
        where TInnerCommand : VirtualizedItemSelectionCommand
    {
        #region Public Properties

        public UserCommand InnerCommand { get; set; }

        #endregion

        #region Protected Methods

        protected void InitializeVirtualizedSelectionCommand(ISelectableItemContainer container)
        {
            // Only select-all mode fills the key lists; otherwise the inner command is only taken
            // out of select-all mode and works from the explicit selection.
            if( container.SelectAllMode )
            {
                var virtualCommand = (TInnerCommand) InnerCommand;
                virtualCommand.AllItemsSelected = true;

                var excludedItems = container.ExcludedItems();
                var filteredItems = container.FilteredItems();

                // Both key lists are replaced on each call rather than appended to, so keys from
                // an earlier call do not remain.
                virtualCommand.FilteredItemKeys = new List<long>();
                foreach( var item in filteredItems )
                {
                    // Each filtered or excluded item must be a view model whose Model is an
                    // Entity; the code records that entity's Key.
                    virtualCommand.FilteredItemKeys.Add( ((Entity)((IViewModel)item).Model).Key );
                }

                virtualCommand.ExcludedItemKeys = new List<long>();
                foreach( var item in excludedItems )
                {
                    virtualCommand.ExcludedItemKeys.Add( ((Entity)((IViewModel)item).Model).Key );
                }
            }
            else
            {
                // This is a soft cast, so an inner command of another type is left unchanged.
                var previousCommand = InnerCommand as TInnerCommand;
                if( previousCommand != null )
                {
                    previousCommand.AllItemsSelected = false;
                }
            }
        }

        #endregion
    }
}
