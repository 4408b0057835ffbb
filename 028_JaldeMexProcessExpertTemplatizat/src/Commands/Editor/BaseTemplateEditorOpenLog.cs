namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using ClientEssentials.UIFramework.Extensions;

    using FoundationEssentials.Commands;
    
    using Resources.Base;
    
    using ViewModels;

    /// <summary>
    /// The base template editor open log command.
    /// </summary>
    public class BaseTemplateEditorOpenLog : BaseTemplateOpenToolCommand
    {
        /// <inheritdoc />
        public override void Initialize()
        {
            // The log tool opens pinned; the context-menu and menu subclasses below only add their
            // bindings.
            this.DisplayName = this.AdditionalInfo = Strings.CmxOpenLog;
            this.TypeTool = typeof(LogViewModel);
        }

        /// <inheritdoc />
        public override IGraphicalTool GetNewInstanceTool()
        {
            // A new log view model is built on the context's view frame.
            return new LogViewModel(this.Context.ViewFrame) { IsPinned = true };
        }
    }

    /// <summary>
    /// The base template editor log context command.
    /// </summary>
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, "", DisplayCategory = 88, DisplayOrder = 55)]
    public class BaseTemplateEditorLogContextMenuCommand : BaseTemplateEditorOpenLog
    {
       
    }

    /// <summary>
    /// The base template editor log menu command.
    /// </summary>
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.Menu, CommandInvokingEnvironments.Editor, "Tws.$ViewMenuItem", DisplayCategory = 0, DisplayOrder = 45)]
    public class BaseTemplateEditorOpenLogMenu : BaseTemplateEditorOpenLog
    {        
    }
}
