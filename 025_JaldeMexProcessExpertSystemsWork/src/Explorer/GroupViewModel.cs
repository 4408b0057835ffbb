/*
 * Represents a folder node (Group) in the systems explorer tree. Its children mirror the model's
 * Children, and a dropped node is moved into it by sending a Move command to the domain service
 * once CanMove has checked the hierarchy. It also drives restoring a backup into the folder.
 * Restore picks the file and shows a modal dialog, the server answers with RestoreBackupFeedback,
 * and ProcessCommandFeedback runs the upload and posts the reply, while Notify cancels the
 * transfer if the operation is cancelled meanwhile. RestoreBackupDialog is the state these steps
 * share, matched by invocation id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Notifications;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Operation;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Themes;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Queries;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Systems.Feedback;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using Microsoft.Win32;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public class GroupViewModel : NodeViewModel, IDropHandler, INotifiable, IContextualHelpProvider
    {
        #region Properties

        /// <summary>
        /// Set by Restore and cleared by ProcessCommandFeedback once the reply is built; while it
        /// is null, feedback and cancel notifications are ignored.
        /// </summary>
        public RestoreBackupDialogViewModel RestoreBackupDialog
        {
            get;
            set;
        }

        #endregion Properties
        #region Initialization

        #region Constructors

        public new Group Model
        {
            get
            {
                return (Group)base.Model;
            }
        }

        public GroupViewModel(Node model, IViewModel parent, IViewFrame frame)
            : base(model, parent, frame)
        {
            HasInnerContentToExpand = false;
            Children = Model.Children.AsViewModelCollection<Node, IExplorerTreeItemViewModel>(this);
            // Only the root starts expanded, and only when it has at least one child; non-root
            // folders start collapsed.
            IsExpanded = IsRoot && Children.Count() > 0;
        }

        #endregion Constructors

        #endregion Initialization

        public override DeleteConfirmationData CanDelete()
        {
            // Non-root folders go through the explorer item delete confirmation with the
            // folder-open message; the root returns empty confirmation data.
            if (!IsRoot)
            {
                return this.ConfirmDeleteExplorerItemAsRoot(TextResources.FolderOpenInExplorer);
            }
            return new DeleteConfirmationData();
        }

        #region Drag And Drop
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // Only the drag source's own model is sent, as a single-item list, with this folder's
            // model as target; a source that is not a NodeViewModel drops nothing.
            NodeViewModel vmDragSource = dragDropInformation.DragSource as NodeViewModel;

            if (vmDragSource != null)
            {
                List<object> sourceItems = new List<object> { vmDragSource.Model };
                this.Frame.DomainObjectService.ExecuteCommand(
                    new Move<Node> {Target = Model, SourceList = sourceItems});
            }
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            NodeViewModel vmDragSource = dragDropInformation.DragSource as NodeViewModel;

            if (vmDragSource != null)
            {
                List<Node> items = new List<Node> {vmDragSource.Model};

                // The target comes from the drop information, not from this instance; a drop
                // target that is not a GroupViewModel falls through to an invalid drag with empty
                // feedback.
                Group targetFolder = (dragDropInformation.DropTarget as GroupViewModel)?.Model;

                if(targetFolder!= null)
                {
                    string feedback;
                    if (!CanMove(items, targetFolder, out feedback))
                        return InvalidDrag(feedback);

                    return ValidDrag(feedback);
                }
                
                

            }

            return InvalidDrag(string.Empty);
        }

        /// <summary>
        /// The checks run in order: a hierarchy violation by any item, then, for a single item,
        /// dropping onto itself or onto its current parent. The first failure sets the feedback
        /// text and returns false. On success the feedback names the target, using the explorer
        /// label when the target is the Root.
        /// </summary>
        public static bool CanMove(ICollection<Node> source, Group targetFolder, out String feedback)
        {
            if (source.Any(item => !IsValidHierarchy(item as Group, targetFolder)))
            {
                feedback = SystemsTextResources.DropChildFolder;
                return false;
            }

            // The self and parent checks apply only to single-item moves; with several items only
            // the hierarchy check runs.
            if (source.Count == 1)
            {
                Node item = source.First();
                if (item.Equals(targetFolder))
                {
                    feedback = SystemsTextResources.DropSameFolder;
                    return false;
                }
                if (item.Parent != null && item.Parent.Equals(targetFolder))
                {
                    feedback = SystemsTextResources.DropParentFolder;
                    return false;
                }
            }
            feedback = String.Format(CultureInfo.CurrentCulture, SystemsTextResources.MoveTo, targetFolder is Root ? TextResources.LabelTemplateExplorer : targetFolder.Identifier);
            return true;
        }

        /// <summary>
        /// Determines whether [is a valid drop target] [the specified target vm].
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <returns>
        ///   <c>true</c> if [is a valid drop target] [the specified target vm]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsValidHierarchy(Group source, Group target)
        {
            // Walks up from the target toward the Root and refuses the move when the source is an
            // ancestor of the target, so a folder cannot go into its own subtree. Example: Root >
            // A > B > C, moving A onto C; the walk checks C's parent B, then B's parent A, which
            // equals the source, so the result is false. The walk returns true once the target is
            // the Root or a direct child of it, so a target equal to the source is left to
            // CanMove's own check.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            if (target is Root || target.Parent is Root)
            {
                return true;
            }

            if (target.Parent != null && target.Parent.Equals(source))
            {
                return false;
            }

            // A chain that ends in a null parent instead of a Root makes the next call throw
            // ArgumentNullException.
            return IsValidHierarchy(source, target.Parent);
        }
        #endregion Drag And Drop

        #region Restore Backup

        public void Restore()
        {
            // Load returns null when the user cancels or picks no file, and the restore then ends
            // without a dialog.
            String fresultfile = Load(this.Identifier);
            if (fresultfile == null)
            {
                return;
            }

            ModalDialogWithFeedback fb = new ModalDialogWithFeedback
                                        {
                                            CommandHeader = TextResources.Export,
                                            AssociatedTargets = new List<object> { this }
                                        };
            RestoreBackupDialog = new RestoreBackupDialogViewModel(Model, fb, fresultfile, this);
            // A dialog view model that reports an error on construction is disposed, and nothing
            // is shown.
            if (RestoreBackupDialog.ErrorState)
            {
                RestoreBackupDialog.Dispose();
                return;
            }

            {
                    fb.Content = RestoreBackupDialog;
                    fb.DataContext = RestoreBackupDialog;
            }

            // The subscription is made only after the user confirms with OK or Yes, and it lets
            // Notify receive cancel notifications for this restore.
            var result = ShowDialogBlockingAll(fb);
            if(result == MessageBoxResult.OK || result == MessageBoxResult.Yes)
            {
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<OperationCancelNotification>(this);
            }
        }

        public MessageBoxResult ShowDialogBlockingAll(BaseModalDialog dialog)
        {
            // Takes the icon from the frame's resources and builds the title from the identifier
            // and the restore label, then blocks through the host message service until the dialog
            // closes.
            dialog.IconPath = FrameViewRegistrationService.GetResource(Frame.FrameId, "IxSystem") as UIElement;
            
            dialog.Title = string.Format(CultureInfo.InvariantCulture, SystemsTextResources.DetailInformation, Identifier, SystemsTextResources.Restore);
            
            return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(Frame, dialog,
                FrameViewRegistrationService.GetResources(Frame.FrameId), false, false);
        }

        public static String Load(String identifier)
        {
            // Limited to a single .sbf file; the title is built the same way as the restore
            // dialog's title.
            OpenFileDialog dlg = new OpenFileDialog
            {
                Title = string.Format(CultureInfo.InvariantCulture, SystemsTextResources.DetailInformation, identifier, SystemsTextResources.Restore),
                Filter = string.Format(CultureInfo.InvariantCulture, "{0}|{1}", "Backup Files (*.sbf)", "*.sbf"),
                FilterIndex = 1,
                Multiselect = false
            };
            bool? result = dlg.ShowDialog();

            if (!(result == true) || string.IsNullOrEmpty(dlg.FileName))
            {
                return null;
            }
            return dlg.FileName;
        }


        public void Notify(JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification.NotificationItemBase message)
        {
            OperationCancelNotification ocnotification = message as OperationCancelNotification;
            if (ocnotification != null)
            {
                // A cancel is applied only while a restore is in progress and only when its
                // invocation id matches the notification's client invocation id.
                if (RestoreBackupDialog != null && RestoreBackupDialog.InvocationId == ocnotification.ClientInvocationId)
                {
                    RestoreBackupDialog.CancelTransfer();
                }
            }
        }


        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            RestoreBackupFeedback restorebackfb = feedback as RestoreBackupFeedback;
            if (restorebackfb != null)
            {
                // Feedback for another invocation, or feedback that arrives after the dialog was
                // cleared, is ignored.
                if (RestoreBackupDialog != null && RestoreBackupDialog.InvocationId == restorebackfb.InvocationId)
                {
                    // Start the upload process in a different thread and wait till all files are uplaoded
                    RestoreBackupDialog.StartFileTransfer();
                    // Blocks the calling thread until the transfer signals its wait handle, so the
                    // reply below reads final results.
                    RestoreBackupDialog.WaitHandle.WaitOne();

                    // Send back the backup feedback reply
                    RestoreBackupFeedBackReply fbreply = new RestoreBackupFeedBackReply
                                                            {
                                                                IsSuccess = RestoreBackupDialog.IsSuccessful,
                                                                PathInfo = RestoreBackupDialog.ServerFile,
                                                                IsAbort = RestoreBackupDialog.IsAbort
                                                            };
                    // The reply's values are read before Dispose. The dialog is then cleared and
                    // the cancel subscription dropped, and only after that is the reply posted
                    // through the domain object service.
                    RestoreBackupDialog.Dispose();
                    RestoreBackupDialog = null;
                    ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
                    Frame.DomainObjectService.PostFeedback(fbreply);
                }
            }
        }
        #endregion Restore Backup

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("SE.SystemRootFolder", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every help request and always answers with the system root folder topic.
            return true;
        }
    }
}
