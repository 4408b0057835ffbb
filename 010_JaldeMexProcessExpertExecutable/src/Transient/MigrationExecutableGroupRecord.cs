/*
 * Moves executables into a project's executable group during import. Read does all the work: it
 * resolves the group from a project identifier and adds each executable it reads. Write stores
 * nothing.
 */
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Executable.Transient
{
    /// <summary>
    /// A record to migrate executables
    /// </summary>
    public class MigrationExecutableGroupRecord : IExternalizable
    {
        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(IWriter writer)
        {
        }

        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Read(IReader reader)
        {
            var projectIdentifier = reader.Read<string>("ProjectIdentifier");
            // A missing Executables collection becomes an empty list, so the group is still
            // resolved but nothing is added.
            var executables = reader.ReadCollectionByType<IList<Executable>>("Executables") ?? new List<Executable>();

            // First throws when no project or group matches, so reading fails instead of silently
            // dropping the executables.
            var project = SvcExecutionContext.Current.DataProvider.Where<Project.Project>(@"Identifier = ?", projectIdentifier).First();
            var executableGroup = SvcExecutionContext.Current.DataProvider.Where<ExecutableGroup>("TargetProject = ?", project).First();

            executables.ForEach(executableGroup.AddExecutable);
        }
    }
}
