namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.CanvasFoundation.Model;
    using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Styles;

    /// <summary>
    /// Represents view model to define connector group control behaviour
    /// </summary>
    public class LinksEditorConnectorOutputPortStyle : PortControlStyleBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LinksEditorConnectorOutputPortStyle" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public LinksEditorConnectorOutputPortStyle(object viewModel)
            : base(viewModel)
        {
            (viewModel as LinksEditorGraphConnectorGroupViewModel).PortDirection = PortDirection.Source;
            // Marks the connector group as a source port; a view model of any other type makes
            // this constructor throw on null.
            this.StyleResourceKey = "LinksEditorConnectorOutputPortControlStyle";
        }
    }
}
