using System;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Source
{
    /// <summary>
    /// Transient class to transport information between 
    /// Publishing Service and ExportBookmarkPages module.
    /// </summary>
    [Serializable]
    public class BookmarkPageSettingsTransient
    {
        /// <summary>
        /// Gets/Sets the Type as Pdf/MS Office
        /// </summary>
        public string FileType { get; set; }

        /// <summary>
        /// Gets/Sets Whether to Export Book Marks.
        /// </summary>
        public string BookmarkCommand { get; set; }

        /// <summary>
        /// Gets/Sets Whether to Export Pages 
        /// </summary>
        public string PageCommand { get; set; }
    }
}
