using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Describes CR link
    /// </summary>
    public sealed class CrDocumentElement : DocumentLinkElement
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CrDocumentElement"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public CrDocumentElement(string identifier)
            : base(identifier)
        {
            // The base constructor has already added "Name", so the parameters of a CR link are
            // added in the order Name, PageNumber, Bookmark, Path.
            PageNumberParameter = new Parameter("PageNumber", CanonicalType.None);
            AddParameter(PageNumberParameter);

            BookmarkParameter = new Parameter("Bookmark", CanonicalType.None);
            AddParameter(BookmarkParameter);

            // This is a separate parameter from the one UrlElement creates; the two classes share
            // only NameParameter through the base.
            PathParameter = new Parameter("Path", CanonicalType.None);
            AddParameter(PathParameter);
        }

        /// <summary>
        /// Gets the path parameter.
        /// </summary>
        public Parameter PathParameter { get; }

        /// <summary>
        /// Gets the page number parameter.
        /// </summary>
        public Parameter PageNumberParameter { get; }

        /// <summary>
        /// Gets the bookmark parameter.
        /// </summary>
        public Parameter BookmarkParameter { get; }
    }
}
