/*
 * Presents a report server in the service property grid and adds a Mode row whose editor comes
 * from a shared data template. The constructor keeps the project item as a ReportServer, and the
 * Mode setter writes back only on change through an UpdateProperty command. The help request maps
 * to the reporting-server topic.
 */
using System.Windows;
using System.Windows.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Client.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project;
using ReportServer = JaldeMex.ProcessExpert.Vjc.Project.ReportServer;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class ReportServerViewModel : ServiceViewModel
    {
        private readonly ReportServer service;

        public ReportServerViewModel(ProjectItem projectItem, ProjectTreeItemViewModel parent, IViewFrame viewFrame)
            : base(projectItem, parent, viewFrame)
        {
            // The "as" cast yields null for any other item type, and in that case the Mode getter
            // and setter throw. Callers must therefore pass a ReportServer.
            service = projectItem as ReportServer;
            // The Mode row is appended to the Properties collection that the base class has
            // already created.
            GetReportProperties();
        }

        public Mode Mode
        {
            get { return service.Mode; }
            set
            {
                // A changed value is sent as a UI command. Unlike PortViewModel, this setter sets
                // no busy flag and does no fault or validation handling.
                if (service.Mode != value)
                {
                    UpdateProperty(() => Mode, CommandInvokingEnvironments.UI, value);
                }
            }
        }

        #region GetProperties

        public override string DisplayTypeName
        {
            get { return VjcTextResources.ReportServer; }
        }

        public void GetReportProperties()
        {
            // The "Attributes" group row uses a custom editor template for choosing the Mode
            // value.
            Properties.Add(new BasePropertyDefinition
            {
                Binding = new System.Windows.Data.Binding()
                {
                    Source = this,
                    Path = new PropertyPath("Mode")
                }
                ,
                DisplayName = "Mode",
                GroupName = "Attributes",
                EditorTemplate = DataTemplateHelper.GetModeDataTemplate()
            });
        }

        #endregion

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.ReportingServerEntity");
        }
    }
}
