/*
 * Holds a partner executable's name, domain, path and project, and externalizes them as four named
 * string values.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    public class PartnerExecutableRecord : IExternalizable
    {
        /// <summary>
        /// All four arguments are strings, in the order name, domain, path, project, so a swapped
        /// pair still compiles.
        /// </summary>
        public PartnerExecutableRecord(string name, string domain, string path, string project)
        {
            ExecutableName = name;
            ExecutableDomain = domain;
            ExecutablePath = path;
            ExecutableProject = project;
        }

        public string ExecutableName { get; set; }
        public string ExecutablePath { get; set; }
        public string ExecutableDomain { get; set; }
        public string ExecutableProject { get; set; }

        public void Write(IWriter writer)
        {
            writer.Write("ExecutableName", ExecutableName);
            writer.Write("ExecutableDomain", ExecutableDomain);
            // ExecutablePath is stored under the key ExecutableParent, and Read uses that same
            // key, so neither side may rename it alone.
            writer.Write("ExecutableParent", ExecutablePath);
            writer.Write("ExecutableProject", ExecutableProject);
        }

        public void Read(IReader reader)
        {
            ExecutableName = reader.Read<string>("ExecutableName");
            ExecutableDomain = reader.Read<string>("ExecutableDomain");
            ExecutablePath = reader.Read<string>("ExecutableParent");
            ExecutableProject = reader.Read<string>("ExecutableProject");
        }
    }
}
