using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Events;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Systems;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;



namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    /// The default root project domain of the application
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class ProjectDomainRoot : ProjectItem, IDeletor<Project>, ICreatorEx<Project, ProjectDomainRoot>
    {
        /// <summary>
        /// Static maps are shared by every root in the process and are never cleared in this class.
        /// </summary>
        public static Dictionary<long, IList<long>> PendingContainersMap = new Dictionary<long, IList<long>>();

        public static Dictionary<long, IList<long>> SkippedContainersMap = new Dictionary<long, IList<long>>();

        [DataMember(Name = "Projects")]
        [Persistent]
        private References<Project> projects;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectDomainRoot"/> class.
        /// </summary>
        public ProjectDomainRoot()
        {
            // Goes through the private setter so the list is wrapped in References owned by this
            // root under the name "Projects".
            Projects = new References<Project>();
        }


        /// <summary>
        /// Gets the root display identifier.
        /// </summary>
        /// <value>
        /// The root display identifier.
        /// </value>
        public string RootDisplayIdentifier
        {
            get
            {
                var system = Systems.Helper.GetSystemFromNamespace(this.Database);

                return system == null
                    ? string.Empty
                    : system.Identifier;
            }
        }

        /// <summary>
        /// Gets the Projectt type.
        /// </summary>
        /// <value>
        /// The type of the entity.
        /// </value>
        public override string EntityType { get { return "Project"; } }

        /// <summary>
        ///   Gets the data entity full path.
        /// </summary>
        public override string EntityFullPath
        {
            get { return RootDisplayIdentifier; }
        }

        /// <summary>
        ///   Gets the project items.
        /// </summary>
        [Persistent]
        [ExposeAsReadOnly]
        public References<Project> Projects
        {
            get
            {
                // Callers get the observable list itself; projects are added and removed only through this
                // root.
                return projects;
            }

            private set
            {
                if (projects != value)
                {
                    IList<Project> oldValue = projects;
                    // Any list assigned here is copied into a new References collection, so later
                    // changes to the caller's list do not affect it.
                    projects = new References<Project>(value, this, "Projects", false);
                    this.OnModified("Projects", value, oldValue, true);
                }
            }
        }

        /// <summary>
        ///   Loads the root folder.
        /// </summary>
        /// <returns> Root project folder </returns>
        /// <exception cref="System.InvalidOperationException">Root object has not been created.</exception>
        public static ProjectDomainRoot LoadRootFolder()
        {
            // Only the first root in the data provider is used; the design assumes one root per
            // system.
            var folder = SvcExecutionContext.Current.DataProvider.First<ProjectDomainRoot>();

            if (folder == null)
            {
                throw new InvalidOperationException("Root object has not been created.");
            }

            return folder;
        }

        /// <summary>
        /// Creates the root on system creation.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <param name="notification">The notification.</param>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(NewSystemCreated))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "system", Justification = "system not required but added because of structure of event subscriber")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "Ok")]
        public static void CreateRootOnSystemCreation(PeSystem system, NewSystemCreated notification)
        {
            // Creates a root only if none exists, so repeated system creation notices do not add a
            // second root.
            var projectRoot = SvcExecutionContext.Current.DataProvider.First<ProjectDomainRoot>();

            if (projectRoot == null)
            {
                // Constructing the object is enough to register it; the result is not kept here.
                new ProjectDomainRoot();
            }
        }

        /// <summary>
        /// Removes the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Delete(Project item)
        {
            // The root is locked before any question is asked, so it stays locked even if the user
            // cancels.
            this.LockForModification(RootDisplayIdentifier, string.Format(CultureInfo.InvariantCulture, "deleting {0}", item.Identifier), true);

            bool confirm = true;

            var DeleteInformation = new DeleteInformation();

            // Subscribers fill DeleteInformation; CanDeleteProject is read later to detect a
            // deployed project.
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(item, DeleteInformation);

            // The peer-to-peer question comes first; a refusal returns at once without asking
            // about deployment.
            if (item.IsImpactingP2P(0))
            {
                var message = String.Format(CultureInfo.InvariantCulture,
                    "This project is configured for Peer to Peer communication.\n\n" +
                    "To delete the Peer to Peer communication logic in Control projects where this project acts as remote project, reopen the Peer to Peer configuration window from the local Control projects and generate changes. Then, delete the corresponding sections. \n\n" +
                    "You may need to delete remaining Peer to Peer communication sections in Control projects for which this project acts as local project.\n\n" +
                    "Are you sure you want to continue?");

                var feedback = new DeleteMappedProjectConfirmationFeedback(item) { Message = message };
                confirm = ((DeleteMappedProjectConfirmationFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedback)).Confirmed;
            }
            if (!confirm)
            {
                return;
            }    


            // A second confirmation is asked only when a subscriber marked the project as not
            // freely deletable; its answer replaces the first.
            if (!DeleteInformation.CanDeleteProject)
            {
                var deleteDeployedProjectConfirmation = new DeleteDeployedProjectConfirmationFeedback(item);

                deleteDeployedProjectConfirmation.Message = String.Format(CultureInfo.InvariantCulture,
                                   "The project has already been deployed. Are you sure you want to continue?");

                confirm = ((DeleteDeployedProjectConfirmationFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(deleteDeployedProjectConfirmation)).Confirmed;

            }

            if (confirm)
            {
                
                // Removal and eviction run inside one transaction record; Complete is set last, so
                // an exception in either step leaves it incomplete.
                using (var transactionRecord = new TransactionRecord("Delete", item.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", item.EntityType), item.EntityType, false))
                {                    
                    projects.Remove(item);
                    item.Evict();
                    transactionRecord.Complete = true;
                }
            }
        }

        public void RemoveProject(Project child)
        {
            // Removes without locking, confirmation, transaction or eviction, unlike Delete.
            projects.Remove(child);
        }

        /// <summary>
        /// In the approch of defining containers in project, the container will be defined 
        /// as arrays with type as the plugin and identifier will indicate the context.
        /// so as we keep whole platform part at project level we will loose the container
        /// context. So it is recommended to clear the associated container from platform when container/
        /// projects is deleted.
        /// </summary>
        /// <param name="project">The project.</param>
        public static void ClearAssocaiatedContainer(Project project)
        {
            // A null project is ignored; otherwise every supervision project is asked for a
            // container tied to this project's key.
            if (project != null)
            {
                foreach (var container in GetSupportedContainers(project))
                {
                    container.ClearAssocaiatedContainer();
                }
            }
        }

        /// <summary>
        ///   Determines whether the specified item can be removed from the root folder.
        /// </summary>
        /// <param name="item"> The item. </param>
        /// <param name="cannotDeleteReason"> The cannot delete reason. </param>
        /// <returns> <c>true</c> if the specified item can be deleted otherwise, <c>false</c> . </returns>
        public bool CanDelete(Project item, out string cannotDeleteReason)
        {
            // The only check is membership; deployment and peer links are handled by Delete.
            if (!projects.Contains(item))
            {
                cannotDeleteReason = string.Format(CultureInfo.InvariantCulture, "{0} not found", item.Identifier);
                return false;
            }

            cannotDeleteReason = string.Empty;
            return true;
        }

        /// <summary>
        ///   Creates the specified item.
        /// </summary>
        /// <param name="createHandler"> Handler to create the object. </param>
        /// <returns> Project </returns>
        public Project Create(Func<ProjectDomainRoot, Project> createHandler)
        {
            // The handler may return null to cancel, in which case nothing is added.
            var project = createHandler(this);

            // Add the project in the collection.
            if (project != null)
            {
                AddProject(project);
            }

            return project;
        }

        /// <summary>
        /// Adds the project.
        /// </summary>
        /// <param name="project"> The project. </param>
        public void AddProject(Project project)
        {
            // The parent is set before insertion so the sorted add and any notifications see the
            // project already attached to this root.
            project.Parent = this;
            projects.SortedAdd(project);
        }

        /// <summary>
        /// Determines whether instance can be created.
        /// </summary>
        /// <param name="canCreateHandler">The can create handler.</param>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns>
        ///   <c>true</c> if this instance can create the specified can create handler; otherwise, <c>false</c>.
        /// </returns>
        public bool CanCreate(CanCreateHandler<ProjectDomainRoot, Project> canCreateHandler, out string cannotReason)
        {
            cannotReason = string.Empty;

            // No handler means creation is always allowed with an empty reason.
            return canCreateHandler == null || canCreateHandler(this, out cannotReason);
        }

        /// <summary>
        /// Expose the unique global reference identifier between an Instance and an assignment interface of the CC project. Reset the IsModified property of this global reference link as  
        /// Mapping Interface of Control Composite is instance of Module type project whereas  CC is singleton project, so for setting properties, 
        ///  global reference link in CC project will be created again.
        /// </summary>
        /// <param name="instance">Instance</param>
        /// <param name="mappingInterface">Mapping interface which belongs to a module type control project</param>
        /// <param name="projectFacet">Control Composite Porject which contains assignment interfaces</param>
        /// <param name="assignmentInterface">Assignment interface to which instance is mapped</param>
        /// <returns>
        /// The parameters that were modified, with their IsModified flag reset
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The derived class InstanceMember is responsible to set the FullPath.")]
        public static IList<Parameter> CreateMappingLink(Instance instance, InstanceMember mappingInterface, ProjectFacet projectFacet, ProjectItem assignmentInterface)
        {
            // The source role is found by the mapping interface's full path, the target role by
            // the assignment interface's identifier.
            var sourceLinkInterface = instance.SolverInstance.GetObject<Role>(mappingInterface.FullPath);
            var controlCompositeFacet = projectFacet.SolverInstance;

            var targetInterface = controlCompositeFacet.GetObject<Role>(assignmentInterface.Identifier);

            Interface.CreateLink(sourceLinkInterface, targetInterface);

            var parameterList = new List<Parameter>();

            // Every modified parameter in the facet is collected and its flag cleared, including
            // ones changed before this call.
            foreach (var parameter in controlCompositeFacet.AllParameters.Where(parameter => parameter.IsModified))
            {
                parameterList.Add(parameter);
                parameter.IsModified = false;
            }

            return parameterList;
        }

        public static IList<Project> GetProjectsList()
        {
            var projects = new List<Project>();

            // Despite the name, only control projects are returned.
            foreach (var controlProject in LoadRootFolder().Projects.OfType<ControlProject>())
            {
                projects.Add(controlProject);
            }

            return projects;
        }

        public static IList<Container> GetSupportedContainers(Project project)
        {
            var containers = new List<Container>();
            Container container = null;
            // Only supervision projects can hold containers for another project; the rest are
            // skipped.
            foreach (var supervisionProject in LoadRootFolder().Projects.OfType<SupervisionProject>())
            {
                container = supervisionProject.GetSupportedContainer(project.Key);

                if (container != null)
                {
                    containers.Add(container);
                }
            }

            return containers;
        }

        public static List<SupportedProjectInfo> GetSupportedProjects(InstanceFacet instanceFacet)
        {
            var supportedprojects = new List<SupportedProjectInfo>();

            foreach (var project in LoadRootFolder().Projects)
            {
                var supportedProject = project.GetSupportedProjectInfo(instanceFacet);

                // Projects returning null or an empty list contribute nothing.
                if (supportedProject != null && supportedProject.Any())
                {
                    supportedprojects.AddRange(supportedProject);
                }
            }

            return supportedprojects;
        }
    }
}
