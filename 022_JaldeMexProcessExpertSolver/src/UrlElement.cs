using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Describes URL link
    /// </summary>
    public sealed class UrlElement : DocumentLinkElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UrlElement"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public UrlElement(string identifier):base(identifier)
        {
            // Added after the base "Name" parameter, so a URL link holds exactly Name then Path.
            PathParameter = new Parameter("Path", CanonicalType.None);
            AddParameter(PathParameter);
        }

        /// <summary>
        /// Gets the path parameter.
        /// </summary>
        public Parameter PathParameter{ get; }
    }
}
