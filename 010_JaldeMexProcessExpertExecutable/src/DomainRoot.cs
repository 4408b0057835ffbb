/*
 * Keeps the persistent root entity that holds one ExecutableGroup per project, matched by the
 * project's Key. Instance reads the first DomainRoot from the current data provider, and the
 * NewSystemCreated handler constructs a root only when that read finds none. GetOrCreateGroup and
 * DeleteGroup both scan the shared _groups list. Deleting a group locks it, detaches it, evicts
 * its executables and then evicts the group itself.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Executable
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class DomainRoot : Entity
    {
        [Persistent]
        [DataMember(Name = "Groups")]
        private References<ExecutableGroup> _groups;

        /// <summary>
        /// Starts with an empty list, so GetOrCreateGroup and DeleteGroup can enumerate _groups on
        /// a fresh root.
        /// </summary>
        private DomainRoot()
        {
            Groups = new List<ExecutableGroup>();
        }

        [Persistent]
        [ExposeAsReadOnly]
        private IList<ExecutableGroup> Groups
        {
            get { return new ReadOnlyCollection<ExecutableGroup>(_groups); }
            // The setter replaces the whole backing list and reports the new and previous values
            // through OnModified.
            set
            {
                if (_groups != value)
                {
                    var oldValue = _groups;
                    _groups = new References<ExecutableGroup>(value, this, "Groups");
                    OnModified("Groups", value, oldValue);
                }
            }
        }

        public static DomainRoot Instance
        {
            get { return SvcExecutionContext.Current.DataProvider.First<DomainRoot>(); }
        }

        /// <summary>
        /// Returns the first group whose TargetProject Key equals the project's Key. A new group is
        /// built for the project and added only when there is no match.
        /// </summary>
        public ExecutableGroup GetOrCreateGroup(Project.Project project)
        {
            foreach (var group in _groups)
            {
                if (group.TargetProject.Key == project.Key)
                {
                    return group;
                }
            }

            var executableGroup = new ExecutableGroup {TargetProject = project};
            AddGroup(executableGroup);
            return executableGroup;
        }

        public void AddGroup(ExecutableGroup executableGroup)
        {
            _groups.Add(executableGroup);
        }

        /// <summary>
        /// Finds the group related to the specified project and removes it.
        /// </summary>
        /// <param name="project">The project.</param>
        public void DeleteGroup(Project.Project project)
        {
            foreach (var group in _groups)
            {
                if (group.TargetProject.Key == project.Key)
                {
                    group.LockForDeletion(group.Identifier);
                    _groups.Remove(group);
                    group.RemoveAllExecutables();
                    group.Evict();
                    // Returning right after Remove ends the loop before it would step over the
                    // changed list. When no group matches, nothing is removed.
                    return;
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Scope = "member",
            Justification = "Ok")]
        [Subscribe(Source = typeof (PeSystem), Message = typeof (NewSystemCreated))]
        public static void CreateRootOnSystemCreation(PeSystem system, NewSystemCreated notification)
        {
            // Construction happens only when Instance returns null, so a repeated notification
            // does not build a second root.
            if (Instance == null)
            {
                new DomainRoot();
            }
        }
    }
}
