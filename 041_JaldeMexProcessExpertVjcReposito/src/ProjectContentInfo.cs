using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Repository
{
    /// <summary>
    /// An include project's content with the size its files take in the repository.
    /// </summary>
    public class ProjectContentInfo
    {
        public ProjectContentInfo(GlobalProjectContent content)
        {
            this.Content = content;
            this.Size = content.Files.Sum(file => content.GetFile(file).Length);
        }

        public GlobalProjectContent Content { get; private set; }

        /// <summary>
        /// Gets the total size of the content's files, in bytes.
        /// </summary>
        public long Size { get; private set; }
    }
}
