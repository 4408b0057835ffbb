/*
 * Persists a compiled DLL's file name together with the compiled templates built into it. Both
 * persistent properties report changes through OnModified only when the value differs.
 * AddSourceClass and RemoveSourceClass keep each template's Assembly back-reference in step with
 * the list, and InUse is true only while that list is non-empty. The file path is resolved under a
 * shared Bin folder that is created on first access.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
	[Persistible(Global = true)]
	public class CompiledAssembly : Entity
	{
		[Persistent]
		private string name;
		[Persistent]
		private IList<CompiledTemplate> sourceClasses;

		[Persistent]
		public string Name
		{
			get => name;
            set
			{
				if(name != value)
				{
					var oldValue = name;
					name = value;
					OnModified("Name", value, oldValue);
				}
			}
		}

		[Persistent]
		[ExposeAsReadOnly]
		public IList<CompiledTemplate> SourceClasses
		{
			// Wraps the live list, so callers see later additions but cannot change it; changes
			// must go through AddSourceClass or RemoveSourceClass.
			get => new ReadOnlyCollection<CompiledTemplate>(sourceClasses);
            private set
			{
				if(sourceClasses != value)
				{
					var oldValue = sourceClasses;
					sourceClasses = value;
					OnModified("SourceClasses", value, oldValue);
				}
			}
		}

		/// <summary>
		/// Is the assembly in use currently? Wait for warmup to destroy
		/// </summary>
		public bool InUse => sourceClasses.Count > 0;
        
		public string AssemblyPath => Path.Combine(AssemblyRootFolder, Name);

        private static string assemblyRootFolder;
        /// <summary>
        /// The folder is computed once and cached; a null or empty cached value recomputes it.
        /// </summary>
        public static string AssemblyRootFolder => string.IsNullOrEmpty(assemblyRootFolder)
            ? assemblyRootFolder = CreateAssemblyFolder()
            : assemblyRootFolder;

	    private static string CreateAssemblyFolder()
	    {
	        var path = Path.Combine(SvcExecutionContext.Current.DataProvider.Directory("Global"), "Library", "Bin");
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(path);
	        return path;
	    }

        public CompiledAssembly(string name)
		{
			Name = name;
			SourceClasses = new List<CompiledTemplate>();
		}

		/// <summary>
		/// Add a source class to the assembly
		/// </summary>
		public void AddSourceClass(CompiledTemplate sourceClass)
		{
			sourceClass.Assembly = this;
			sourceClasses.Add(sourceClass);
		}

		/// <summary>
		/// Remove no longer used source class
		/// </summary>
		public void RemoveSourceClass(CompiledTemplate sourceClass)
		{
			// Clearing the back-reference leaves the template unattached to any assembly.
			sourceClass.Assembly = null;
			sourceClasses.Remove(sourceClass);
		}
	}
}
