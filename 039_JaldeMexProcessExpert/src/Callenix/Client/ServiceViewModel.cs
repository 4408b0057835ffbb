namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using ClientEssentials.UIFramework;
    using CommonResources.Resources;
    using Controls;
    using FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Project;
    using ProjectWorkArea.Explorer;
    using Resources;
    using Telerik.Windows.Controls.Data.PropertyGrid;
    using Vjc.Project;

    /// <summary>
    /// The ServiceViewModel.
    /// </summary>
    public class ServiceViewModel : ServiceBaseViewModel
    {
        /// <summary>
        /// The service model.
        /// </summary>
        private readonly VjcService service;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceViewModel" /> class.
        /// </summary>
        /// <param name="projectItem">The projectItem.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewFrame">The view frame.</param>
        public ServiceViewModel(
            ProjectItem projectItem,
            ProjectTreeItemViewModel parent,
            IViewFrame viewFrame)
            : base(projectItem, parent, viewFrame)
        {
            // The as cast yields null for a non-VjcService item, and the Port and LegacyPort
            // getters would then throw on first access.
            this.service = projectItem as VjcService;

            // Called from the constructor so the property grid definitions exist before the view
            // first binds to Properties.
            this.GetServiceProperties();
        }

        /// <summary>
        /// Gets or sets the port number of a service
        /// </summary>
        public int Port
        {
            get
            {
                return this.service.Port;
            }

            set
            {
                // Skips a command when the value is unchanged, so binding round-trips do not
                // create empty undo entries.
                if (this.service.Port != value)
                {
                    // Routed through UpdateProperty with the UI environment instead of writing the
                    // model directly, so the change goes through the command system.
                    this.UpdateProperty(() => this.Port, CommandInvokingEnvironments.UI, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the legacy protocol port number of a service
        /// </summary>
        public int LegacyPort
        {
            get
            {
                return this.service.LegacyPort;
            }

            set
            {
                if (this.service.LegacyPort != value)
                {
                    this.UpdateProperty(() => this.LegacyPort, CommandInvokingEnvironments.UI, value);
                }
            }
        }

        /// <summary>
        /// Each call appends two more definitions; calling it again after construction duplicates
        /// the rows in the property grid.
        /// </summary>
        public void GetServiceProperties()
        {
            // The binding path comes from a resource string, so it must match the Port property
            // name exactly or the row shows no value.
            this.Properties.Add(new BasePropertyDefinition()
            {
                Binding = new System.Windows.Data.Binding(VjcTextResources.Port) { Source = this },
                DisplayName = VjcTextResources.Port,
                GroupName = TextResources.SWAttributes
            });

            // Binding path and display text come from different resources: the path must resolve
            // to LegacyPort, while the label can be localised freely.
            this.Properties.Add(new BasePropertyDefinition()
            {
                Binding = new System.Windows.Data.Binding(VjcTextResources.SwLegacyPort) { Source = this },
                DisplayName = VjcTextResources.LegacyPortDisplayName,
                GroupName = TextResources.SWAttributes
            });
        }

        /// <summary>
        /// Gets the help context related to the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        /// A help context string for the specified <paramref name="item" />; or null, if there is no information available.
        /// </returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.ServiceEntity", false);
        }
    }
}
