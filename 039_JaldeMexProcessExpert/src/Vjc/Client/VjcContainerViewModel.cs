using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// Vjc container View model.
    /// </summary>
    public class VjcContainerViewModel : ExplorerContainerViewModelBase
    {
        #region Fields (1)

        private readonly VjcRecordContainer container;

        #endregion Fields (1)

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcContainerViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="frame">The frame.</param>
        public VjcContainerViewModel(VjcRecordContainer model, ProjectTreeItemViewModel parent, IViewFrame frame)
            : base(model, parent, frame)
        {
            this.IconBrushKey = "BR_SE_Honeysuckle_orange";

            this.IconResourceKey = "Vjc_Tags";
            this.container = model;
        }
        #endregion Constructors (1)

        #region Properties (1)

        /// <summary>
        /// Gets a value indicating whether [automatic assign facets].
        /// </summary>
        /// <value><c>true</c> if [automatic assign facets]; otherwise, <c>false</c>.</value>
        public override bool AutoAssignFacets
        {
            get { return this.container.ParentProject.AutoAssignFacets; }
        }
        #endregion Properties (1)

        #region Methods (4)

        #region PublicMethods
        /// <summary>
        /// Determines whether this instance can show property.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can show property; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanShowProperty()
        {
            // Only tag containers show properties.
            return this.container is TagContainer;
        }

        /// <summary>
        /// Determines whether this instance can delete.
        /// </summary>
        /// <returns>
        /// Boolean value indicates whether delete allowed or not.
        /// </returns>
        public override DeleteConfirmationData CanDelete()
        {
            // No container of this kind can be deleted, and the delete option is also hidden.
            return new DeleteConfirmationData { CanDelete = false, IsVisible = false };
        }

        /// <summary>
        /// Determines whether this instance can rename.
        /// </summary>
        /// <returns>
        /// true if can rename
        /// </returns>
        public override Tuple<bool, bool> CanRename()
        {
            // Event containers are fixed and cannot be renamed; both parts of the tuple get the
            // same value.
            bool allow = this.container is ClientEvents || this.container is ServerEvents ? false : true;
            return new Tuple<bool, bool>(allow, allow);
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoking context.</param>
        /// <returns>
        /// Help context for the specified project tree item.
        /// </returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var helpKey = "PE.SupervisionEntityProperties";
            // This uses the identifier of the item, not its type, so a renamed container falls
            // back to the default key. Event containers cannot be renamed, which keeps their keys
            // stable.
            switch (this.Identifier)           
            {
                case "ClientEvents":
                   helpKey = "PE.ClientEvent";
                    break;
                case "ServerEvents":                
                    helpKey = "PE.ServerEvent";
                    break;
                default:
                    break;
            }
            return new HelpContext(helpKey, false, string.Empty);
        }

        #endregion
        #endregion Methods
    }
}
