using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public static class FileTypes
    {
        public const string DbfExtension = ".dbf";
        public const string RdbExtension = ".rdb";
        public const string IndexExtension = ".ndx";

        // File extension for Citect pages
        public const string PageExtension = ".ctg";

        // Dbf file names (with extension)
        public const string IncludeDbf       = "Include.dbf";
        public const string PagesDbf         = "pages.dbf";

        // Table names (without extension)
        public const string PagesTable       = "pages";
        public const string IncludeTable     = "Include";
        public const string BackupPageDbfExtension = ".$pgdbfhk";
        public const string PageDynObjFile = "pgdynobj.dbf";

        public const string VariableFile = "variable.dbf";

        public const string BackupMasterDbfExtension = ".$masterdbfhk";

        // The project information file
        public const string CitFile = VjcProject.ProjectCitFileName;

        /// <summary>
        /// The table files (with extension) that hold a page's records.
        /// </summary>
        public static IEnumerable<string> EnumerateTableFileNames()
        {
            return PageManagement.GetPageTableFileNames();
        }

        /// <summary>
        /// Every page is stored as three files sharing one base name; the .ctg entry is rewritten
        /// to get the .ctf and .rdb extensions.
        /// </summary>
        public static readonly IReadOnlyCollection<string> PageFileExtensions = new List<string>
        {
            PageExtension,
            PageExtension.Replace(".ctg", ".ctf"),
            PageExtension.Replace(".ctg", RdbExtension)
        }.AsReadOnly();
    }
}
