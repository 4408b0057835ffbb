/*
 * Switches the graph control to its simplified view by passing true to SwitchView, the counterpart
 * of GraphDetailedCommand's false.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    using Resource = Resources.Base;
    using TextResource = CommonResources.Resources.TextResources;

    public class GraphSimplifiedCommand : GraphBarCommand
    {
        public override void Initialize()
        {
            this.IconResourceKey = "IxSimplified";
            this.DisplayName = this.AdditionalInfo = TextResource.SimplifiedView;
        }

        protected override void Handle()
        {
            Graph.SwitchView(true);
        }
    }
}
