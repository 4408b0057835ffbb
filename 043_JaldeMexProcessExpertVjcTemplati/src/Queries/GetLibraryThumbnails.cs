using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    /// <summary>
    /// Gets the Supervision Library Thumbnails
    /// </summary>
    [DataContract(Name = "GetLibraryThumbnails", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class GetLibraryThumbnails : Query<IDictionary<string, Stream>>
    {
        #region Injected Properties

        /// <summary>
        /// Re-holds the content
        /// </summary>
        private Content _content;

        /// <summary>
        /// Re-holds the library
        /// </summary>
        private string _library;

        /// <summary>
        /// Represents the Content
        /// </summary>
        [DataMember(Name = "Content")]
        public Content Content
        {
            // Null until set; it names the include content whose thumbnails are requested.
            get { return _content; }
            set { _content = value; }
        }

        /// <summary>
        /// Represents the library
        /// </summary>
        [DataMember(Name = "Library")]
        public string Library
        {
            // Library name used with Content; null until set and not validated here.
            get { return _library; }
            // Stored as given; an empty name is passed on unchanged.
            set { _library = value; }
        }
        #endregion
    }
}
