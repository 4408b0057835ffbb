/*
 * Toggles the graph control's snap-to-rule setting from a popup entry in the main menu. It reports
 * the setting through ISelectableCommand.IsSelected.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    using Resource = Resources.Base;
    using TextResource = CommonResources.Resources.TextResources;
    using FoundationEssentials.Commands;
    using ViewModels;
    [CommandBinding(typeof(Controls.YGraphTemplatizationControl), CommandTriggers.Popup, CommandInvokingEnvironments.Template, "Tws.$MainMenu", DisplayCategory = 20, DisplayOrder = 20)]
    public class GraphSnapToRuleCommand : GraphBarCommand, ISelectableCommand
    {
        public bool IsSelected { get; private set; }
        public override void Initialize()
        {
            this.IconResourceKey = "TwsGraphSnapToRule";
            // IsSelected is read from the control only when the command is initialized. Handle
            // flips the control's setting but leaves this property as it was.
            this.IsSelected = this.Graph.SnapToRule;
            this.IsEditCommand = true;
            this.DisplayName = this.AdditionalInfo = Resource.Strings.SnapToRules;
        }

        protected override void Handle()
        {
            Graph.SnapToRule = !Graph.SnapToRule;
        }
    }
}
