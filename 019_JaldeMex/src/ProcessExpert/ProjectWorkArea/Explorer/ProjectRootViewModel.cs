/*
 * Represents the root node of a project in the explorer tree. It holds selection, pin and
 * workspace-visibility state that raises change notifications, and maps the project's type to an
 * icon brush and a help topic. Setting System renames the node and pushes the same value to the
 * first supervision root in the explorer, so both roots show one system name. Import picks a file,
 * notifies the client, uploads it, then asks the server for import data and hands the result to
 * CommandProcessing. Feedback requests that come back later are routed by their concrete type in
 * ProcessCommandFeedback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ProgressStatus;
using JaldeMex.ProcessExpert.Controls.PasswordBox;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Project.Source.Feedback;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ExportImport;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces;

using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Data;
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    public partial class ProjectRootViewModel : ProjectItemViewModel, ISystemsDomainRootViewModel, IExportable, IContextualHelpProvider, IProgressStateProvider
    {
        #region Fields
        private Visibility workSpaceVisibility;
        private bool isProjectSelected;
        private bool isProjectPinned;
        private FeedbackRequest feedbackRequest;
        private string system;
        private Type projectType;
        private long key;

        #endregion

        #region Properties
        [RaisePropertyChanged]
        public Visibility WorkSpaceVisibility
        {
            get { return this.workSpaceVisibility; }

            set
            {
                // Only a changed value is stored and announced, so assigning the current value
                // again raises no notification; the same guard is used by the other notifying
                // properties here.
                if (this.workSpaceVisibility != value)
                {
                    this.workSpaceVisibility = value;
                    RaiseViewModelPropertyChanged("WorkSpaceVisibility");
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsProjectSelected
        {
            get { return this.isProjectSelected; }

            set
            {
                if (this.isProjectSelected != value)
                {
                    this.isProjectSelected = value;
                    RaiseViewModelPropertyChanged("IsProjectSelected");
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsProjectPinned
        {
            get { return this.isProjectPinned; }

            set
            {
                if (this.isProjectPinned != value)
                {
                    this.isProjectPinned = value;
                    RaiseViewModelPropertyChanged("IsProjectPinned");
                }
            }
        }

        /// <summary>
        /// Gets or sets the feedback request which displays a dialog box to the user.
        /// </summary>
        [RaisePropertyChanged]
        public FeedbackRequest FeedbackRequest
        {
            get { return this.feedbackRequest; }

            set
            {
                if (this.feedbackRequest != value)
                {
                    this.feedbackRequest = value;
                    RaiseViewModelPropertyChanged("FeedbackRequest");
                }
            }
        }

        #endregion


        #region Constructors
        /// <summary>
        /// The base receives null as its second argument. The root starts expanded, pinned,
        /// unselected and with its workspace hidden.
        /// </summary>
        public ProjectRootViewModel(ProjectItem root, IViewFrame view) : base(root, null, view)
        {
            base.IsExpanded = true;
            base.IconResourceKey = "Project";

            this.ExecutableDomains = new ObservableCollection<string>();
            this.IsRoot = true;
            this.IsProjectSelected = false;
            this.IsProjectPinned = true;
            // Hidden, unlike Collapsed, keeps the workspace's layout space reserved while it is
            // invisible.
            this.WorkSpaceVisibility = Visibility.Hidden;

        }
        #endregion

        #region Methods
        public Type ProjectType
        {
            get { return this.projectType; }
            set
            {
                // The guard means the icon brush is recomputed only when the type actually
                // changes.
                if (this.projectType == value) return;

                this.projectType = value;
                // ControlProject gets the sky-blue brush key; any other type, including null, gets
                // the orange one.
                this.IconBrushKey = this.projectType == typeof(ControlProject) ? "BR_SE_Sky_Blue" : "BR_SE_Honeysuckle_orange";
            }
        }
        public string System
        {
            get { return this.system; }
            set
            {
                // This setter has no equality guard; the sync below ends because it only reassigns
                // a supervision root whose System differs. Example: setting "S1" on the control
                // root while the supervision root holds "S0" runs that root's setter, which stores
                // "S1" first, finds itself as the first supervision item with System already "S1",
                // and stops.
                this.system = value;
                this.Identifier = value;
                RaiseViewModelPropertyChanged(() => Identifier);

                // The setter relies on Frame.Content being a ProjectExplorerViewModel, because the
                // cast result is used without a null check.
                ProjectExplorerViewModel projectexplorer = Frame.Content as ProjectExplorerViewModel;

                ProjectRootViewModel supervisionRoot =
                    projectexplorer.ProjectSupervisionItems.FirstOrDefault() as ProjectRootViewModel;
                if (supervisionRoot != null && supervisionRoot.System != value)
                {
                    supervisionRoot.System = value;
                    supervisionRoot.Identifier = value;
                    RaiseViewModelPropertyChanged(() => supervisionRoot.Identifier);
                }
            }
        }

        public long Key
        {
            get { return this.key; }
            set
            {
                // Unlike the other properties, Key raises its notification on every assignment,
                // even when the value is unchanged.
                this.key = value;
                RaiseViewModelPropertyChanged(() => Key);
            }
        }

        public ObservableCollection<string> ExecutableDomains { get; private set; }

        public override Tuple<bool, bool> CanRename()
        {
            // Both flags are false for the root, whatever the project type.
            return new Tuple<bool, bool>(false, false);
        }

        protected override string DomainRootDisplayName()
        {
            // The root's display name is its System string.
            return this.System;
        }

        #endregion

        #region IExportable

        public void Import()
        {
            // A null path from Load ends the import with no state change and no message.
            string clientFilePath = Explorer.ExportImport.Sbk.Load();
            if (clientFilePath != null)
            {
                // IsBusy is set before the upload starts; nothing in this method clears it again.
                this.IsBusy = true;
                string currentMessage = string.Format(CultureInfo.CurrentUICulture,
                    ProjectTextResources.ImportFileTransferStarted, clientFilePath);
                // The start notice goes to the current client as an informational, non-system
                // message.
                Frame.DomainObjectService.ExecuteCommand(new NotifyCurrentClient
                {
                    Severity = TrailSeverity.Information,
                    System = false,
                    Message = currentMessage
                });
                // Upload reports the server-side path through the callback, and the lambda also
                // captures the client path, so both paths reach the private Import overload.
                Sbk.Upload(clientFilePath, (serverFilepath) => this.Import(serverFilepath, clientFilePath));
            }
        }

        /// <summary>
        /// Reads the import data of the uploaded file on the server and shows the import dialog with it.
        /// </summary>
        /// <param name="serverFilePath">The uploaded file on the server.</param>
        /// <param name="clientFilePath">The file the user picked.</param>
        private void Import(string serverFilePath, string clientFilePath)
        {
            // The result is cast to ResultObject<NodeItem>, so the server command must answer with
            // that type or the cast throws InvalidCastException.
            ExecuteServerCommand(new JaldeMex.ProcessExpert.Project.Commands.GetProjectImportData { Target = Model, ImportFile = serverFilePath },
                result => CommandProcessing.ImportCommandProcessing(this, clientFilePath, serverFilePath, ((ResultObject<NodeItem>)result).Result));
        }

        /// <summary>
        /// The checks run in a fixed order and the first matching type handles the request;
        /// feedback of any other type is ignored.
        /// </summary>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            ProjectImportFeedback pif = feedback as ProjectImportFeedback;
            if (pif != null)
            {
                CommandProcessing.ImportFeedbackProcessing(this, pif);
                return;
            }

            ImportConflictPageTemplateFeedbackRequest pcf = feedback as ImportConflictPageTemplateFeedbackRequest;
            if (pcf != null)
            {
                CommandProcessing.ImportFeedbackProcessing(this, pcf);
                return;
            }

            GetUserPasswordFeedback gupf = feedback as GetUserPasswordFeedback;
            if (gupf != null)
            {
                CommandProcessing.UserPasswordFeedbackProcessing(this, gupf);
                return;
            }

            GetSafetyPasswordsFeedback safetyPasswordFeedback = feedback as GetSafetyPasswordsFeedback;
            if (safetyPasswordFeedback != null)
            {
                // Each safety entry is copied into an EntityPasswordInfo that keeps the entity
                // identifier and whether its password was already verified.
                var verifyPasswords = new List<EntityPasswordInfo>();
               
                  foreach (var safetyPasswordInfo in safetyPasswordFeedback.SafetyProjectPasswordInfos)
                    {
                        var passwordInfo = new EntityPasswordInfo()
                        {
                            Identifier = safetyPasswordInfo.EntityIdentifier,
                            IsPasswordVerified = safetyPasswordInfo.IsPasswordVerificationSuccess
                        };
                        
                        // A password is copied only when it is non-empty; otherwise the info keeps
                        // its default Password value.
                        if (!string.IsNullOrEmpty(safetyPasswordInfo.EntityPassword))
                            passwordInfo.Password = safetyPasswordInfo.EntityPassword;

                        verifyPasswords.Add(passwordInfo);
                    }

                // The request's Guid is passed with the frame so the dialog's answer can be
                // matched to this feedback request; the root's Identifier is passed as well.
                VerifyMultiplePasswordsHelper.ShowVerifyMultiplePasswordDialog(this,
                   new FeedbackRequestContext(Frame, safetyPasswordFeedback.RequestGuid), verifyPasswords, safetyPasswordFeedback, this.Identifier);
               

            }
        }

        #endregion Methods

        #region IContextualHelpProvider Members

        /// <summary>
        /// To Get Help Context for the selected context help data item .
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Control projects get the control-project root topic; every other project type falls
            // back to the supervision root topic.
            if (this.ProjectType == typeof(ControlProject))
            {
                return new HelpContext("PE.ControlProjectrootFolderEntity", false, "");
            }
            else
                return new HelpContext("PE.SupervisionrootFolderEntity", false, "");
        }

        /// <summary>
        /// To determine whether a particular item can be handled by the help provider or not.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The root accepts every help item and invoke context.
            return true;
        }
        #endregion
        #region IProgressStateProvider Members

        /// <summary>
        /// The root shows no progress indicator: no icon, a hidden state and no tooltip.
        /// </summary>
        public Geometry ProgressIcon
        {
            get { return null; }
        }

        public bool IsProgressStateVisible
        {
            get { return false; }
        }

        public string ProgressTooltip
        {
            get { return null; }
        }

        #endregion
    }
}
