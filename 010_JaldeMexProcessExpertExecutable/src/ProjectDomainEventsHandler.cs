/*
 * Keeps executable groups in step with projects by reacting to EntityChange messages: it asks
 * DomainRoot.Instance to get or create a project's group when the project is created, and to
 * delete that group when the project is deleted.
 */
using JaldeMex.ProcessExpert.Data.Notification;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// The project domain events handler.
    /// </summary>
    public static class ProjectDomainEventsHandler
    {
        /// <summary>
        /// The create or delete executable group.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="changeInfo">The change information.</param>
        [Subscribe(Message = typeof(EntityChange))]
        public static void CreateOrDeleteExecutableGroup(Project.Project project, EntityChange changeInfo)
        {
            // Only the Created and Deleted states are handled; any other state falls through the
            // switch and does nothing.
            switch (changeInfo.State)
            {
                case Data.EntityState.Created:
                    // A null project is skipped in both cases, so a change message without a
                    // project leaves the groups untouched.
                    if (project != null)
                    {
                        DomainRoot.Instance.GetOrCreateGroup(project);
                    }

                    break;

                case Data.EntityState.Deleted:
                    if (project != null)
                    {
                        DomainRoot.Instance.DeleteGroup(project);
                    }

                    break;
            }
        }
    }
}
