using System.IO;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// The HelpItem
    /// </summary>
    public class HelpItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpItem"/> class.
        /// </summary>
        /// <param name="filepath">The filepath.</param>
        /// <param name="mappingId">The Mapping Id.</param>
        /// <param name="description">The description.</param>
        public HelpItem(string filepath, string mappingId, string description)
        {
            // FileInfo turns the path into a file name and a full path; for example
            // "..\\Guides\\A.pdf" gives FileName "A.pdf" and an absolute FilePath.
            FileInfo fileInfo = new FileInfo(filepath);
            this.FileName = fileInfo.Name;
            this.FilePath = fileInfo.FullName;
            this.MappingId = mappingId;
            this.Description = description;
        }

        /// <summary>
        /// Gets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get; private set; }

        /// <summary>
        /// Gets or sets the type of the file.
        /// </summary>
        /// <value>The type of the file.</value>
        public string FileType { get; set; }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; private set; }


        /// <summary>
        /// Gets the mapping id.
        /// </summary>
        /// <value>The mapping id.</value>
        public string MappingId { get; private set; }


        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; private set; }
    }
}
