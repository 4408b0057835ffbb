using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents a container class for all the required information about a new binding.
    /// </summary>
    public class GraphBindingCreationArgs
    {

        #region Fields

        /// <summary>
        /// The fields are readonly, so a creation request cannot change after it is built; any of
        /// them may be null for a binding that is only partly specified.
        /// </summary>
        private readonly GraphObject source;
        private readonly DefaultPort sourcePort;
        private readonly GraphObject destination;
        private readonly DefaultPort destinationPort;
        #endregion Fields

        #region Properties

        /// <summary>
        ///  Gets the Context, this is the contexto of which source or destination share it.
        /// </summary>
        /// <returns>
        /// The Context owner of this couple
        /// </returns>
        public BaseTemplateEditorContext Context => source != null ? source.EditorContext : destination?.EditorContext;

        /// <summary>
        /// Gets the source graph member view model.
        /// </summary>
        /// <returns>
        /// The source GraphObject
        /// </returns>
        public GraphObject Source => source;

        /// <summary>
        /// Gets the port selected on the source graph member view model.
        /// </summary>
        /// <returns>
        /// The source port.
        /// </returns>
        public DefaultPort SourcePort => sourcePort;

        /// <summary>
        /// Gets the destination graph member view model.
        /// </summary>
        /// <returns>
        /// The destination graph object member.
        /// </returns>
        public GraphObject Destination => destination;

        /// <summary>
        /// Gets the port selected on the destination graph member view model.
        /// </summary>
        /// <returns>
        /// The destination port.
        /// </returns>
        public DefaultPort DestinationPort => destinationPort;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphBindingCreationArgs" /> class.
        /// </summary>
        /// <param name="source">The source graph member view model.</param>
        /// <param name="sourcePort">The port selected on the source graph member view model.</param>
        /// <param name="destination">The destination graph member view model.</param>
        /// <param name="destinationPort">The port selected on the destination graph member view model.</param>
        public GraphBindingCreationArgs(GraphObject source, GraphObject destination = null, DefaultPort sourcePort = null, DefaultPort destinationPort = null)
        {
            this.source = source;
            this.sourcePort = sourcePort;
            this.destination = destination;
            this.destinationPort = destinationPort;
        }
        #endregion Constructors
    }
}
