/*
 * Copies every file of a LocalContent into this content, one stream per file, and then deletes the
 * source through DomainRoot. When both share a key, nothing is copied or deleted.
 */
namespace JaldeMex.ProcessExpert.Project.Extensions
{
    using JaldeMex.ProcessExpert.Repository;

    public static class LocalContentExtension
    {
        public static void MoveContent(this Content content, LocalContent sourceContent)
        {
            if (content.Key == sourceContent.Key)
            {
                return;
            }

            foreach (var file in sourceContent.Files)
            {
                content.AddFile(file, sourceContent.GetStream(file));
            }

            DomainRoot.DeleteLocalContent(sourceContent);
        }
    }
}
