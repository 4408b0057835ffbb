/*
 * Turns on search mode in the shared editor state. It is reachable from the explorer's right-click
 * menu, Ctrl+F in the explorer (Silverlight) or the editor (WPF), and the editor's edit menu.
 * Initialize copies Context.Editor.IsSearching into IsSelected so the command shows as selected
 * while search is already active. Handle only ever sets that flag to true.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{    
    /// <summary>
    /// Of the SearchCommand class.
    /// </summary>            
    [CommandBinding(typeof(TemplateExplorer), CommandTriggers.RightClick, CommandInvokingEnvironments.Silverlight, null, DisplayCategory = 70, DisplayOrder = 0)]
    [CommandBinding(typeof(TemplateExplorer), CommandTriggers.ShortcutKeyPressed, CommandInvokingEnvironments.Silverlight, null)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ShortcutKeyPressed, CommandInvokingEnvironments.Wpf, null)]    
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.MenuOpen, CommandInvokingEnvironments.Wpf, "Tws.$EditMenuItem", DisplayCategory = 30, DisplayOrder = 50)]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.F)]
    public class SearchCommand : Command, ISelectableCommand
    {
        /// <summary>
        /// Gets a value indicating whether this instance is selected.
        /// </summary>        
        public bool IsSelected { get; private set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = "IxSearch";
            // IsSelected is a snapshot, because Initialize is the only place that assigns it; it
            // changes only when the command is initialized again.
            IsSelected = Context.Editor.IsSearching;
            DisplayName = Strings.CmxFind;
            // A TemplateExplorer target gets the explorer hint, and every other target, such as
            // TemplateEditorViewModel, gets the editor hint.
            AdditionalInfo = Target is TemplateExplorer ? Strings.MsgxExplorerxFind : Strings.MsgxEditorxFind;
        }
        
        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {            
            // This writes the same flag that Initialize reads, so the next initialization marks
            // the command as selected.
            Context.Editor.IsSearching = true;
        }
    }
}
