/*
 * Switches the graph control to its detailed view by passing false to SwitchView.
 * GraphSimplifiedCommand passes true instead.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    using Resource = Resources.Base;
    using TextResource = CommonResources.Resources.TextResources;
    public class GraphDetailedCommand : GraphBarCommand
    {
        public override void Initialize()
        {
            this.IconResourceKey = "IxDetailed";
            this.DisplayName = this.AdditionalInfo = TextResource.DetailedView;
        }

        protected override void Handle()
        {
            Graph.SwitchView(false);
        }
    }
}
