/*
 * Plugs Vjc into the executable factory. The extension claims projects whose type is exactly
 * VjcProject and hands creation to VjcExecutable.Create, and the provider registers it against
 * ExecutableFactory.
 */
using System;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Vjc.Project;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    public class VjcExecutableFactoryExtension : IExecutableFactoryExtension
    {
        #region IExecutableFactoryExtension Members

        public bool CanCreateExecutable( Type projectType)
        {
            // Uses exact Type equality, so a subclass of VjcProject returns false.
            return projectType == typeof(VjcProject);
        }

        public JaldeMex.ProcessExpert.Executable.Executable CreateExecutable(ExecutableGroup executableGroup)
        {
            // The executable group is passed straight through; no check that its project is a
            // VjcProject is made here.
            return VjcExecutable.Create(executableGroup);
        }

        public string SupportedExecutableTypeName
        {
            get { return "VJC Executable"; }
        }

        #endregion
    }

    /// <summary>
    /// Implementation of IServerExtensionProvider interface
    /// </summary>
    [ServerExtensionProvider("VjcExecutableFactoryExtensionProvider", "Executable", "Vjc", typeof(ExecutableFactory))]
    public class VjcExecutableFactoryExtensionProvider : IServerExtensionProvider
    {
        #region IServerExtensionProvider Members

        /// <summary>
        /// Returns a fresh extension on each call; no instance is cached.
        /// </summary>
        public IServerExtension GetExtension()
        {
            return new VjcExecutableFactoryExtension();
        }
        #endregion
    }
}
