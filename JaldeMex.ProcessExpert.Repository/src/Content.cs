// The content repository: named, versioned sets of files (templates' private and shared content,
// instances' data, deployed executables) kept as entities in folders; each content's files lie in
// the data directory of its database under Repository/<content key>, each named by its file id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Repository
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository")]
    public partial class Folder : Entity
    {
        [Persistent]
        private string identifier;

        [Persistent]
        private Reference<Folder> parent;

        public string Identifier
        {
            get { return this.identifier; }
            set { var old = this.identifier; this.identifier = value; this.OnModified("Identifier", value, old); }
        }

        public Folder Parent
        {
            get { return this.parent; }
            set { Folder old = this.parent; this.parent = value; this.OnModified("Parent", value, old); }
        }

        public IList<Content> Contents
        {
            get { return Context.Current.Where<Content>("Parent = ?", this.Key); }
        }

        public void RemoveContent(Content content)
        {
            if (content.Parent == this)
            {
                content.Parent = null;
            }
        }

        /// <summary>The folders whose parent this one is.</summary>
        public IList<Folder> Children
        {
            get { return Context.Current.Where<Folder>("Parent = ?", this.Key); }
        }

        /// <summary>Deletes a content of this folder.</summary>
        public void Delete(Content content)
        {
            this.RemoveContent(content);
            content.Delete();
        }

        /// <summary>Deletes a child folder of this folder.</summary>
        public void Delete(Folder folder)
        {
            if (folder.Parent == this)
            {
                folder.Parent = null;
            }

            folder.Delete();
        }
    }

    /// <summary>A folder of the contents owned by the entities of one system.</summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository")]
    public class LocalFolder : Folder
    {
    }

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository")]
    public abstract partial class Content : Entity, ICloneable
    {
        [Persistent]
        private string identifier;

        [Persistent]
        private string version;

        [Persistent]
        private Guid signature = Guid.NewGuid();

        [Persistent]
        private Reference<Folder> parent;

        [Persistent]
        private List<string> files = new List<string>();

        public string Identifier
        {
            get { return this.identifier; }
            set { var old = this.identifier; this.identifier = value; this.OnModified("Identifier", value, old); }
        }

        public string Version
        {
            get { return this.version; }
            set { var old = this.version; this.version = value; this.OnModified("Version", value, old); }
        }

        /// <summary>Changes whenever a file of the content changes.</summary>
        public Guid Signature
        {
            get { return this.signature; }
            set { var old = this.signature; this.signature = value; this.OnModified("Signature", value, old); }
        }

        public Folder Parent
        {
            get { return this.parent; }
            set { Folder old = this.parent; this.parent = value; this.OnModified("Parent", value, old); }
        }

        /// <summary>The names of the content's files; cleared by an owner that lets the content go.</summary>
        public IList<string> Files
        {
            get { return this.files; }
        }

        private string Location
        {
            get
            {
                var context = Context.Current;
                var root = context == null ? Path.GetTempPath() : context.Directory(this.Database ?? context.Database);
                var path = Path.Combine(root, "Repository", this.Key.ToString(System.Globalization.CultureInfo.InvariantCulture));
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The folder of the content's files, each named by its file id (as a tool's cache reads them).</summary>
        public string StorageFolder
        {
            get { return this.Location; }
        }

        /// <summary>The id a file of a content is stored under: the same for a name in any case.</summary>
        public static Guid FileId(string file)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
            {
                return new Guid(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(file.ToUpperInvariant())));
            }
        }

        private string PathOf(string file)
        {
            var name = Path.GetFileName(file);
            if (string.IsNullOrEmpty(name) || name != file)
            {
                throw new ArgumentException("Invalid content file name: " + file);
            }

            return Path.Combine(this.Location, FileId(name).ToString());
        }

        public bool ContainFile(string file)
        {
            return this.files.Contains(file, StringComparer.OrdinalIgnoreCase);
        }

        public void AddFile(string file, Stream data)
        {
            using (var target = File.Create(this.PathOf(file)))
            {
                data.CopyTo(target);
            }

            this.Touch(file);
        }

        /// <summary>Copies the file at sourcePath into the content under the given name.</summary>
        public void AddFile(string file, string sourcePath)
        {
            var target = this.PathOf(file);
            if (!string.Equals(Path.GetFullPath(sourcePath), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(sourcePath, target, true);
            }

            this.Touch(file);
        }

        public void RemoveFile(string file)
        {
            File.Delete(this.PathOf(file));
            var old = this.files.ToList();
            this.files.RemoveAll(f => string.Equals(f, file, StringComparison.OrdinalIgnoreCase));
            this.OnModified("Files", this.files, old);
            this.Signature = Guid.NewGuid();
        }

        /// <summary>
        /// The file to work on: a copy under its name in the content's working folder (the folder
        /// holds the content's files by name, as the tools read them), taken again from the store
        /// when the stored file is newer; AddFile takes the copy back into the content. Null for a
        /// file the content doesn't hold.
        /// </summary>
        public FileInfo GetFile(string file)
        {
            if (!this.ContainFile(file))
            {
                return null;
            }

            var stored = this.PathOf(file);
            var folder = Directory.CreateDirectory(Path.Combine(this.Location, "Working")).FullName;
            var copy = Path.Combine(folder, file);
            if (!File.Exists(copy) || File.GetLastWriteTimeUtc(stored) > File.GetLastWriteTimeUtc(copy))
            {
                File.Copy(stored, copy, true);
            }

            return new FileInfo(copy);
        }

        public Stream GetStream(string file)
        {
            return this.GetFile(file).OpenRead();
        }

        /// <summary>Writes a stream into a file of the content without taking a lock on the content.</summary>
        public void UnsafeCopyStream(string file, Stream source)
        {
            using (var target = File.Create(this.PathOf(file)))
            {
                source.CopyTo(target);
            }
        }

        public void Clear()
        {
            foreach (var file in this.files.ToList())
            {
                this.RemoveFile(file);
            }
        }

        /// <summary>A new content of the same class holding copies of the files.</summary>
        public object Clone()
        {
            var copy = (Content)Activator.CreateInstance(this.GetType(), true);
            copy.identifier = this.identifier;
            copy.version = this.version;
            copy.parent = this.parent;
            foreach (var file in this.files)
            {
                copy.AddFile(file, this.PathOf(file));
            }

            return copy;
        }

        public override void Evict()
        {
            var location = this.Location;
            base.Evict();
            if (Directory.Exists(location))
            {
                Directory.Delete(location, true);
            }
        }

        private void Touch(string file)
        {
            if (!this.ContainFile(file))
            {
                var old = this.files.ToList();
                this.files.Add(file);
                this.OnModified("Files", this.files, old);
            }

            this.Signature = Guid.NewGuid();
        }
    }

    /// <summary>Content owned by one entity of a system.</summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository")]
    public class LocalContent : Content
    {
    }

    /// <summary>Content shared through references (templates' contents).</summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository")]
    public class GlobalContent : Content
    {
    }

    /// <summary>Content of a template being saved, kept until the save completes or is cancelled.</summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository")]
    public class GlobalSaveContent : GlobalContent
    {
    }

    /// <summary>A use of a content by an entity (its User).</summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository")]
    public abstract class ContentReference : Entity
    {
        [Persistent]
        private Reference<Content> content;

        [Persistent]
        private long user;

        [Persistent]
        private string userClass;

        protected ContentReference()
        {
        }

        protected ContentReference(Entity user, Content content)
        {
            this.content = content;
            this.user = user.Key;
            this.userClass = user.GetType().AssemblyQualifiedName;
        }

        protected Content Target
        {
            get { return this.content; }
            set { Content old = this.content; this.content = value; this.OnModified("Content", value, old); }
        }

        /// <summary>The content referred to.</summary>
        public Content Content
        {
            get { return this.Target; }
        }

        /// <summary>The entity using the content; throws when it no longer exists.</summary>
        public Entity User
        {
            get { return (Entity)Context.Current.Open(Type.GetType(this.userClass, true), this.user); }
        }
    }

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository")]
    public class GlobalContentReference : ContentReference
    {
        public GlobalContentReference()
        {
        }

        public GlobalContentReference(Entity user, GlobalContent content)
            : base(user, content)
        {
        }

        public GlobalContent Content
        {
            get { return (GlobalContent)this.Target; }
            set { this.Target = value; }
        }
    }

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Repository")]
    public class LocalContentReference : ContentReference
    {
        public LocalContentReference()
        {
        }

        public LocalContentReference(Entity user, Content content)
            : base(user, content)
        {
        }

        public LocalContent Content
        {
            get { return (LocalContent)this.Target; }
            set { this.Target = value; }
        }
    }

    /// <summary>Creates, finds and deletes contents in the current system's repository.</summary>
    public static partial class DomainRoot
    {
        /// <summary>A content in no folder.</summary>
        public static T CreateFloatingLocalContent<T>() where T : LocalContent, new()
        {
            return new T { Identifier = Guid.NewGuid().ToString(), Version = "0.0.0" };
        }

        /// <summary>A content in the folder the path names, its folders created as needed.</summary>
        public static T CreateLocalContent<T>(string identifier, string version, IEnumerable<string> path) where T : LocalContent, new()
        {
            return new T { Identifier = identifier, Version = version, Parent = GetFolder(path) };
        }

        public static void DeleteLocalContent(LocalContent content)
        {
            if (content == null)
            {
                return;
            }

            foreach (var reference in Context.Current.Where<LocalContentReference>("Content = ?", content.Key))
            {
                reference.Evict();
            }

            content.Evict();
        }

        public static void DeleteGlobalContent(GlobalContent content)
        {
            if (content == null)
            {
                return;
            }

            foreach (var reference in Context.Current.Where<GlobalContentReference>("Content = ?", content.Key))
            {
                reference.Evict();
            }

            content.Evict();
        }

        public static IEnumerable<T> Search<T>(string identifier, string version) where T : Content
        {
            return Context.Current.Where<T>("Identifier = ? AND Version = ?", identifier, version);
        }

        public static Folder GetFolder(IEnumerable<string> path)
        {
            Folder folder = null;
            foreach (var name in path ?? Enumerable.Empty<string>())
            {
                var found = folder == null
                    ? Context.Current.Where<Folder>("Identifier = ? AND Parent IS NULL", name).FirstOrDefault()
                    : Context.Current.First<Folder>("Identifier = ? AND Parent = ?", name, folder.Key);
                folder = found ?? new Folder { Identifier = name, Parent = folder };
            }

            return folder;
        }
    }
}
