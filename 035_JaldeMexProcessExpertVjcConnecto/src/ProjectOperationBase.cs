namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Repository.VmCommands;
    using Tools;

    /// <summary>
    /// Base class for commands that operate on a tool project.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public abstract class ProjectOperationBase : AccessContent
    {
        /// <summary>
        /// Gets or sets the name of the tool project.
        /// </summary>
        /// <value>
        /// The name of the tool project.
        /// </value>
        [DataMember]
        public string? ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the includes.
        /// </summary>
        /// <value>
        /// The includes.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "For data contract")]
        public IList<IncludeInfo>? Includes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Page Save.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is Page Save; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsPageSave { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a query.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a query; otherwise, <c>false</c>.
        /// </value>
        protected abstract bool IsQuery { get; }

        /// <summary>
        /// Processes the project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <returns>The <see cref="AccessContentResult"/>.</returns>
        protected abstract AccessContentResult ProcessProject(VjcProject project);

        /// <summary>
        /// Links the content's project and its includes in the tool and processes it; a query leaves the
        /// content as it was, any other operation saves it back to the server.
        /// </summary>
        protected override VmEssentials.Commands.ToolCommandResultBase Execute()
        {
            AccessContentResult result;
            try
            {
                var project = VjcSession.Installed.LinkContent(this.LocalPath, this.ProjectName, this.IsPageSave);
                ProjectContent.ExtractLocally(this.Connector, this.Includes);
                result = ProcessProject(project);
            }
            catch
            {
                this.AfterException();
                throw;
            }
            this.Behavior = this.IsQuery ? RepositoryCache.Behavior.Continue : RepositoryCache.Behavior.SaveAndContinue;
            return result;
        }
    }
}
