/*
 * Supplies message templates for the exceptions Content throws; templates with {0} are filled
 * through string.Format with the invariant culture.
 */
namespace JaldeMex.ProcessExpert.RepositoryCache
{
    public static class Messages
    {
        public static string FileNotFound
        {
            get
            {
                // Add fills {0} with the full local path built from the content folder and the
                // identifier.
                return "The file {0} doesn't exist";
            }
        }

        public static string DuplicateIdentifier
        {
            get
            {
                return "The content already has a file with identifier {0}";
            }
        }

        public static string BadTransfer
        {
            get
            {
                // AddFile fills {0} with the upload's returned path when its file-name part is
                // null.
                return "File {0} was not correctly transfered on server";
            }
        }

        public static string IdentifierNotFound
        {
            get
            {
                return "The content doesn't have a file with identifier {0}";
            }
        }

        public static string NewlyAdded
        {
            get
            {
                // Used by Reset, since an Added entry has no server copy to restore.
                return "The identifier {0} is newly added and therefore cannot be reseted";
            }
        }

        public static string InvalidContentState
        {
            get
            {
                // Used by Remove for a state outside the four it handles; Reset uses
                // InvalidFileState instead.
                return "Invalid content state";
            }
        }

        public static string InvalidFileState
        {
            get
            {
                return "Invalid file state";
            }
        }

        public static string IdentifierOnly
        {
            get
            {
                return "The identifier {0} is a rooted path";
            }
        }
    }
}
