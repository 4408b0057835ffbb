/*
 * Abstract base view model for topology folder nodes in the explorer. It supplies grid items,
 * template updates, creation commands and contextual help. The constructor copies the
 * update-template handler and type-filter factory from the frame when the frame holds a
 * FrameViewModel. The create methods send a user command to the server and route its feedback
 * through ProcessCommandFeedback. There, safety password requests go to
 * CommandProcessing.ValidatePasswords and all other feedback goes to the base class. Station node
 * creation also shows any fault in a message box on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locama;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using IUpdateTemplateTarget = JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces.IUpdateTemplateTarget;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Presentation;
using JaldeMex.ProcessExpert.Resources;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Locama;
using JaldeMex.ProcessExpert.Topology.Proxies;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Events;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using Application = System.Windows.Application;
    using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
    public abstract class TopologyFolderViewModel : ExplorerNodeViewModel, ITopologyFolderViewModel, IUpdateTemplateTarget, IMultiExport, IContextualHelpProvider
    {
        #region members

        #endregion members

        #region ctor

        protected TopologyFolderViewModel(Entity model, IExplorerTreeItemViewModel parent, IViewFrame viewFrame)
            : base(model, parent, viewFrame)
        {
            // When the frame content is not a FrameViewModel, both UpdateTemplateHandler and
            // TypeFilterEntityFactory stay null.
            var frameViewModel = Frame.Content as FrameViewModel;
            if (frameViewModel != null)
            {
                UpdateTemplateHandler = frameViewModel.UpdateTemplateHandler;
                TypeFilterEntityFactory = frameViewModel.TypeFilterEntityFactory;
            }
        }

        /// <summary>
        /// Processes password-related feedback arising from deploy/clear execution
        /// </summary>
        /// <param name="feedback">the feedback request</param>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            // Only GetSafetyPasswordsFeedback is handled here; every other feedback type keeps the
            // base behaviour.
            if (feedback is GetSafetyPasswordsFeedback)
            {
                CommandProcessing.ValidatePasswords(this, (GetSafetyPasswordsFeedback)feedback);
            }
            else
            {
                base.ProcessCommandFeedback(feedback);
            }
        }

        #endregion ctor

        /// <summary>
        /// gets the child entities as objects to be processed by grid
        /// </summary>
        /// <returns></returns>
        public override INotifyCollectionChanged GridItems()
        {
            // Child grid entities are wrapped as GridEntityViewModel items, with this folder as
            // their parent.
            return ChildGridEntities.AsViewModelCollection<NodeEntity, GridEntityViewModel>(this);
        }

        /// <summary>
        /// Current update template handler to be used instead of the Frame Update Template Handler
        /// </summary>
        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        public ITypeFilterEntityFactory TypeFilterEntityFactory { get; set; }
        #region IUpdateTemplateTarget

        public void UpdateTemplate(List<object> allTarget)
        {
            // Only a RootViewModel supplies a system to the update. Any other folder passes null.
            var rootViewModel = this as RootViewModel;
            var systemSelected = rootViewModel != null ? rootViewModel.System
                                                  : null;
            UpdateReplaceTemplateHelper.DoUpdateTemplate(this, allTarget, false, true, systemSelected);
        }

        #endregion IUpdateTemplateTarget

        #region ITopologyFolderViewModel

        public void CreateEthernetNetwork(UserCommand createEthernetNetworkCommand)
        {
            // Feedback from this command, including password requests, comes back through
            // ProcessCommandFeedback. Faults get no handler here, unlike CreateStationNode.
            ExecuteServerCommand(createEthernetNetworkCommand).Subscribe(ProcessCommandFeedback);
        }

        public void CreateDeviceIo(UserCommand createDeviceIoCommand)
        {
            ExecuteServerCommand(createDeviceIoCommand).Subscribe(ProcessCommandFeedback);
        }

        public void CreateStationNode(UserCommand createStationNodeCommand)
        {
            // The invocation is kept in a variable so that both a feedback subscription and a
            // fault handler can be attached to it.
            CommandInvocation commandInvocation = ExecuteServerCommand(createStationNodeCommand);
            commandInvocation.Subscribe(ProcessCommandFeedback);
            commandInvocation.HandleFaults(ShowCreateStationNodeFault);
        }

        #endregion ITopologyFolderViewModel

        #region Contextual help

        /// <summary>
        /// Returns the context sensitive help provided by this view model
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (invokeContext == ContextualHelpInvokeContext.MultiSelection)
            {
                // Counts nodes selected in the whole frame, not inner-content items as the NIC and
                // Modbus views do.
                if (GetFrameSelectedNodeCount() > 1)
                {
                    return new HelpContext(TextResources.ContextualHelpMultiSelection, TrailSeverity.Warning);
                }
            }
            return new HelpContext("TE.TopologyFolder", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // If OriginalSource is not a FrameworkElement the cast yields null and this node
            // does not handle the request.
            var element = item.OriginalSource as FrameworkElement;
            // && binds tighter than ||. The node therefore handles the request when the element's
            // DataContext is this node, or when the element is a VirtualizingTabPanel, whatever
            // its DataContext.
            return element != null && element.DataContext == this
                   ||
                   element is VirtualizingTabPanel;
        }

        #endregion

        private void ShowCreateStationNodeFault(Result res)
        {
            // The create-station-node action text is used as the message box caption.
            string caption = TopologyTextResources.ActionCreateStationNode;

            // Execute in the UI thread
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                // Dispatcher.Invoke is synchronous, so the fault callback does not return until
                // this delegate has run on the dispatcher thread.
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, res.Fault.Message, caption, "Topology",
                    MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
            }));
        }
    }
}
