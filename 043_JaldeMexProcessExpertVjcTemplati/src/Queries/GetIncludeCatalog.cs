using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.IO;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    /// <summary>
    /// Gets the Supervision Library Catalog
    /// </summary>
    [DataContract(Name = "GetIncludeCatalog", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class GetIncludeCatalog : Query<Stream>
    {
        #region Injected Properties

        /// <summary>
        /// Re-holds the content
        /// </summary>
        private Content _content;

        /// <summary>
        /// Represents the Content
        /// </summary>
        [DataMember(Name = "Content")]
        public Content Content
        {
            // Null until set; the result is a single stream for this content.
            get { return _content; }
            // Stored by reference as supplied by the caller.
            set { _content = value; }
        }
        #endregion
    }
}
