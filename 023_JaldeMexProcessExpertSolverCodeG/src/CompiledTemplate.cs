using System.IO;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
    /// <summary>
    /// A compiled template is stored globally so that any model can reuse the generated class of a
    /// template key; its source file lives in the shared library folder under its class name.
    /// </summary>
    [Persistible(Global = true)]
    public class CompiledTemplate : Entity
    {
        #region Fields
        /// <summary>
        /// Source code location.
        /// </summary>
        private static string sourceCodeRootFolder = null;

        /// <summary>
        /// Namespace for compiled templates.
        /// </summary>
        public const string Namespace = "JaldeMex.ProcessExpert.CompiledTemplates.Code";
        #endregion

        [Persistent]
        private long templateKey;

        [Persistent(Indexed = true)]
        private Reference<CompiledAssembly> assembly;

        [Persistent]
        private string className;

        #region Properties
        [Persistent]
        public long TemplateKey
        {
            get { return this.templateKey; }
            internal set
            {
                // Each setter raises OnModified only when the value really changes, passing new
                // and old values so the change can be tracked and persisted.
                if (this.templateKey != value)
                {
                    long old = this.templateKey;
                    this.templateKey = value;
                    this.OnModified("TemplateKey", value, old, false);
                }
            }
        }

        [Persistent(Indexed = true)]
        internal CompiledAssembly Assembly
        {
            get { return (CompiledAssembly)this.assembly; }
            set
            {
                // Comparison goes through Reference<CompiledAssembly>, so assigning the same
                // assembly raises no change notification.
                if (this.assembly != (Reference<CompiledAssembly>)value)
                {
                    CompiledAssembly old = (CompiledAssembly)this.assembly;
                    this.assembly = (Reference<CompiledAssembly>)value;
                    this.OnModified("Assembly", value, old, false);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the compiled class.
        /// </summary>
        /// <value>The class.</value>
        [Persistent]
        internal string Class
        {
            get { return this.className; }
            set
            {
                if (this.className != value)
                {
                    string old = this.className;
                    this.className = value;
                    this.OnModified("Class", value, old, false);
                }
            }
        }

        /// <summary>
        /// Gets the full name of the class.
        /// </summary>
        /// <value>The full name of the class.</value>
        public string FullClassName
        {
            // Must match the namespace that InitClass in CodeGeneratorBase emits, or the full name
            // will not resolve in the compiled assembly.
            get { return CompiledTemplate.Namespace + '.' + this.Class; }
        }

        /// <summary>
        /// Gets the source code path.
        /// </summary>
        /// <value>The source code path.</value>
        public string SourceCodePath
        {
            // The file name is the bare class name with no extension, so two templates with the
            // same Class would share and overwrite one file.
            get { return Path.Combine(SourceCodeRootFolder, this.Class); }
        }

        /// <summary>
        /// Gets the path to the compiled assembly.
        /// </summary>
        /// <value>The assembly path.</value>
        public string AssemblyPath
        {
            // Throws if no assembly has been assigned yet, for example right after the source is
            // generated.
            get { return this.Assembly.AssemblyPath; }
        }

        /// <summary>
        /// Gets the root folder for the source code.
        /// </summary>
        /// <value>The source code folder.</value>
        public static string SourceCodeRootFolder
        {
            get
            {
                // Computed once per process and cached in a static field; later changes to the
                // data provider's directory are not picked up.
                if (string.IsNullOrEmpty(CompiledTemplate.sourceCodeRootFolder))
                {
                    CompiledTemplate.sourceCodeRootFolder = Path.Combine(SvcExecutionContext.Current.DataProvider.Directory("Global"), "Library", "Source");

                    // CreateDirectory does nothing if the folder already exists, so it is safe to
                    // call on first use.
                    Directory.CreateDirectory(CompiledTemplate.sourceCodeRootFolder);
                }

                return CompiledTemplate.sourceCodeRootFolder;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Deletes the source code file.
        /// </summary>
        public override void Evict()
        {
            // The source file is removed before the entity itself is evicted. File.Delete does not
            // throw when the file is already gone.
            File.Delete(this.SourceCodePath);

            // Then do the entity stuff. 
            base.Evict();
        }
        #endregion
    }
}
