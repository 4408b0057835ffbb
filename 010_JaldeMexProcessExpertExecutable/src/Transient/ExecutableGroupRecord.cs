/*
 * Carries one executable group's identifier and its executable records between the live model and
 * an externalized import/export form. A record is built from an ExecutableGroup, either with every
 * executable or with only those whose node in a selection tree is selected. Read and Write store
 * the identifier under "ProjectIdentifier" and the records under "Executables". On import,
 * CreateImportHierarchy builds the preview tree. Import, ImportCommunicationMapping and
 * SetBuildStateAfterImport then each look up the group of the project named by Identifier, take
 * the same selection through GetSelectedExecutables, and hand each selected record to its matching
 * per-executable method.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
#endregion
namespace JaldeMex.ProcessExpert.Executable.Transient
{
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Topology.Transient;

    /// <summary>
    /// Transient Executable Group.
    /// </summary>
    public class ExecutableGroupRecord : IExternalizable
    {
        #region Fields

        /// <summary>
        /// Executable group.
        /// </summary>
        private readonly ExecutableGroup executableGroup;

        #endregion



        /// <summary>
        /// Gets the Executables.
        /// </summary>
        /// <value>The executables.</value>
        public IList<ExecutableRecord> Executables { get; private set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier { get; set; }

        /// <summary>
        /// Create ExecutableGroupRecord
        /// </summary>
        /// <param name="executableGroup">Executable Group.</param>
        public ExecutableGroupRecord(ExecutableGroup executableGroup)
        {
            // Inside this class the wrapped group is read only by GetHashCode; the identifier and
            // records are copied out of it below.
            this.executableGroup = executableGroup;
            Identifier = executableGroup.Identifier;
            // Passing null as the node records every executable of the group, with no selection
            // filter.
            Executables = executableGroup.Executables.Select(e => e.ExecutableRecord(null)).ToList();
        }

        /// <summary>
        /// Create ExecutableGroupRecord
        /// </summary>
        /// <param name="executableGroup">Executable Group.</param>
        /// <param name="executableGroupNode">Executable Group Node</param>
        public ExecutableGroupRecord(ExecutableGroup executableGroup, NodeItem executableGroupNode)
        {
            this.executableGroup = executableGroup;
            Executables = new List<ExecutableRecord>();
            Identifier = executableGroup.Identifier;
            foreach (Executable executable in executableGroup.Executables)
            {
                // An executable is kept only if a selected child node carries its identifier. For
                // example, with executables A, B and C, where child A is selected, B is unselected
                // and C has no node, only A is recorded.
                NodeItem executableNode = executableGroupNode.Children.FirstOrDefault(e => e.IsSelected && e.Identifier == executable.Identifier);
                if (executableNode != null)
                    Executables.Add(executable.ExecutableRecord(executableNode));
            }
        }


        #region Object Members

        /// <summary>
        /// Calculates hash code.
        /// </summary>
        /// <returns>A new hash code.</returns>
        public override int GetHashCode()
        {
            // The hash follows the wrapped group's Key rather than Identifier or Executables, so
            // it does not change after Read replaces those values.
            return (int)executableGroup.Key;
        }

        #endregion

        #region IExternalizable Members

        /// <summary>
        /// Reads specified data into transient object.
        /// </summary>
        /// <param name="reader">Reader of data.</param>
        public void Read(IReader reader)
        {
            // The identifier is stored under the same key that Write uses, and the import methods
            // later use it to find the target Project.
            Identifier = reader.Read<string>("ProjectIdentifier");
            // A missing collection becomes an empty list, so the import methods and
            // CreateImportHierarchy can enumerate Executables without a null check.
            Executables = reader.ReadCollectionByType<IList<ExecutableRecord>>("Executables") ?? new List<ExecutableRecord>();
        }

        /// <summary>
        /// Writes data stored in transient object.
        /// </summary>
        /// <param name="writer">Data writer.</param>
        public void Write(IWriter writer)
        {
            writer.Write<string>("ProjectIdentifier", Identifier);
            writer.WriteCollectionByType<IList<ExecutableRecord>>("Executables", Executables);
        }

        #endregion

        #region Service methods

        /// <summary>
        /// Generate import hierarchy
        /// </summary>
        /// <returns>Import Hierarchy</returns>
        public NodeItem CreateImportHierarchy()
        {
            // Gathers the non-empty comments of all child nodes so they can be rolled up onto the
            // root node.
            StringBuilder importResult = new StringBuilder();
            // The root node only groups the executable nodes, so its own selection box is disabled
            // and hidden.
            NodeItem executableNode = new NodeItem()
            {
                Identifier = "Executables",
                IsSelectionEnable = false,
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(ExecutableGroup)),
                IsSelectionVisible = false
            };
            // If no project has this identifier, the records keep their current Parent, and the
            // hierarchy is built against that.
            Project project = SvcExecutionContext.Current.DataProvider.Where<Project>("Identifier = ?", Identifier).FirstOrDefault(); 
            if(project != null)
            {
                // An ExecutableGroup already targeting the project is reused; otherwise DomainRoot
                // supplies one through GetOrCreateGroup.
                ExecutableGroup executableGroup = SvcExecutionContext.Current.DataProvider.Where<ExecutableGroup>("TargetProject = ?", project).FirstOrDefault() ?? DomainRoot.Instance.GetOrCreateGroup(project);
                // Parent is reassigned before the loop, so each record builds its node with Parent
                // already pointing at the target group.
                Executables.ForEach(s => s.Parent = executableGroup);
            }
            foreach (ExecutableRecord executableRecord in Executables)
            {
                NodeItem item = executableRecord.CreateImportHierarchy();
                executableNode.AddChild(item);
                // Only non-empty comments are added, one line each, so the root comment lists just
                // the children that reported something.
                if (!string.IsNullOrEmpty(item.Comment))
                {
                    importResult.AppendLine(item.Comment);
                }

            }
            // Validity is only changed when some child left a comment; otherwise the root keeps
            // whatever Validity a new NodeItem has. For example, commented children with one
            // Invalid give PartialValid, and with none Invalid give Valid.
            if (importResult.Length > 0)
            {
                executableNode.Comment = importResult.ToString();
                executableNode.Validity = executableNode.Children
                                            .Any(s => s.Validity == Validity.Invalid) ? Validity.PartialValid : Validity.Valid;
            }
            return executableNode;
        }

        /// <summary>
        /// Imports the Executable Group.
        /// </summary>
        /// <param name="executablegroupNodeItem">Executable group node holding the selection.</param>
        /// <returns>Import results.</returns>
        internal ImportResult Import(NodeItem executablegroupNodeItem)
        {
            var importResult = new ImportResult();
            var targetProject = SvcExecutionContext.Current.DataProvider.Where<Project>("Identifier = ?", Identifier).FirstOrDefault();
            // This resolves the same target group as CreateImportHierarchy, but it does so without
            // the null check on the project.
            ExecutableGroup executableGroup = SvcExecutionContext.Current.DataProvider.Where<ExecutableGroup>("TargetProject = ?", targetProject).FirstOrDefault() ?? DomainRoot.Instance.GetOrCreateGroup(targetProject);
            // With a null node every record is imported; otherwise only records whose identifier
            // appears among the selected children are imported.
            var selectedExecutables = GetSelectedExecutables(executablegroupNodeItem);
            foreach (var executableRecord in Executables.Where(e => selectedExecutables.Contains(e.Identifier)))
            {
                NodeItem executableNodeItem = null;
                // The child node is matched by identifier alone and stays null when no node is
                // given or none matches; the record's Import receives it either way.
                if (executablegroupNodeItem != null)
                     executableNodeItem = executablegroupNodeItem.Children.FirstOrDefault(s => s.Identifier == executableRecord.Identifier);
                // The result from each executable is merged into one ImportResult for the whole
                // group.
                importResult.AddResult(executableRecord.Import(executableGroup, executableNodeItem));
            }
            return importResult;
        }

        /// <summary>
        /// Imports the communication Mapping from ExecutableGroup.
        /// </summary>
        /// <param name="executablegroupNodeItem">Executable group node holding the selection.</param>
        /// <returns>Import results.</returns>
        internal ImportResult ImportCommunicationMapping(NodeItem executablegroupNodeItem)
        {
            var importResult = new ImportResult();
            var targetProject = SvcExecutionContext.Current.DataProvider.Where<Project>("Identifier = ?", Identifier).FirstOrDefault();
            // This uses the same group lookup and selection as Import, but each record creates
            // only its communication mappings.
            ExecutableGroup executableGroup = SvcExecutionContext.Current.DataProvider.Where<ExecutableGroup>("TargetProject = ?", targetProject).FirstOrDefault() ?? DomainRoot.Instance.GetOrCreateGroup(targetProject);
            var selectedExecutables = GetSelectedExecutables(executablegroupNodeItem);
            foreach (var executableRecord in Executables.Where(e => selectedExecutables.Contains(e.Identifier)))
            {
                NodeItem executableNodeItem = null;
                if (executablegroupNodeItem != null)
                    executableNodeItem = executablegroupNodeItem.Children.FirstOrDefault(s => s.Identifier == executableRecord.Identifier);
                importResult.AddResult(executableRecord.ImportCommunicationMapping(executableGroup, executableNodeItem));
            }
            return importResult;
        }

        /// <summary>
        /// Sets the build state after up import.
        /// </summary>
        /// <param name="executablegroupNodeItem">Executable group node holding the selection.</param>
        internal void SetBuildStateAfterImport(NodeItem executablegroupNodeItem)
        {
            var targetProject = SvcExecutionContext.Current.DataProvider.Where<Project>("Identifier = ?", Identifier).FirstOrDefault();
            // This uses the same group lookup and selection again, and nothing is returned; each
            // selected record updates its own build state.
            ExecutableGroup executableGroup = SvcExecutionContext.Current.DataProvider.Where<ExecutableGroup>("TargetProject = ?", targetProject).FirstOrDefault() ?? DomainRoot.Instance.GetOrCreateGroup(targetProject);
            var selectedExecutables = GetSelectedExecutables(executablegroupNodeItem);
            foreach (var executableRecord in Executables.Where(e => selectedExecutables.Contains(e.Identifier)))
            {
                NodeItem executableNodeItem = null;
                if (executablegroupNodeItem != null)
                    executableNodeItem = executablegroupNodeItem.Children.FirstOrDefault(s => s.Identifier == executableRecord.Identifier);
                executableRecord.SetBuildStateAfterImport(executableGroup, executableNodeItem);
            }
        }

        /// <summary>
        /// validates all required executables exists for creating communication mapping.
        /// </summary>
        /// <param name="executableRecords">Partner executables keyed by executable path.</param>
        /// <returns>messages collection</returns>
        internal static IList<string> ValidateExecutable(Dictionary<string, IList<PartnerExecutableRecord>> executableRecords)
        {
            // The keys are the executable paths on offer, and each partner path must be among
            // them.
            List<string> messages = new List<string>();
            var executables = executableRecords.Keys.ToList();
            foreach (IList<PartnerExecutableRecord> partnerExecutableRecords in executableRecords.Values)
            {
                foreach (PartnerExecutableRecord partnerExecutableRecord in partnerExecutableRecords)
                {
                    // The check stops at the first missing partner, so at most one message comes
                    // back. For example, with keys {A, B} and A's partners [B, C], only C is
                    // reported.
                    if (!executables.Contains(partnerExecutableRecord.ExecutablePath))
                    {
                        messages.Add(partnerExecutableRecord.ExecutablePath + " executable is either not selected or not present in the export file. This executable is required to create the communication mappings.");
                        return messages;
                    }
                }
            }
            // An empty list means every partner path was found among the keys.
            return messages;
        }

        /// <summary>
        /// Gets the selected executables.
        /// </summary>
        /// <param name="group">Executable group node, or null to take all executables.</param>
        /// <returns>Identifiers of the selected executables.</returns>
        private IList<string> GetSelectedExecutables(NodeItem group)
        {
            // Selected child identifiers with no matching record are harmless, because the callers
            // filter Executables by this list rather than walking the list itself.
            return group != null ? group.Children.Where(s => s.IsSelected).Select(s => s.Identifier).ToList() : Executables.Select(s => s.Identifier).ToList();
        }
        #endregion
    }
}
