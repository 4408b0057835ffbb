/*
 * Properties panel content for a container. The title starts from the container's identifier, and
 * all titles are kept in step by listening to the container's PropertyChanged event. The handler
 * is removed during cleanup so the container no longer references this view model.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    using System.Globalization;
    using System.ComponentModel;
    using CommonResources.Resources;
    using ClientEssentials.UIFramework;
    using Project;
    using Container = Project.Container;
    using Resources;
    using Utilities;

    public class ContainerPropertiesViewModel : PropertiesFrameContent
    {
        private readonly Container container;

        #region Initialization

        public ContainerPropertiesViewModel(IViewModel containerViewModel)
            : base(containerViewModel)
        {
            // The model must be a Container, or the cast throws.
            this.container = (Container)containerViewModel.Model;
            this.PropertiesTitle = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.PropertiesTitle, this.container.Identifier);

            ((Data.Entity)container).PropertyChanged += this.OnContainerPropertiesChanged;
        }

        /// <summary>
        /// Updates the titles when the container identifier changes
        /// </summary>
        private void OnContainerPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Identifier changes refresh the titles; other property changes are ignored.
            if (e.PropertyName == "Identifier")
            {
                this.PropertiesTitle = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.PropertiesTitle, this.container.Identifier);
                // The window title also includes the parent project's identifier.
                this.Title = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.PropertiesTitleWithProjectName,
                                    this.container.Identifier, this.container.ParentProject.Identifier);
                // Owner may be unset, in which case only the titles are updated.
                if (this.Owner != null)
                {
                    // Produces a tooltip such as "'Tank1' Properties".
                    this.Owner.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}' {1}", this.container.Identifier,
                                                       "Properties");
                }
            }
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Detaches the handler before base cleanup so the container no longer calls into this
        /// disposed view model.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            ((Data.Entity)this.container).PropertyChanged -= this.OnContainerPropertiesChanged;
            base.CleanUpmanagedResources();
        }

        #endregion
    }
}
