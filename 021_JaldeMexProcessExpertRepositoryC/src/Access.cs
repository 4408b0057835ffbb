/*
 * Builds a backslash-separated path from system, key and identifier, e.g. db, 42, a.txt gives
 * db\42\a.txt.
 */
namespace JaldeMex.ProcessExpert.RepositoryCache
{
    public static class Access
    {
        public const string ContentRepositoryKnownFolder = "$ContentRepository";

        public static string RelativePath(string system, long key, string identifier)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, @"{0}\{1}\{2}", system, key, identifier);
        }
    }
}
