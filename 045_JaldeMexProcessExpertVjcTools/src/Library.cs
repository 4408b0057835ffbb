using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using GraphicsBuilder;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Tools.Utilities;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Wraps a Citect VC Library and provides methods to
    /// get and manipulate data in a Citect Library.
    /// </summary>
    public class Library
    {
        /// <summary>
        /// Gets the project that the library belongs to.
        /// </summary>
        public VjcProject Project { get; private set; }

        /// <summary>
        /// Gets the name of the library.
        /// </summary>
        public string Name { get; private set; }

        public Library(VjcProject project, string name)
        {
            Project = project;
            Name = name;
        }

        /// <summary>
        /// Lazy, like the property walk: the builder holds one cursor, so another library walk must
        /// not start before this one ends.
        /// </summary>
        public IEnumerable<Genie> EnumerateGenies()
        {
            IGraphicsBuilder2 g = VjcSession.Installed.Gba;
            string objName = null;

            // The walk stops when the builder reports no more items or gives back a null name, so
            // a null name is never yielded.
            for (bool more = GraphicsAutomation.IterateWrapper(g, gb => gb.LibraryFirstObject(Project.Name, Name, 1, out objName));
                 more && objName != null;
                 more = GraphicsAutomation.IterateWrapper(g, gb => gb.LibraryNextObject(out objName)))
            {
                yield return new Genie(this, objName);
            }
        }
    }
}
