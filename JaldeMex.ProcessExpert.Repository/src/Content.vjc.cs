using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Repository
{
    public abstract partial class Content
    {
        [Persistent]
        private string description;

        /// <summary>
        /// The text saved with the content's version (include projects keep what was said on
        /// saving them, with the date and time).
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { var old = this.description; this.description = value; this.OnModified("Description", value, old); }
        }

        [Persistent]
        private System.DateTime dateTime;

        /// <summary>
        /// The date and time the content's files were last made.
        /// </summary>
        public System.DateTime DateTime
        {
            get { return this.dateTime; }
            set { var old = this.dateTime; this.dateTime = value; this.OnModified("DateTime", value, old); }
        }

        /// <summary>Takes the file out of the content.</summary>
        public void RemoveFilePath(string file)
        {
            this.RemoveFile(file);
        }

        /// <summary>The files of the content with their sizes, in the order of <see cref="Files"/>.</summary>
        public IList<FileData> FilesInfo
        {
            get { return this.Files.Select(file => new FileData { Identifier = file, Size = this.GetFile(file).Length, ContentKey = this.Key }).ToList(); }
        }

        /// <summary>Copies the file at sourcePath into the content under the given name.</summary>
        public void AddFile(string file, string sourcePath, AddingMode mode)
        {
            this.AddFile(file, sourcePath);
        }

        /// <summary>Gives a file of the content another name.</summary>
        public void RenameFile(string file, string newName)
        {
            using (var data = new MemoryStream(File.ReadAllBytes(this.GetFile(file).FullName)))
            {
                this.RemoveFile(file);
                this.AddFile(newName, data);
            }
        }

        /// <summary>Deletes the files of the content from the disk.</summary>
        public void PurgeContent()
        {
            foreach (var file in this.Files)
            {
                File.Delete(this.PathOf(file));
            }
        }

        /// <summary>The content as xml: its identifier, version, description and files.</summary>
        public XElement GetXContent()
        {
            return new XElement(
                "Content",
                new XAttribute("Identifier", this.Identifier ?? string.Empty),
                new XAttribute("Version", this.Version ?? string.Empty),
                new XElement("Description", this.Description ?? string.Empty),
                this.Files.Select(file => new XElement("File", new XAttribute("Name", file))));
        }
    }

    /// <summary>A file of a content: its name and size.</summary>
    public class FileData
    {
        public string Identifier { get; set; }

        public long Size { get; set; }

        public long ContentKey { get; set; }
    }

    /// <summary>How a file comes into a content: as a change of it, or as a file it had already.</summary>
    public enum AddingMode
    {
        Change,
        Existing
    }

    public static partial class DomainRoot
    {
        /// <summary>A global content in the folder the path names below the global root, its folders created as needed.</summary>
        public static T CreateGlobalContent<T>(string identifier, string version, IEnumerable<string> path) where T : GlobalContent, new()
        {
            return new T { Identifier = identifier, Version = version, Parent = GetRoot(Scope.Global).CreateHierarchy(path) };
        }

        /// <summary>Puts a local content in the folder the path names, as CreateLocalContent does.</summary>
        public static void SetContentHierarchy(Content content, params string[] path)
        {
            content.Parent = GetFolder(path);
        }

        /// <summary>Puts a global content in the folder the path names below the global root, as CreateGlobalContent does.</summary>
        public static void SetGlobalContentHierarchy(Content content, IEnumerable<string> path)
        {
            content.Parent = GetRoot(Scope.Global).CreateHierarchy(path);
        }
    }
}
