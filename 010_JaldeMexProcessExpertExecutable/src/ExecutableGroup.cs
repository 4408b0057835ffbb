/*
 * Holds one project's executables and keeps that project's ProgressState and ValidityStatus in
 * line with them. Creation goes through CreateExecutable and ExecutableFactory. Deletion locks the
 * item, asks the client to confirm when the item is already deployed, and runs inside a
 * TransactionRecord before sending a notification; both paths end by recalculating progress.
 * Static helpers spread communication-mapping changes over the client executable and, for
 * peer-to-peer entries, over the server executable opened by key. Export builds a NodeItem tree of
 * executables and serializes an ExecutableGroupRecord, and a subscribed handler recomputes
 * progress when a project sends UpdateProjectStateInformation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.Project.Interfaces;
using IExportable = JaldeMex.ProcessExpert.Project.Interfaces.IExportable;



namespace JaldeMex.ProcessExpert.Executable
{

    [Persistible, System.Runtime.Serialization.DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class ExecutableGroup : Entity, IDeletor<Executable>, ICreator, IExportable, IDeletor<PeerToPeerCommunicationMapping>
    {
        [Persistent]
        [System.Runtime.Serialization.DataMember(Name = "TargetProject")]
        private Reference<Project.Project> _targetProject;

        [Persistent]
        [System.Runtime.Serialization.DataMember(Name = "Executables")]
        private References<Executable> _executables;

        /// <summary>
        /// Gives the backing References an empty list, so adding and enumerating work on a new
        /// group.
        /// </summary>
        public ExecutableGroup()
        {
            Executables = new List<Executable>();
        }

        [Persistent]
        public Project.Project TargetProject
        {
            get
            {
                return _targetProject;
            }

            // OnModified is called only when the value differs, and it receives both the new and
            // the previous reference.
            set
            {
                if (!(_targetProject == value))
                {
                    var oldValue = _targetProject;
                    _targetProject = value;
                    OnModified("TargetProject", value, oldValue);
                }
            }
        }

        [Persistent]
        [ExposeAsReadOnly]
        public IList<Executable> Executables
        {
            // Readers get a read-only wrapper, and the setter is private, so members change only
            // through this class's methods, which also refresh progress.
            get { return new ReadOnlyCollection<Executable>(_executables); }
            private set
            {
                if (_executables != value)
                {
                    var oldValue = _executables;
                    _executables = new References<Executable>(value, this, "Executables");
                    OnModified("Executables", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Borrows the project's identifier, so TargetProject must be set. RemoveAllExecutables
        /// uses it as the lock name.
        /// </summary>
        public String Identifier => this.TargetProject.Identifier;

        public void Delete(Executable item)
        {
            var canAnswer = true;
            var description = string.Format(CultureInfo.InvariantCulture, "deleting {0}", item.Identifier);
            item.LockForDeletion(item.Identifier);
            string configurationSetIdOfDeployedExecutable;
            // Only a deployed executable triggers the confirmation round trip. Otherwise canAnswer
            // stays true and deletion goes ahead without a prompt.
            if (item.IsDeployedAlready(out configurationSetIdOfDeployedExecutable))
            {
                var feedback = new DeleteDeployedProjectConfirmationFeedback(item)
                {
                    Message =
                        string.Format(CultureInfo.InvariantCulture,
                            "The executable has already been deployed. Are you sure you want to continue? ")
                };

                // The reply is cast to DeleteDeployedProjectConfirmationFeedbackReply, and a
                // Confirmed value of false skips the removal below.
                canAnswer =
                    ((DeleteDeployedProjectConfirmationFeedbackReply)
                        SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedback)).Confirmed;
            }


            if (canAnswer)
            {
                // Locks the Executables collection on this group with a description built from the
                // item's identifier, such as "deleting Exe1".
                this.LockForModification("Executables", description);
                using (
                    var transactionRecord = new TransactionRecord("Delete", TargetProject.EntityFullPath,
                        string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete",
                            "Executable"), "Executable"))
                {
                    // Removal, eviction and notification all happen inside the record, and
                    // Complete is set last, so a throw in any of them leaves the record
                    // incomplete.
                    _executables.Remove(item);
                    item.Evict();
                    NotificationHelper.SendNotification("Delete", item.FullPath,
                        string.Format(CultureInfo.InvariantCulture, "{0} is deleted", item.Identifier), item.EntityType);
                    transactionRecord.Complete = true;
                }
                // Runs after the transaction closes. Passing null means only the remaining list
                // decides the new state.
                UpdateProjectProgressState(null);
            }
        }

        /// <summary>
        /// Always allows deletion and returns an empty reason. A deployed executable is handled by
        /// the confirmation in Delete instead.
        /// </summary>
        public virtual bool CanDelete(Executable item, out string cannotDeleteReason)
        {
            cannotDeleteReason = string.Empty;
            return true;
        }

        /// <summary>
        /// Setting Parent ties the executable back to this group. Passing the item to the progress
        /// update lets a built executable force ExecutableBuilt.
        /// </summary>
        public void AddExecutable(Executable item)
        {
            _executables.Add(item);
            item.Parent = this;
            UpdateProjectProgressState(item);
        }

        public void RemoveAllExecutables()
        {
            // Evicts every executable before clearing the list, then recomputes progress on the
            // empty list. That gives AllContainersGeneratedWithNoExecutables when the state was
            // one of the three tracked values.
            this.LockForModification(this.Identifier);
            foreach (var executable in _executables)
            {
                executable.Evict();
            }
            _executables.Clear();
            UpdateProjectProgressState(null);
        }


        internal Executable CreateExecutable()
        {
            // The factory may return null. In that case nothing is added, no notification is sent,
            // and null goes back to the caller.
            var executable = ExecutableFactory.Instance.CreateExecutable(this);
            if (executable != null)
            {
                AddExecutable(executable);
                
                NotificationHelper.SendNotification("Create", executable.FullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} is created", executable.Identifier),
                    executable.EntityType);
            }

            return executable;
        }

        /// <summary>
        /// The type argument is not read here. CanCreate is what limits creation to Executable.
        /// </summary>
        public object Create(Type type)
        {
            using (
                var transactionRecord = new TransactionRecord("Create", TargetProject.EntityFullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create",
                        "Executable"), "Executable"))
            {
                // Complete is set after the executable is made, so the record counts as complete
                // only if creation succeeds.
                var executable = CreateExecutable();
                transactionRecord.Complete = true;
                return executable;
            }
        }

        public bool CanCreate(Type type, out string cannotReason)
        {
            cannotReason = string.Empty;
            // Reports true only for exactly typeof(Executable), so derived types are refused.
            return (type == typeof (Executable));
        }

        public NodeItem CreateExportHierarchy()
        {
            // The group node itself can't be selected. It only carries one child node per
            // executable, in list order.
            NodeItem node = new NodeItem()
            {
                Identifier = "Executables",
                IsSelectionEnable = false,
                TypeId = TypeCache.Current.GetEntityTypeId(typeof (ExecutableGroup)),
                IsSelectionVisible = false
            };


            foreach (var executable in _executables)
            {
                node.AddChild(executable.CreateExportHierarchy());
            }
            return node;
        }

 
        public void Export(IFormatter formatter, NodeItem projectNode)
        {
            // First throws InvalidOperationException when projectNode has no child with the
            // ExecutableGroup type id, so the node from CreateExportHierarchy must already be in
            // the tree.
            var executablesGroupNode =
                projectNode.Children.First(
                    c => c.TypeId == TypeCache.Current.GetEntityTypeId(typeof (ExecutableGroup)));

            ExecutableGroupRecord executableGroupRecord = new ExecutableGroupRecord(this, executablesGroupNode);
            // The key joins the project identifier with "Executables", so a project identified as
            // P1 is written under P1Executables.
            formatter.Serialize(TargetProject.Identifier + "Executables", executableGroupRecord);
        }


        /// <summary>
        /// Each peer-to-peer entry is stamped with the client's Key before the server executable,
        /// opened by ServerExecutableKey, handles its side. The client then processes the whole
        /// list, whether each entry is peer-to-peer or not.
        /// </summary>
        public static void CreateCommunicationMapping(Executable clientExecutable, IList<CommunicationMappingInfo> mappingInfo)
        {
            foreach (var info in mappingInfo)
            {
                if (info.IsPeerToPeer)
                {
                    info.ClientExecutableKey = clientExecutable.Key;
                    SvcExecutionContext.Current.DataProvider.Open<Executable>(info.ServerExecutableKey).ManageServerCommunicationMapping(info);
                }

             }

            clientExecutable.ManageCommunicationMapping(mappingInfo);
         }

        public static void DeleteCommunicationMapping(Executable clientExecutable,
            IList<CommunicationMappingInfo> mappingInfo)
        {
            // Deletion runs in the opposite order to creation. The client drops its mappings
            // first, then each peer-to-peer server is updated using the client's Key.
            clientExecutable.DeleteCommunicationMapping(mappingInfo);

            foreach (var info in mappingInfo)
            {
                if (info.IsPeerToPeer)
                {
                    info.ClientExecutableKey = clientExecutable.Key;
                    SvcExecutionContext.Current.DataProvider.Open<Executable>(info.ServerExecutableKey).DeleteServerCommunicationMapping(info);
                }
            }
        }

        public static void UpdateCommunicationMapping(Executable clientExecutable,
            IEnumerable<CommunicationMappingInfo> mappingInfo)
        {
            // Only the client executable is updated; server sides are not touched here.
            clientExecutable.UpdateCommunicationMapping(mappingInfo);
        }

        public void Delete(PeerToPeerCommunicationMapping item)
        {
            // The mapping's Parent is the client executable. The server side held by
            // PartnerExecutable is removed before the client side.
            var clientExecutable = item.Parent;
            item.PartnerExecutable.DeleteServerCommunicationMapping(item);
            clientExecutable.DeleteCommunicationMapping(item);
        }

        public bool CanDelete(PeerToPeerCommunicationMapping item, out string cannotDeleteReason)
        {
            cannotDeleteReason = string.Empty;
            return true;
        }

        /// <summary>
        /// Does nothing in this class; a derived class may override it to add backup file nodes.
        /// </summary>
        public virtual void CreateBackupFilesExportHierarchy(NodeItem projectNode)
        {
        }

        /// <summary>
        /// Unlike the instance method, this handler does not check for a deleted project and does
        /// not require the current state to be one of the three executable states. It recomputes
        /// from the stored group.
        /// </summary>
        [Subscribe(Source = typeof(Project.Project), Message = typeof(UpdateProjectStateInformation))]
        private static void UpdateProjectProgressState(Project.Project project, UpdateProjectStateInformation info)
        {
            // Points the shared data provider at the project's database before querying and leaves
            // it set afterwards.
            SvcExecutionContext.Current.DataProvider.Database = project.Database;
            var group =
                SvcExecutionContext.Current.DataProvider.All<ExecutableGroup>().Where(
                    p => p.TargetProject.Key == project.Key).FirstOrDefault();
            // No group, or a group with no executables, gives
            // AllContainersGeneratedWithNoExecutables.
            if (group != null && System.Linq.Enumerable.Any(group.Executables))
            {
                // These checks run in sequence and the last matching one wins. If even one
                // executable built, the result is ExecutableBuilt, so "in progress" holds only when
                // none built. Example: states {Built, NotBuilt} give ExecutableBuilt.
                if (System.Linq.Enumerable.Any(group.Executables, x => x.BuiltState != BuiltState.Built))
                {
                    project.ProgressState = ProjectProgressState.ExecutableNotBuilt.ToString();
                }

                bool buildComponentExists = group.Executables.Any(x => x.BuiltState == BuiltState.Built);
                // info.Entity yields null when it isn't an Executable, which skips the last check.
                var executable = info.Entity as Executable;
                
                if (buildComponentExists)
                {
                    project.ProgressState = ProjectProgressState.ExecutableBuilt.ToString();
                }

                if (executable != null && executable.BuiltState == BuiltState.Built)
                {
                    project.ProgressState = ProjectProgressState.ExecutableBuilt.ToString();
                }
            }
            else
            {
                project.ProgressState = ProjectProgressState.AllContainersGeneratedWithNoExecutables.ToString();
            }
        }

        /// <summary>
        /// Severity decides the result: any ERROR executable gives ERROR, otherwise any WARNING
        /// executable gives WARNING, and only then is the argument used. Example: one WARNING
        /// executable, none with ERROR, and an argument of ERROR leave the project at WARNING.
        /// </summary>
        public void SetValidityStatus(ValidityStatusType validityStatus)
        {
            // A project already marked Deleted keeps its status untouched.
            if (TargetProject.CommitState == EntityState.Deleted)
            {
                return;
            }

            if (System.Linq.Enumerable.Any(_executables, p => p.ValidityStatus == ValidityStatusType.ERROR))
            {
                TargetProject.ValidityStatus = ValidityStatusType.ERROR;
            }
            else if (System.Linq.Enumerable.Any(_executables, p => p.ValidityStatus == ValidityStatusType.WARNING))
            {
                TargetProject.ValidityStatus = ValidityStatusType.WARNING;
            }
            else
            {
                TargetProject.ValidityStatus = validityStatus;
            }
        }

        /// <summary>
        /// Updates the project progress state.
        /// </summary>
        /// <param name="executable">The executable used for detail check.</param>
        public void UpdateProjectProgressState(Executable executable)
        {
            // A Deleted project returns early, with the same guard as SetValidityStatus.
            if (TargetProject.CommitState == EntityState.Deleted)
            {
                return;
            }

            // Progress is recomputed only while the project is already in one of the three
            // executable states; any other state is left as it is.
            if (TargetProject.ProgressState == ProjectProgressState.AllContainersGeneratedWithNoExecutables.ToString() ||
                TargetProject.ProgressState == ProjectProgressState.ExecutableNotBuilt.ToString() ||
                TargetProject.ProgressState == ProjectProgressState.ExecutableBuilt.ToString())
            {
                // An empty list skips both Any checks below, so it ends as
                // AllContainersGeneratedWithNoExecutables.
                if (!System.Linq.Enumerable.Any(_executables))
                {
                    TargetProject.ProgressState = ProjectProgressState.AllContainersGeneratedWithNoExecutables.ToString();
                }
                // Example: two executables, neither Built, give ExecutableNotBuilt, and no later
                // check changes it.
                if (System.Linq.Enumerable.Any(_executables, x => x.BuiltState != BuiltState.Built))
                {
                    TargetProject.ProgressState = ProjectProgressState.ExecutableNotBuilt.ToString();
                }


                // Same last-wins order as the handler: any built executable gives ExecutableBuilt,
                // overriding the in-progress result above.
                if (System.Linq.Enumerable.Any(_executables, x => x.BuiltState == BuiltState.Built))
                {
                    TargetProject.ProgressState = ProjectProgressState.ExecutableBuilt.ToString();
                }

                // A built executable passed in, as AddExecutable does, sets ExecutableBuilt once
                // more.
                if (executable != null && executable.BuiltState == BuiltState.Built)
                {
                    TargetProject.ProgressState = ProjectProgressState.ExecutableBuilt.ToString();
                }
            }
        }
    }
}
