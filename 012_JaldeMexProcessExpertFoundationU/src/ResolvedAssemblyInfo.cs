namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Provide single file dependency information resolved dynamically assembly.
    /// </summary>
    public class ResolvedAssemblyInfo
    {
        private Assembly assembly;

        /// <summary>
        /// Initializes a new instance of the ResolvedAssemblyInfo class.
        /// </summary>
        /// <param name="assemblyPath">Path to assembly file</param>
        public ResolvedAssemblyInfo(string assemblyPath)
        {
            this.AssemblyFile = assemblyPath;
        }

        /// <summary>
        /// Gets the path to assembly.
        /// </summary>
        public string AssemblyFile { get; private set; }

        /// <summary>
        /// Gets loaded assembly from the given path. Assembly will be loaded only once.
        /// </summary>
        public Assembly Assembly
        {
            get
            {
                if (this.assembly == null)
                {
                    this.Load();
                }

                return this.assembly;
            }
        }

        private void Load()
        {
            try
            {
                this.assembly = Assembly.LoadFrom(this.AssemblyFile);
            }
            catch (BadImageFormatException exception)
            {
                Loggers.Infrastructure.TraceException(exception.Message, exception);
            }
        }
    }
}
