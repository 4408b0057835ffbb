/*
 * Lets the user pick a search result in Silverlight by double-clicking it, choosing Select from
 * its right-click menu, or pressing Return. Every route ends in Handle, which passes the row's
 * model to Context.Search.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// <p><strong>Description.</strong>Represent select node command.</p>
    /// </summary>
    [CommandBinding(typeof(SearchItemViewModel), CommandTriggers.DoubleClick, CommandInvokingEnvironments.Silverlight, "", DisplayOrder = 2, DisplayCategory = 0)]
    [CommandBinding(typeof(SearchItemViewModel), CommandTriggers.RightClick | CommandTriggers.ShortcutKeyPressed, CommandInvokingEnvironments.Silverlight, "", DisplayOrder = 2, DisplayCategory = 0)]
    [KeyInputGestureBinding(KeyData.Return)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The coupling is due to a framework behavior")]
    public class SearchNodeFocusCommand : Command
    {
        /// <summary>
        /// <see cref="Command.Initialize"/>
        /// </summary>
        public override void Initialize()
        {
            // Only a caption is set; this command has no icon and no additional info text.
            DisplayName = Strings.Select;
        }

        /// <summary>
        /// <see cref="AbstractCommand.Handle"/>
        /// </summary>         
        protected override void Handle()
        {
            // The SearchItemViewModel's Model, not the view model, is what the context receives.
            Context.Search(Target.Model);
        }
    }
}
