using System.Linq.Expressions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using System.Windows.Data;
using Telerik.Windows.Controls.Data.PropertyGrid;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Vjc.Client.Source.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// Trend server View model.
    /// </summary>
    public class TrendServerViewModel : ServiceViewModel
    {
        #region Fields (1)

        /// <summary>
        /// This is null when the item is not a TrendServer, and then Mode throws on first access.
        /// </summary>
        private readonly TrendServer service;

        #endregion Fields (1)

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="TrendServerViewModel"/> class.
        /// </summary>
        /// <param name="projectItem">The project item.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewFrame">The view frame.</param>
        public TrendServerViewModel(ProjectItem projectItem, ProjectTreeItemViewModel parent,
                                        IViewFrame viewFrame)
            : base(projectItem, parent, viewFrame)
        {
            this.service = projectItem as TrendServer;
            // The property definitions are added once, during construction; calling this again
            // would add a duplicate Mode row.
            GetTrendProperties();
        }
        #endregion Constructors (1)

        #region Properties (2)

        /// <summary>
        /// This is the property that the Mode row in the property grid binds to by name, so
        /// renaming it breaks the binding string.
        /// </summary>
        public Mode Mode
        {
            get
            {
                return service.Mode;
            }
            set
            {
                // Setting the current value again sends no server command.
                if (service.Mode != value)
                {
                    // The change is sent as a command to run on the server, not written to the
                    // model directly, so the getter shows the new value only after the model has
                    // been updated.
                    UpdateProperty(() => Mode, CommandInvokingEnvironments.Server, value);
                }
            }
        }

        /// <summary>
        /// Gets the display type name.
        /// </summary>
        /// <value>The display type of the trend service.</value>
        public override string DisplayTypeName
        {
            get
            {
                return VjcTextResources.TrendServer;
            }
        }

        #endregion Properties (2)

        #region Methods (2)

        #region PublicMethods
        /// <summary>
        /// Gets the properties.
        /// </summary>
        public void GetTrendProperties()
        {
            // Trend Server Mode
            Properties.Add(new BasePropertyDefinition
            {
                Binding = new Binding("Mode")
                {
                    Source = this
                },

                DisplayName = "Mode",
                GroupName = "Attributes",
                EditorTemplate = DataTemplateHelper.GetModeDataTemplate(),
            });
        }

        /// <summary>
        /// Gets the context help.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoking context.</param>
        /// <returns>
        /// Help context for the TrendServer selection.
        /// </returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The help key is fixed, so the item and invoke context are ignored.
            return new HelpContext("PE.TrendServerEntity", false, string.Empty);
        }
        #endregion PublicMethods
        #endregion Methods (2)
    }
}
