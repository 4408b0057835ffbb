// The repository members the templatization import and facets use: the root folders of the
// scopes, hierarchies of folders under them, a folder adopting a content, a content taking over
// another's files, and a content read from a package leaving the store.
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Repository
{
    /// <summary>The parts of the repository: each has a root folder of its own.</summary>
    public enum Scope
    {
        Global,
        Local,
        Temporary,
        All,
        Machine,
        Current,
        SystemContent
    }

    public static partial class DomainRoot
    {
        /// <summary>The root folder of the scope (a top folder named after it; All's is the Global root), made when first asked.</summary>
        public static Folder GetRoot(Scope scope)
        {
            return GetFolder(new[] { (scope == Scope.All ? Scope.Global : scope).ToString() });
        }

        /// <summary>Where a domain keeps the contents of a class: the domain's folder, then the class's.</summary>
        public static string[] GetBaseHierarchy(string domain, Type type)
        {
            return new[] { domain, type.Name };
        }
    }

    public partial class Folder
    {
        public void Add(Content content)
        {
            content.Parent = this;
        }

        /// <summary>The folder the path names below this one, its folders made as needed.</summary>
        public Folder CreateHierarchy(IEnumerable<string> path)
        {
            var folder = this;
            foreach (var name in path ?? Enumerable.Empty<string>())
            {
                folder = Context.Current.First<Folder>("Identifier = ? AND Parent = ?", name, folder.Key)
                    ?? new Folder { Identifier = name, Parent = folder };
            }

            return folder;
        }
    }

    public abstract partial class Content
    {
        /// <summary>
        /// A content's name, version and signature, as an export (a migration's parts, a project's
        /// package) holds them, and its files (names and data), so the content comes whole into
        /// another system.
        /// </summary>
        public override void Write(Data.Externalization.IWriter writer)
        {
            base.Write(writer);
            writer.Write("Identifier", this.Identifier);
            writer.Write("Version", this.Version);
            writer.Write("Signature", this.Signature);
            writer.Write("Files", this.Files.ToList());
            writer.Write("Data", this.Files.Select(file => System.IO.File.ReadAllBytes(this.PathOf(file))).ToList());
        }

        public override void Read(Data.Externalization.IReader reader)
        {
            base.Read(reader);
            this.Identifier = reader.Read<string>("Identifier");
            this.Version = reader.Read<string>("Version");
            var files = reader.Read<List<string>>("Files") ?? new List<string>();
            var data = reader.Read<List<byte[]>>("Data");
            for (int i = 0; i < files.Count; i++)
            {
                this.AddFile(files[i], new System.IO.MemoryStream(data[i]));
            }

            this.Signature = reader.Read<Guid>("Signature");
        }

        /// <summary>
        /// Replaces this content's files by copies of the other's and takes its signature, so
        /// what refers to the other's signature finds this content.
        /// </summary>
        public void Overwrite(Content other)
        {
            this.Clear();
            foreach (var file in other.Files.ToList())
            {
                this.AddFile(file, other.PathOf(file));
            }

            this.Signature = other.Signature;
        }

        /// <summary>
        /// Takes the content out of the store (its files go with it): used for a content read
        /// from a package once another content took its place.
        /// </summary>
        public void Invalidate()
        {
            this.Evict();
        }
    }
}
