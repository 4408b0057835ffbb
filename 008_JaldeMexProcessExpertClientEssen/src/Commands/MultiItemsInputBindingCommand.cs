/*
 * Lets an input binding find its command from several selected items. FindArgs unwraps a
 * SelectedItemsEventArgs, keeps it in a field and gives the inner routed args to the base
 * CanExecute. The base then builds a command context and calls the overridden GetClientCommand,
 * which reads that field. So GetClientCommand only runs after a FindArgs call that returned
 * non-null args. Zero or one item goes through the single-object service calls; more than one goes
 * through the multiselection calls.
 */
using System;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Performance;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// Class to execute a ClientCommand or ClientSideCommand from an InputBinding
    /// which supports multiple items.
    /// </summary>
    public class MultiItemsInputBindingCommand : InputBindingCommand
    {
        #region Private fields

        /// <summary>
        /// Every FindArgs call sets this field, including to null when the parameter is of some
        /// other type.
        /// </summary>
        private SelectedItemsEventArgs multiItemEventArgs;

        #endregion

        #region Public Properties

        /// <summary>
        /// When this is true and more than one item is selected, the first selected item is sent as
        /// the main object instead of SourceViewModel.
        /// </summary>
        public Boolean IsSourceViewModelParent { get; set; }

        #endregion

        #region Construction

        public MultiItemsInputBindingCommand(IViewFrame frame, object sourceModel, object sourceViewModel,string execContext) : base(frame, sourceModel, sourceViewModel, execContext)
        {
        }

        /// <summary>
        /// Passes a null context, which the base stores as an empty string, so single-item lookups
        /// fall back to ViewFrame.InternalName.
        /// </summary>
        public MultiItemsInputBindingCommand(IViewFrame frame, object sourceModel = null, object sourceViewModel = null) : this(frame, sourceModel, sourceViewModel, null)
        {
        }

        #endregion

        #region Private methods

        protected override ClientCommand GetClientCommand(CommandContext context)
        {
            var items = multiItemEventArgs.SelectedItems;
            object mainSelectedItem;

            // Example: with three items and IsSourceViewModelParent true, items[0] is the main
            // object. With it false, SourceViewModel is the main object, and if that is null the
            // calls below fall back to the first item.
            if( IsSourceViewModelParent && items.Count > 1 )
            {
                mainSelectedItem = items.FirstOrDefault();
            }
            else
            {
                mainSelectedItem = SourceViewModel;
            }

            var keyInputContext = context as KeyInputCommandContext;
            if( keyInputContext != null )
            {
                // With zero or one item, the lookup source is that item (or null when there is
                // none), and SourceViewModel is not used.
                if( items.Count <= 1 )
                {
                    return ViewFrame.DomainObjectService.GetClientCommandForKeyInput(items.FirstOrDefault(), context.TriggerArgs, keyInputContext.Hotkey);
                }

                return ViewFrame.DomainObjectService.GetClientMultiselectionCommandForKeyInput(mainSelectedItem ?? items.FirstOrDefault(), items.ToList(), context.TriggerArgs, keyInputContext.Hotkey);
            }

            if( items.Count <= 1 )
            {
                return ViewFrame.DomainObjectService
                                .GetClientCommands(items.FirstOrDefault(), context.Triggers, context.TriggerArgs,
                                string.IsNullOrEmpty(context.ExecContextName) 
                                ? ViewFrame.InternalName : context.ExecContextName).FirstOrDefault();
            }

            // Unlike the single-item branch, the multiselection lookup takes no execution context
            // name.
            return ViewFrame.DomainObjectService
                                .GetClientSideCommandsForMultiselection(mainSelectedItem ?? items.FirstOrDefault(), items.ToList(), context.Triggers,
                                    context.TriggerArgs).FirstOrDefault();
        }

        /// <summary>
        /// SelectedItemsEventArgs is skipped so that we can access original event args and its source.
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        protected override RoutedEventArgs FindArgs(object parameter)
        {
            // Retrieve the RoutedEventArgs
            multiItemEventArgs = parameter as SelectedItemsEventArgs;
            if (multiItemEventArgs != null)
            {
                return multiItemEventArgs.Args;
            }

            return null;
        }
        #endregion
  
    }
}
