/*
 * Hosts a participant process's window inside a client frame and runs its life cycle through
 * server commands. A static Create overload opens or reuses a frame, fills the WrapParameters
 * delegates and calls Initialize. Initialize builds the toolbar command lists, creates the
 * WrapViewModel, subscribes to server notifications and runs the open command, whose result yields
 * the tool slot identity, display info and participant window handle to reparent. Size changes are
 * kept in newSize and sent to the server by a timer. Closing flows through OwnerClosing, Close and
 * Terminate, offering to save when the dirty query reports changes; a static flag records server
 * shutdown.
 */
#pragma warning disable 1591
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    #region Namespaces for .Net Framework

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.ServiceModel;
    using System.Text;
    using System.Threading;
    using System.Timers;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using ManagedWinapi.Windows;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.ClientEssentials.Authentication;
    using JaldeMex.ProcessExpert.ClientEssentials.Commands;
    using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
    using JaldeMex.ProcessExpert.Collections;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.CommonResources.WorkbenchModel;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.ExceptionHandler;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using ClientType = JaldeMex.ProcessExpert.FoundationEssentials.Services.ClientType;
    using ServerStatus = JaldeMex.ProcessExpert.FoundationEssentials.Messaging.ServerStatus;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.ServiceCommunication;
    using JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.ToolSlotManager.Commands;
    using JaldeMex.ProcessExpert.Utilities;
    using JaldeMex.ProcessExpert.Utilities.Extensions.CollectionExtensions;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using Telerik.Windows.Data;
    using Timer = System.Timers.Timer;
    using Path = System.Windows.Shapes.Path;
    using System.ComponentModel;
    #endregion
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.Workbench.Tooling;
    using System.Xml.Linq;
    using JaldeMex.ProcessExpert.Data.LibraryModel;
    using JaldeMex.ProcessExpert.Data.Runtime.ContainerRoot;
    using System.IO;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using JaldeMex.ProcessExpert.VmEssentials.Info;
    using System.Windows.Controls;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels.ViewContext;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
    
	/// <summary>
    /// The <c>WrapContainerViewModel</c> is the base class for custom code
    /// wrap windows.  It handles communications between the client and 
    /// third party apps within a window of the client.
    /// </summary>
    public class WrapContainerViewModel : FrameContent, IContextualHelpProvider, ISalvage
    {
        #region Member Variables

        /// <summary>
        /// Backs IsOperationInProgress. OwnerClosing reads the field directly to refuse closing
        /// while a command or query started here is still running.
        /// </summary>
        private bool isOperationInProgress;
        /// <summary>
        /// Set while Close checks for unsaved changes or saves, and while true HandleFault shows no
        /// message box. ResetClosingStatus and the fault branches of Close clear it.
        /// </summary>
        public bool closingInProgress = false;
        /// <summary>
        /// Flat toolbar list built in Initialize: custom commands first, then the save and save-all
        /// commands appended by AddSaveCommand. Each Initialize replaces the list rather than
        /// clearing it.
        /// </summary>
        private List<ContextMenuCommand> toolbarCommands;
        /// <summary>
        /// Grouped toolbar commands, held in a collection that UpdateToolBarMenuIcon edits in place
        /// by removing and adding entries.
        /// </summary>
        private ObservableCollection<ContextMenuCommand> toolbarGroupedCommands;
        /// <summary>
        /// Commands shown after extraction, rebuilt by InitExtractCommand: help alone when
        /// HideRetractButton is set, otherwise help plus the extract command. The field is replaced
        /// without a change notification.
        /// </summary>
        private List<ContextMenuCommand> extractedGroupCommands;
        /// <summary>
        /// Allow fast refreshes while resizing
        /// </summary>
        private readonly Timer refreshTimer;
        /// <summary>
        /// Last size requested by Resize or Loaded. TimerElapsed reads it on the dispatcher and
        /// truncates it to whole pixels, so 800.6 by 600.4 is sent as 800 by 600.
        /// </summary>
        private Size newSize = new Size();

        /// <summary>
        /// Callback set by the Create overloads to release the owner's busy and opening state.
        /// HandleFault runs it, and so does the completion of a command that ends in
        /// ConcurrentUsageFault.
        /// </summary>
        protected Action onHandleFault = null;

        //To raise Load complete event or UpdateInfo after RequestResize
        private Action onWrapWindowLoaded = null;
        /// <summary>
        /// Tracks the extraction state of the wrap window
        /// When Ctrl+key is pressed (subscribed in ctrlplusCkeyCommand)
        /// extracted member is used for closing the wrap window
        /// </summary>
        private bool extracted = false;

        /// <summary>
        /// Static, so a server stop seen by any wrap is seen by all. Notify sets it and shows the
        /// stopped message once; afterwards OwnerClosing terminates without the save dialog, and
        /// connection-failure handling is told the server is down. Nothing in this class clears it.
        /// </summary>
        private static bool isServerStopped = false;

        /// <summary>
        /// True from the start of a save command until its success callback.
        /// AllowCloseOnNoVmConnectionAndSaveInProgress uses it to drop a save that can no longer
        /// finish after the VM connection is lost.
        /// </summary>
        private bool saveInProgress = false;

        /// <summary>
        /// Set by the first Create overload for IWrapEditable owners. When true, Initialize skips
        /// applying the participant's minimum width and height.
        /// </summary>
        protected bool NoMinSizeForWrap = false;

        private bool toolbarEnabled;
        private bool copyPasteCommandsEnabled;
        private bool copyPasteCommandsVisible;
        private bool disableExtractedButton;
        private bool disableRestoredButton;
        private bool enableCloseOnRetractMode;
        private double wrapMinHeight;
        private double wrapMinWidth;

        /// <summary> Is a new Wrap Paste operation is in progress </summary>
        private bool isDropPossible;

        private IEnumerable<ContextMenuCommand> extractCommands;
        private IEnumerable<ContextMenuCommand> contextualHelpCommands;

        /// <summary>
        /// False until Loaded first runs with a tool slot identity. Until then the first Create
        /// overload cancels every closing of the wrap's owner, so the wrap cannot be closed before
        /// its participant display has loaded.
        /// </summary>
        private bool isFirstTimeExtracted = false;

        /// <summary>
        /// Participant window handle and process id from the open command's result. They are kept
        /// so that whichever arrives last, this result or ToolConnectorPanelHandle, performs the
        /// reparenting.
        /// </summary>
        private IntPtr particpantProcessHandle;
        private int participantProcessId;
        /// <summary>
        /// Set on the first assignment of Extracted and not cleared afterwards.
        /// </summary>
        private bool isFirstTimeExtractCompleted;
        /// <summary>
        /// Used by the second Create overload, whose owner is a frame content without an
        /// OwnerViewModel. The frame is remembered here, and handleOwnerFrameVisibility makes
        /// GetOwnerViewModelFrame return it and lets the resize, fault and close paths toggle that
        /// frame's closability.
        /// </summary>
        private IViewFrame ownerViewModelFrame;
        private bool handleOwnerFrameVisibility;

        #endregion Member Variables

        /// <summary>
        /// Raised with no arguments from UpdateTitleBarText, which Loaded calls once the
        /// participant is connected. Subscribers read whatever they need from the entity model
        /// themselves.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "This event is not requried to send change arguments.")]
        public event PropertyChangedEventHandler EntityModelPropertyChanged;

        [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "OK")]
        public delegate void PropertyChangedEventHandler();

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        public virtual string GetContextualhelpinfo()
        {
            // Picks one of two help identifiers: the second when the owner's display type name is
            // exactly "Supervision Project", otherwise the default. GetHelpContext chooses between
            // the same two, and both need OwnerViewModel to be set.
            string testname = "PE.Openbuildproject";
            if (OwnerViewModel.DisplayTypeName.Equals("Supervision Project"))
                testname = "PE.EditPageVMEditor";
            return testname;
        }

        #region Properties

        #region Public Properties

        public bool IsOperationInProgress
        {
            get
            {
                return this.isOperationInProgress;
            }

            set
            {
                // Busy disables the toolbar and is reported to Parameters.OnBusy, which the Create
                // overloads replace with a no-op. Parameters must already be set, which the Create
                // content factories ensure before Initialize. The notification is raised even when
                // the value is unchanged.
                this.Toolbarenabled = !value;
                this.Parameters.OnBusy(value);
                this.isOperationInProgress = value;
                this.RaiseViewModelPropertyChanged("IsOperationInProgress");
            }
        }

        public bool IsUnsavedChanges
        {
            get
            {
                // Reports unsaved work when the dirty query says so or when the wrap is extracted
                // or being extracted. An extracted wrap therefore counts as unsaved even with no
                // edits.
                return this.HasAnyUnsavedChanges() || this.Extracted || this.Extracting;
            }

            // Assignments are ignored; the value is always computed by the getter.
            set
            {
            }
        }

        public bool IsMockupMode
        {
            get 
            {

                // Reads the WrapInfo supplied by the open command and by later DisplayInfoMessage
                // notifications. WrapViewModel is null until Initialize creates it.
                return WrapViewModel.WrapInfo.IsMockupMode;
            }
        }

        public Size IntegratedSize { get; set; }

        public bool Extracting { get; set; }

        public bool HideParticipantCloseButton { get; set; }

        public WrapViewModel WrapViewModel { get; private set; }

        [RaisePropertyChanged]
        [SuppressMessage(
            "Microsoft.Naming", 
            "CA1704:IdentifiersShouldBeSpelledCorrectly", 
            Justification = "This name is OK")]
        public bool Toolbarenabled
        {
            [DebuggerStepThrough]
            get
            {
                return toolbarEnabled;
            }

            set
            {
                // The notification is raised only on a real change. The copy-paste flags, button
                // flags, EnableCloseOnRetractMode and the minimum sizes below follow the same
                // pattern.
                if (toolbarEnabled != value)
                {
                    toolbarEnabled = value;
                    this.RaiseViewModelPropertyChanged("Toolbarenabled");
                }
            }
        }

        [RaisePropertyChanged]
        public bool CopyPasteCommandsEnabled
        {
            [DebuggerStepThrough]
            get
            {
                return copyPasteCommandsEnabled;
            }

            set
            {
                if (copyPasteCommandsEnabled != value)
                {
                    copyPasteCommandsEnabled = value;
                    this.RaiseViewModelPropertyChanged("CopyPasteCommandsEnabled");
                }
            }
        }

        [RaisePropertyChanged]
        public bool CopyPasteCommandsVisible
        {
            [DebuggerStepThrough]
            get
            {
                return copyPasteCommandsVisible;
            }

            set
            {
                if (copyPasteCommandsVisible != value)
                {
                    copyPasteCommandsVisible = value;
                    this.RaiseViewModelPropertyChanged("CopyPasteCommandsVisible");
                }
            }
        }

        [RaisePropertyChanged]
        public bool DisableExtractedButton
        {
            [DebuggerStepThrough]
            get
            {
                return disableExtractedButton;
            }

            set
            {
                if (disableExtractedButton != value)
                {
                    disableExtractedButton = value;
                    this.RaiseViewModelPropertyChanged("DisableExtractedButton");
                }
            }
        }

        [RaisePropertyChanged]
        public bool DisableRestoredButton
        {
            [DebuggerStepThrough]
            get
            {
                return disableRestoredButton;
            }

            set
            {
                if (disableRestoredButton != value)
                {
                    disableRestoredButton = value;
                    this.RaiseViewModelPropertyChanged("DisableRestoredButton");
                }
            }
        }

        [RaisePropertyChanged]
        public bool EnableCloseOnRetractMode
        {
            [DebuggerStepThrough]
            get
            {
                return enableCloseOnRetractMode;
            }

            set
            {
                if (enableCloseOnRetractMode != value)
                {
                    enableCloseOnRetractMode = value;
                    this.RaiseViewModelPropertyChanged("EnableCloseOnRetractMode");
                }
            }
        }

        [RaisePropertyChanged]
        public double WrapMinHeight
        {
            [DebuggerStepThrough]
            get
            {
                return wrapMinHeight;
            }

            set
            {
                if (wrapMinHeight != value)
                {
                    wrapMinHeight = value;
                    this.RaiseViewModelPropertyChanged("WrapMinHeight");
                }
            }
        }

        [RaisePropertyChanged]
        public double WrapMinWidth
        {
            [DebuggerStepThrough]
            get
            {
                return wrapMinWidth;
            }

            set
            {
                if (wrapMinWidth != value)
                {
                    wrapMinWidth = value;
                    this.RaiseViewModelPropertyChanged("WrapMinWidth");
                }
            }
        }

        public bool HideRetractButton { get; set; }
        
        /// <summary>Gets a value indicating whether IsExtracted </summary>
        public bool Extracted
        {
            [DebuggerStepThrough]
            get
            {
                return this.extracted;
            }

            set
            {
                if (this.extracted != value)
                {
                    // The owner is told about a change of extraction state only when the value
                    // actually changes and the owner implements IWrapEditable.
                    if (this.OwnerViewModel != null)
                    {
                        var owner = this.OwnerViewModel as IWrapEditable;

                        if (owner != null)
                        {
                            owner.IsWrapWindowExtracted = value;
                        }
                    }
                }

                // The rest runs on every assignment, including a repeat of the current value. The
                // field is stored, the change is raised, and InitExtractCommand rebuilds the
                // extract and restore command lists with fresh command objects.
                this.extracted = value;
                if (!this.isFirstTimeExtractCompleted)
                {
                    this.isFirstTimeExtractCompleted = true;
                }

                this.RaiseViewModelPropertyChanged("Extracted");

                this.InitExtractCommand();
            }
        }

        /// <summary>
        /// Gets a value indicating whether is paste possible
        /// </summary>
        public bool IsDropPossible
        {
            [DebuggerStepThrough]
            get
            {
                return this.isDropPossible;
            }

            set
            {
                // Unlike most properties here, the change notification is raised on every
                // assignment, even when the value is unchanged.
                if (this.isDropPossible != value)
                {
                    this.isDropPossible = value;
                }

                this.RaiseViewModelPropertyChanged("IsDropPossible");
            }
        }

        private IntPtr toolConnectorPanelHandle = IntPtr.Zero;
        /// <summary>Gets or sets the tool connector panel handler</summary>
        public IntPtr ToolConnectorPanelHandle
        {
            [DebuggerStepThrough]
            get
            {
                return this.toolConnectorPanelHandle;
            }

            [DebuggerStepThrough]
            set
            {
                // A new panel handle triggers reparenting of the participant window held from the
                // open result. If the open command has not completed yet, the participant handle
                // is still zero and SetParentWindow returns at once. The open result then repeats
                // the call with the stored panel handle, so the two may arrive in either order.
                if (this.toolConnectorPanelHandle != value)
                {
                    this.toolConnectorPanelHandle = value;
                    this.SetParentWindow(this.particpantProcessHandle, this.toolConnectorPanelHandle, participantProcessId);
                }

                this.RaiseViewModelPropertyChanged("ToolConnectorPanelHandle");
            }
        }

        /// <summary>
        /// Wrap parameters
        /// </summary>
        protected WrapParameters Parameters { get; private set; }

        /// <summary>
        /// The frame on which the wrap window is opened
        /// </summary>
        public InteractiveViewModelBase OwnerViewModel { get; private set; }

        /// <summary>
        /// The frame on which the wrap window is opened
        /// </summary>
        protected FrameContent OwnerFrameContent { get; private set; }

        /// <summary>
        /// List of Toolbar commands
        /// </summary>
        public IEnumerable<ContextMenuCommand> ToolBarCommands
        {
            [DebuggerStepThrough]
            get
            {
                return this.toolbarCommands;
            }
        }

        /// <summary>
        /// List of Toolbar commands as a grouped collection
        /// </summary>
        public ObservableCollection<ContextMenuCommand> ToolBarGroupedCommands
        {
            [DebuggerStepThrough]
            get
            {
                return this.toolbarGroupedCommands;
            }
        }

        /// <summary>
        /// This property contains commands to be visible after extracting the wrap window
        /// </summary>
        public IEnumerable<ContextMenuCommand> ExtractedGroupedCommands
        {
            [DebuggerStepThrough]
            get
            {
                return this.extractedGroupCommands;
            }
        }

        /// <summary>
        /// This property contains commands for souce And Help button on Picture Behind wrap window
        /// </summary>
        [RaisePropertyChanged]
        public IEnumerable<ContextMenuCommand> ExtractCommands
        {
            [DebuggerStepThrough]
            get
            {
                return this.extractCommands;
            }

            set
            {
                if (this.extractCommands != value)
                {
                    this.extractCommands = value;
                    this.RaiseViewModelPropertyChanged("ExtractCommands");
                }
            }
        }

        /// <summary>
        /// This property contains command for Help button on vc;sd wrap window
        /// </summary>
        [RaisePropertyChanged]
        public IEnumerable<ContextMenuCommand> ContextualHelpCommands
        {
            [DebuggerStepThrough]
            get
            {
                return this.contextualHelpCommands;
            }

            set
            {
                if (this.contextualHelpCommands != value)
                {
                    this.contextualHelpCommands = value;
                    this.RaiseViewModelPropertyChanged("ContextualHelpCommands");
                }
            }
        }

        /// <summary>
        /// The ICommand handling the Wrap resize
        /// </summary>
        public ICommand WrapSizeChangedCommand { get; private set; }

        /// <summary>
        /// The ICommand handling the Wrap Loaded
        /// </summary>
        public ICommand WrapLoadedCommand { get; private set; }

        public bool IsSaveCalledFromExtractedWindow { get; set; }

        #endregion Public Properties

        #endregion Properties

        #region Constructor

        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges", Justification = "We would require to refresh the UI since one second will be too slow for VM scenario.")]
        public WrapContainerViewModel()
        {
            // Both commands receive the new Size from the view: resizing goes to Resize and the
            // loaded event goes to Loaded.
            this.WrapSizeChangedCommand = new RelayCommand<Size>(Resize);
            this.WrapLoadedCommand = new RelayCommand<Size>(Loaded);
            // Ticks every 850 ms from construction, and each tick does nothing until Initialize
            // creates WrapViewModel. After that, a tick disables the timer and schedules at most
            // one resize request, whose completion stops it. From then on the timer runs only when
            // Resize or OnResize starts it. Elapsed is raised off the UI thread, which is why
            // TimerElapsed goes through the dispatcher.
            this.refreshTimer = new Timer(850);
            this.refreshTimer.Elapsed += new ElapsedEventHandler(this.TimerElapsed);
            this.refreshTimer.Enabled = true;
            this.refreshTimer.AutoReset = true;
            this.CopyPasteCommandsEnabled = true;
            this.CopyPasteCommandsVisible = true;
            this.IsDropPossible = false;
            this.HideParticipantCloseButton = false;
        }

        #endregion Constructor

        #region Initialization Methods

        /// <summary>
        /// Reintegrates an extracted wrap window
        /// </summary>
        public void ReIntegrate()
        {
            // Only an extracted wrap is reintegrated. The empty call that follows is invoked
            // synchronously at ContextIdle priority, so it returns only after the dispatcher has
            // processed all pending work of higher priority, including layout and rendering of the
            // reintegrated content.
            if (this.Extracted)
            {
                this.Extracted = false;                

                // 1st Sync - To wait for the reintegration of the Wrap Content on the Extraction Panel.
                Application.Current.Dispatcher.Invoke(
                    new Action(
                    () =>
                {
                    //// Wait for Framework to be redrawn
                }),
                    DispatcherPriority.ContextIdle);
            }
        }
        /// <summary>
        /// Opens the wrap for a view-model owner in the given work area. The owner stays marked
        /// busy and opening until one of these releases it through SetOwnerStatus: AfterInitialize,
        /// a fault, a completed resize, a reused loaded frame or a failed lock. A loaded or already
        /// titled frame is activated and its content returned without a new open command. A failed
        /// lock closes the frame and returns null.
        /// </summary>
        public static T Create<T>(
            InteractiveViewModelBase owner,
            WrapParameters wrapParameters,
            IWorkArea area) where T : WrapContainerViewModel, new()
        {
            // Creates the title.
            if (wrapParameters.Model == null)
            {
                // Without an explicit model the owner's model is used. It must be an Entity,
                // because its Key is passed into the frame creation parameters below.
                wrapParameters.Model = (Entity)owner.Model;
            }

            // Only IWrapEditable owners get the busy and opening flags and the frame-closing hook.
            // The cast to IBusyIndicator requires such owners to implement that interface too.
            var ownerWrapEditable = owner as IWrapEditable;

            if (ownerWrapEditable != null)
            {
                ((IBusyIndicator)owner).IsBusy = true;
                ownerWrapEditable.IsWrapEditorOpenInProgress = true;
                
                owner.Frame.Closing += ownerWrapEditable.OnFrameClosing;
            }

            // Throws ClientEntityCertificateNotFoundException when no entity certificate matches,
            // before any frame is opened.
            CheckForEntityCertificate();
            EventHandler<CancellableEventArgs> cancelHandler = null;
            // Factory for new frame content. It sets Parameters and OwnerViewModel on the T it
            // builds, which Initialize and the property setters depend on.
            Func<FrameContent> contentCreator =
                 () =>
                 {
                     T viewmodel = new T();
                     viewmodel.Parameters = wrapParameters;
                     viewmodel.OwnerViewModel = owner;
                     return viewmodel;
                 };
            FrameCreationParameters param = new FrameCreationParameters(
               owner.Frame.System, 
               owner.Frame.Domain, 
               wrapParameters.FrameInternalName ?? typeof(T).FullName, 
               typeof(T), 
               wrapParameters.Model.Key, 
               contentCreator);

            param.IsMultiViewFrame = wrapParameters.IsMultiViewFrame;
            IViewFrame frame = area.OpenFrame(param);

            // Whatever frame OpenFrame returns, its content must be a T for this cast to succeed.
            T content = (T)frame.Content;
            if (owner is IWrapEditable)
            {
                content.NoMinSizeForWrap = true;
            }

            // Cancels each closing of the wrap's owner until Loaded has set isFirstTimeExtracted.
            // The first closing after that detaches the handler, which refers to itself through
            // the variable declared above.
            cancelHandler = (sender, eventargs) =>
            {
                if (!content.isFirstTimeExtracted)
                {
                    eventargs.Cancel = true;
                }
                else
                {
                    content.Owner.Closing -= cancelHandler;
                }
            };

            content.Owner.Closing += cancelHandler;
            // Both callbacks release the owner's busy and opening flags: onHandleFault after a
            // fault, onWrapWindowLoaded after each completed resize request in TimerElapsed.
            content.onHandleFault = () =>{SetOwnerStatus(owner,false);};
            //To set reset the Status after Wrap is loaded sec.
            content.onWrapWindowLoaded=() => { SetOwnerStatus(owner, false); };

            // An already loaded frame is reused: the owner is released at once and the existing
            // content is returned.
            if (frame.IsLoaded)
            {
                SetOwnerStatus(owner, false);
                frame.Activate();
                return content;
            }

            //If frame is already openened just activate the frame.
            if (frame.Content.Title != null)
            {
                frame.Activate();
                return content;
            }

            // Only a fresh frame reaches here. Its title, identifier, icon and closability come
            // from the parameters.
            frame.Content.Title = wrapParameters.Title;
            frame.Content.TitleBarText = wrapParameters.Identifier;
            frame.IconResourceKey = wrapParameters.IconResourceKey;
            frame.IsClosable = wrapParameters.IsClosable;

            frame.Content.SetFrameContentRoot(wrapParameters.Model);
            if (wrapParameters.EntityModel != null)
            {
                frame.Content.SetFrameEntity(wrapParameters.EntityModel);
            }

            // When a lock command is configured, a failed or faulting lock request releases the
            // owner, closes the new frame and returns null, so callers must handle a null result.
            if (!AcquireLock(frame, wrapParameters))
            {
                SetOwnerStatus(owner, false);
                frame.Close();
                return null;
            }

            // The completion delegates are replaced. AfterInitialize, called by Initialize once
            // the participant port is connected, releases the owner and brings the frame forward.
            wrapParameters.OnBusy = (b) => { };
            wrapParameters.AfterInitialize = () =>
            {
                SetOwnerStatus(owner, false);

                frame.Activate();
            };

            // SetLoadComplete runs here, before the open command, and again in Initialize after a
            // successful connection.
            if (wrapParameters.SetLoadComplete != null)
            {
                wrapParameters.SetLoadComplete();
            }

            // BeforeTerminate becomes a no-op and OnTerminate gets a no-op default, so Terminate
            // can invoke both without null checks.
            wrapParameters.BeforeTerminate = () => { };
            if (wrapParameters.OnTerminate == null)
            {
                wrapParameters.OnTerminate = () => { };
            }

            // Initialize runs with isOpenOperation false, so the open command marks the wrap busy
            // and disables the toolbar until it completes.
            content.Initialize();
            return content;
        }

        /// <summary>
        /// Applies only to IWrapEditable owners, which must also implement IBusyIndicator; other
        /// owners are left as they are.
        /// </summary>
        private static void SetOwnerStatus(InteractiveViewModelBase owner, bool status)
        {
            if (owner is IWrapEditable)
            {
                ((IWrapEditable)owner).IsWrapEditorOpenInProgress = status;
                ((IBusyIndicator)owner).IsBusy = status;
            }
        }

        /// <summary>
        /// Creates a new container wrap window, with the specified parameters.
        /// </summary>
        /// <param name="owner">The frame owning the new wrap  window</param>
        /// <param name="wrapParameters">The parameters associated to the wrapwindow</param>
        /// <param name="area">The work area where the window is opened</param>
        /// <param name="model">domain model object associated with the frame</param>
        /// <param name="ownerFrame">Owner frame</param>
        /// <returns>A <c>WrapContainerViewModel</c> type</returns>
        public static T Create<T>(
            FrameContent owner,
            WrapParameters wrapParameters,
            IWorkArea area,
            Entity model,
            IViewFrame ownerFrame) where T : WrapContainerViewModel, new()
        {
            // Creates the title.
            if (wrapParameters.Model == null)
            {
                // The fallback model here is the explicit model argument. This overload takes no
                // lock and does not look for an already loaded frame, so every call goes on to
                // Initialize and the open command.
                wrapParameters.Model = model;
            }

            CheckForEntityCertificate();

            // The factory sets OwnerFrameContent instead of OwnerViewModel. OwnerViewModel stays
            // null for this kind of wrap, so OwnerFrameId returns an empty Guid.
            Func<FrameContent> contentCreator =
                () =>
                {
                    T viewmodel = new T();
                    viewmodel.Parameters = wrapParameters;
                    viewmodel.OwnerFrameContent = owner;
                    return viewmodel;
                };
            FrameCreationParameters param = new FrameCreationParameters(
                ownerFrame.System, 
                ownerFrame.Domain, 
                wrapParameters.FrameInternalName ?? typeof(T).FullName, 
                typeof(T), 
                wrapParameters.Model.Key, 
                contentCreator);

            // The work area's tab control is hidden before the frame is opened.
            area.ShowTabControl = false;
            IViewFrame frame = area.OpenFrame(param);
            T content = (T)frame.Content;

            //// Initialize Wrap properties

            content.ownerViewModelFrame = ownerFrame;
            // Together with ownerViewModelFrame, this makes GetOwnerViewModelFrame use the passed
            // frame and lets the resize, fault and close paths toggle its closability.
            content.handleOwnerFrameVisibility = true;

            //// End - Initialize Wrap properties

            content.EnableCloseOnRetractMode = true;

            frame.Content.Title = wrapParameters.Title;
            frame.Content.TitleBarText = wrapParameters.Identifier;
            frame.IconResourceKey = wrapParameters.IconResourceKey;

            frame.Content.SetFrameContentRoot(wrapParameters.Model);

            wrapParameters.OnBusy = (b) => { };
            wrapParameters.AfterInitialize = () =>
                {
                    // After a connected open, the frame is shown with int.MaxValue and resized to
                    // the last requested size. It is extracted when the owner frame is selected
                    // and the wrap is not already extracted. The closing handler added afterwards
                    // does nothing.
                    frame.Show(int.MaxValue);
                    // Then resize the frame so that it is correct
                    content.Resize(content.newSize);
                    if (!content.Extracted && ownerFrame.IsSelected)
                    {
                        content.Extracted = true;
                    }

                    frame.Closing += (sender, args) => { };
                };

            if (wrapParameters.SetLoadComplete != null)
            {
                wrapParameters.SetLoadComplete();
            }

            // Only BeforeTerminate is replaced here. Terminate invokes OnTerminate directly, so
            // this overload relies on the caller to supply it.
            wrapParameters.BeforeTerminate = () => { };
            content.Initialize();
            return content;
        }

        /// <summary>
        /// Opens the wrap of an owner known as a view model: in the inner workspace of a tree item
        /// with inner content, else in the work area of the owner's frame.
        /// </summary>
        public static T Create<T>(IViewModel owner, WrapParameters wrapParameters) where T : WrapContainerViewModel, new()
        {
            // Inner-content tree items open the wrap inside their own inner workspace. Any other
            // owner must be an InteractiveViewModelBase and uses the work area that owns its
            // frame.
            var innerContentOwner = owner as InnerContentContainerTreeItemViewModel;
            return innerContentOwner != null
                ? Create<T>(innerContentOwner, wrapParameters)
                : Create<T>((InteractiveViewModelBase)owner, wrapParameters, owner.Frame.Owner);
        }

        /// <summary>
        /// Opens the wrap in a hidden frame of the first work area in the owner's inner workspace.
        /// Busy state goes to selectedViewModel when one is passed, else to the owner's opening
        /// flag. It is released when this frame is added to that work area, when the frame was
        /// already loaded, on a fault, or when the lock fails, which returns null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Suppression is OK here.")]
        public static T Create<T>(
            InnerContentContainerTreeItemViewModel owner,
            WrapParameters wrapParameters, IBusyIndicator selectedViewModel = null) where T : WrapContainerViewModel, new()
        {
            CheckForEntityCertificate();
            // Passing selectedViewModel also makes Initialize treat the open as an open operation,
            // so the open command does not mark the wrap busy.
            if (selectedViewModel != null)
            {
                selectedViewModel.IsBusy = true;
            }
            else
            {
                owner.IsWrapEditorOpenInProgress = true;
            }
            owner.Frame.Closing += owner.OnFrameClosing;

            // Creates the title.
            if (wrapParameters.Model == null)
            {
                wrapParameters.Model = (Entity)owner.Model;
            }

            Func<FrameContent> contentCreator =
                  () =>
                  {
                      T viewmodel = new T();
                      viewmodel.Parameters = wrapParameters;
                      viewmodel.OwnerViewModel = owner;
                      return viewmodel;
                  };
            // Unlike the other overloads, FrameInternalName has no fallback to the type name here.
            FrameCreationParameters param = new FrameCreationParameters(
                owner.Frame.System,
                owner.Frame.Domain, 
                wrapParameters.FrameInternalName, 
                typeof(T), 
                wrapParameters.Model.Key, 
                contentCreator) { Hidden = true };
            IViewFrame frame = owner.InnerWorkspace.FirstOrDefaultWorkArea.OpenFrame(param);
            EventHandler<FrameAddedEventArgs> frameOpenedHandler = null;

            // Releases busy state when the work area reports the addition of this frame, matched
            // by FrameId, and then unsubscribes itself. Frames added for other wraps are ignored.
            frameOpenedHandler = (sender, args) =>
                {
                    if (frame.FrameId == args.Frame.FrameId)
                    {
                        owner.IsWrapEditorOpenInProgress = false;
                        if (selectedViewModel != null)
                        {
                            selectedViewModel.IsBusy = false;
                        }
                        owner.InnerWorkspace.FirstOrDefaultWorkArea.FrameAdded -= frameOpenedHandler;
                    }
                };

            owner.InnerWorkspace.FirstOrDefaultWorkArea.FrameAdded += frameOpenedHandler;

            T content = (T)frame.Content;
            content.onHandleFault = () =>
                {
                    owner.IsWrapEditorOpenInProgress = false;
                    if (selectedViewModel != null)
                    {
                        selectedViewModel.IsBusy = false;
                    }
                };

            //If frame is already openened just activate the frame.
            if (frame.IsLoaded)
            {
                // An already loaded frame is reused as it is: busy state is released and no open
                // command is sent.
                owner.IsWrapEditorOpenInProgress = false;
                if (selectedViewModel != null)
                {
                    selectedViewModel.IsBusy = false;
                }
            }
            else
            {
                frame.Content.Title = wrapParameters.Title;
                frame.Content.TitleBarText = wrapParameters.Identifier;
                frame.TitleToolTip = wrapParameters.Identifier;
                frame.IconResourceKey = wrapParameters.IconResourceKey;
                frame.IsClosable = wrapParameters.IsClosable;

                frame.Content.SetFrameContentRoot(wrapParameters.Model);
                frame.Content.SetFrameEntity(wrapParameters.EntityModel);

                // On a failed lock the frame is closed, and the owner's busy, size-constraint and
                // opening flags are reset before null is returned.
                if (!WrapContainerViewModel.AcquireLock(frame, wrapParameters))
                {
                    frame.Close();
                    owner.IsBusy = false;
                    owner.IsDefaultMinSizeConstrained = false;
                    owner.IsWrapEditorOpenInProgress = false;
                    if (selectedViewModel != null)
                    {
                        selectedViewModel.IsBusy = false;
                    }

                    return null;
                }

                // WrapParametersDelegates fills the parameter delegates for this owner, frame and
                // content before Initialize, because the open path invokes them.
                WrapParametersDelegates.CreateDelegates(wrapParameters, owner, frame, content);
                content.Initialize(selectedViewModel != null, selectedViewModel);
            }
            
            return content;
        }

        #endregion

        #region Methods

        #region Private Methods

        /// <summary>
        /// Inform if there is a wrap opened with unsaved changes.
        /// </summary>
        private bool HasAnyUnsavedChanges()
        {
            // Three cases apply. On a client whose execution domain is TheAlternative nothing
            // counts as unsaved. Without a dirty query every wrap counts as unsaved. Otherwise the
            // query runs, and a failed query is also taken as unsaved; a successful result must be
            // a ResultValue<bool>.
            bool hasUnsavedChanges;
            if (ClientContext.Instance.Host.ExecutionDomain == ClientType.TheAlternative)
            {
                hasUnsavedChanges = false;
            }
            else if (this.Parameters.IsDirtyQuery == null)
            {
                hasUnsavedChanges = true;
            }
            else
            {
                Result isDirtyQueryResult = this.Query(this.Parameters.IsDirtyQuery);
                hasUnsavedChanges = !isDirtyQueryResult.IsSuccess || ((ResultValue<bool>)isDirtyQueryResult).Result;
            }

            return hasUnsavedChanges;
        }

        private static void CheckForEntityCertificate()
        {
            // Looks up the entity certificate using the configured subject name (section security,
            // key certificateSubjectName) and the server's active root serial number. Throws when
            // none is found, which stops every Create overload before a frame is opened.
            var entityCertificate = SecurityHelper.GetEntityCertificateForRootCertificateSerialNumber(
                                       ClientContext.Instance.Host.Configuration.GetParameterValue("security", "certificateSubjectName"),
                                       ClientContext.Instance.ServerActiveRootSerialNumber, true);
            if (entityCertificate == null)
            {
                throw new ClientEntityCertificateNotFoundException(TextResources.PesEntityCertificateNotFoundMessage, ExceptionSeverity.Error);
            }
        }

        /// <summary>
        /// Get the parent frame irrespective of whether the frame is visible or not.
        /// This is done to provide consistency with all wraps. In case of
        /// WrapPortsViewModel, the parent frame for wrap window is not visible.
        /// </summary>
        protected IViewFrame GetOwnerViewModelFrame()
        {
            IViewFrame ownerViewModelFrame; 
            // The remembered frame is used only when all three conditions hold. In every other
            // case OwnerViewModel.Frame is read, so OwnerViewModel must not be null there.
            if (this.handleOwnerFrameVisibility && this.OwnerViewModel == null && this.ownerViewModelFrame != null)
            {
                ownerViewModelFrame = this.ownerViewModelFrame;
            }
            else
            {
                ownerViewModelFrame = this.OwnerViewModel.Frame;
            }

            return ownerViewModelFrame;
        }

        /// <summary>
        /// Initialize the Container View Model
        /// </summary>
        /// <param name="isOpenOperation">True - open, False for subsequent transaction</param>
        private void Initialize(bool isOpenOperation = false, IBusyIndicator selectedViewModel = null)
        {
            // The order of steps matters. The extract commands and toolbar lists are built first,
            // and WrapViewModel exists before the notification subscriptions, so a
            // DisplayInfoMessage arriving during the open finds it set. isOpenOperation is
            // forwarded to the custom commands and to the open command.
            this.InitExtractCommand();

            this.toolbarCommands = new List<ContextMenuCommand>();
            this.ProcessCustomCommands(isOpenOperation);

            this.toolbarGroupedCommands = new ObservableCollection<ContextMenuCommand>();
            this.ProcessCustomGroupedCommands(isOpenOperation);

            // Save and save-all are appended after the custom commands, each only when present and
            // visible.
            this.AddSaveCommand(this.Parameters.SaveCommand);
            this.AddSaveCommand(this.Parameters.SaveAllCommand);

            // WrapViewModel gets the model, the owning frame and this container. For inner-content
            // owners its OwnerViewModel is set as well, and the failure branch below and Terminate
            // check that link.
            this.WrapViewModel = new WrapViewModel(this.Parameters.Model, this.Owner, this);
            InnerContentContainerTreeItemViewModel ownerViewModel = this.OwnerViewModel as InnerContentContainerTreeItemViewModel;
            if (ownerViewModel != null)
            {
                this.WrapViewModel.OwnerViewModel = ownerViewModel;
            }

            // Notify receives these three notification types.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<DisplayInfoMessage>(this);
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<ServerStateNotification>(this);
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<SystemActionNotification>(this);

            // The open command's success result must be a ResultObject<DisplayInfoMessage>. A
            // failed open terminates the wrap.
            this.ExecuteAndContinue(
                (CommandInfo)this.Parameters.OpenCommand,
                (Result resultSuccess) =>
                {
                    ResultObject<DisplayInfoMessage> result = (ResultObject<DisplayInfoMessage>)resultSuccess;

                    // Refresh stays off while the identity and WrapInfo are installed. It is
                    // turned on only when the port check passes.
                    this.WrapViewModel.ToolSlotIdentity = result.Result.Identity;
                    this.WrapViewModel.Refresh = false;
                    this.WrapViewModel.WrapInfo = (WrapInfo)result.Result.DisplayInfo;

                    this.particpantProcessHandle = result.Result.ParticipantProcessHandle;
                    this.participantProcessId = result.Result.ParticipantProcessId;
                    
                    // Attempts reparenting with the panel handle known so far. If the panel has
                    // not reported its handle yet, the ToolConnectorPanelHandle setter repeats the
                    // call later.
                    this.SetParentWindow(this.particpantProcessHandle, this.toolConnectorPanelHandle, this.participantProcessId);

                    // The identifier is preferred over the title for the port check; a null or
                    // empty identifier falls back to the title.
                    var title = (!string.IsNullOrEmpty(Parameters.Identifier)) ? Parameters.Identifier : Parameters.Title;
                    var imageSource = GetOwnerViewModelFrame().IconResourceKey;

                    if (WrapViewModel.CheckPortConnected(this, title, imageSource))
                    {
                        this.WrapViewModel.FilteredKeys = this.Parameters.FilteredKeys;
                        this.WrapViewModel.Refresh = true;
                        // Minimum sizes from the participant's display info apply unless
                        // NoMinSizeForWrap is set.
                        if (!NoMinSizeForWrap)
                        {

                            WrapMinWidth = result.Result.DisplayInfo.MinWidth;
                            WrapMinHeight = result.Result.DisplayInfo.MinHeight;
                        }
                        // The owning frame is selected and loaded before AfterInitialize and
                        // SetLoadComplete run.
                        Owner.IsSelected = true;
                        Owner.LoadData();
                        this.Parameters.AfterInitialize();

                        if (this.Parameters.SetLoadComplete != null)
                        {
                            this.Parameters.SetLoadComplete();
                        }
                    }
                    else
                    {
                        // When the port is not connected, the wrap stays open but the busy markers
                        // set by Create are released. The remembered owner frame becomes closable
                        // again. Then either the selected view model, or, for owners that are not
                        // inner-content tree items, the owner's busy and opening flags are
                        // cleared.
                        if (this.handleOwnerFrameVisibility)
                        {
                            this.SetOwnerFrameClosable(true);
                        }

                        if (selectedViewModel != null)
                        {
                            selectedViewModel.IsBusy = false;
                        }
                        else if (this.WrapViewModel.OwnerViewModel == null)
                        {
                            var busyIndicator = this.OwnerViewModel as IBusyIndicator;
                            if (busyIndicator != null)
                            {
                                busyIndicator.IsBusy = false;
                            }
                            var wrapEditable = this.OwnerViewModel as IWrapEditable;
                            if (wrapEditable != null)
                            {
                                wrapEditable.IsWrapEditorOpenInProgress = false;
                            }
                        }
                    }
                },
                (Result resultFailed) =>
                {
                    // A failed open terminates the wrap, which either sends the close command or
                    // closes its frame.
                    this.Terminate();
                },
                isOpenOperation);
        }

        private void AddSaveCommand(UserCommand SaveCommand)
        {
            // Only non-null, visible save commands are added. A missing icon or tooltip is
            // defaulted on the shared command object itself, and the toolbar entry routes clicks
            // to Save, which checks the dirty query first.
            if (SaveCommand != null && SaveCommand.IsVisible)
            {
                SaveCommand.IconResourceKey = SaveCommand.IconResourceKey ?? "IxSave";
                SaveCommand.AdditionalInfo = SaveCommand.AdditionalInfo ?? TextResources.ActionSave;
                var saveCommand = new WrapGenericCommand(
                    SaveCommand,
                    () => this.Save(SaveCommand),
                    this);
               
                this.toolbarCommands.Add(saveCommand);
            }
        }

        // To set/invoke IVC Parent window
        // HWND hWndChild - Represents the child window
        // HWND hWndNewParent - Represents the parent window
        private void SetParentWindow(IntPtr hWndChild, IntPtr hWndNewParent, int processId)
        {
            // Both handles are required. A zero handle only logs and returns, which is the
            // expected outcome while either the panel or the open result has not arrived yet.
            if (hWndChild == IntPtr.Zero)
            {
                ClientContext.Instance.Logger.Info("hWndChild zero");
                return;
            }

            if (hWndNewParent == IntPtr.Zero)
            {
                ClientContext.Instance.Logger.Info("hWndNewParent zero ");
                return;
            }

            try
            {
                // Unless the parameters say the style is already set, the child window is made
                // visible and its GWL_STYLE is replaced before reparenting. Each step logs the
                // current style values.
                if (!this.Parameters.IsWindowStyleSet)
                {
                    ClientContext.Instance.Logger.Info("SetParentWindow Setting WindowStyle Start");

                    WrapContainerViewModel.LogWindowStyle(hWndChild);
                    ClientContext.Instance.Logger.Info("SetParentWindow Setting Window Visibility Start VisibilityFlag: " + new SystemWindow(hWndChild).VisibilityFlag.ToString());

                    new SystemWindow(hWndChild).VisibilityFlag = true;
                    ClientContext.Instance.Logger.Info("SetParentWindow Setting Window Visibility Completed VisibilityFlag: " + new SystemWindow(hWndChild).VisibilityFlag.ToString());

                    WrapContainerViewModel.LogWindowStyle(hWndChild);
                    // SetWindowLongA returns the previous style value; a zero return is treated as
                    // failure and retried.
                    int result = NativeMethods.SetWindowLongA(hWndChild, NativeMethods.GWL_STYLE,
                        NativeMethods.WinStyle.WS_VISIBLESTYLE);
                    ClientContext.Instance.Logger.Info("SetParentWindow Setting WindowStyle Completed");
                    if (result == 0)
                    {
                        ClientContext.Instance.Logger.Info("SetParentWindow SetWindowStyle Failed error code: " + Marshal.GetLastWin32Error().ToString());

                        // Retries every 200 ms. retrycount is incremented inside the log call and
                        // the loop stops after the fifth retry, so at most six attempts are made
                        // and a final failure is only logged.
                        int retrycount = 0;
                        while (result == 0)
                        {
                            Thread.Sleep(200);
                            ClientContext.Instance.Logger.Info("SetParentWindow Retry Setting WindowStyle Count: " + retrycount++.ToString());

                            result = NativeMethods.SetWindowLongA(hWndChild, NativeMethods.GWL_STYLE,
                                NativeMethods.WinStyle.WS_VISIBLESTYLE);
                            if (result == 0)
                            {
                                ClientContext.Instance.Logger.Info("SetParentWindow SetWindowStyle Failed error code: " + Marshal.GetLastWin32Error().ToString());
                            }

                            if (retrycount == 5)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        ClientContext.Instance.Logger.Info("SetParentWindow Setting WindowStyle Completed Successfully");
                    }
                }

                // Errors in the style step are only logged; reparenting is attempted regardless.
                WrapContainerViewModel.LogWindowStyle(hWndChild);
            }
            catch (Exception exw)
            {
                ClientContext.Instance.Logger.Info("SetParentWindow Exception GetWindowStyle: " + exw.Message);
            }

            // The child's class name is read into a 1000-character buffer for the log line.
            StringBuilder ClassName = new StringBuilder(1000);
            NativeMethods.GetClassName(hWndChild, ClassName, ClassName.Capacity);
            ClientContext.Instance.Logger.Info("SetParentWindow ParentWindowHandle: " + hWndNewParent.ToString() + " Process Active Window handle: " + hWndChild.ToString() + " Window Class name: " + ClassName.ToString() + " ParticipantProcessId: " + processId.ToString());
            // SetParent returns the previous parent. A zero result is handled as failure and
            // retried up to ten times, 200 ms apart.
            IntPtr previousParent = NativeMethods.SetParent(hWndChild, hWndNewParent);
            if (previousParent == IntPtr.Zero)
            {
                Process process = null;
                try
                {
                    ClientContext.Instance.Logger.Info("First SetParentWindow failed error code: " + Marshal.GetLastWin32Error().ToString());
                    // GetProcessById throws when no process has that id. The id is then zeroed,
                    // which switches the retries to looking up the window's owning process
                    // instead.
                    process = Process.GetProcessById(processId);
                }
                catch
                {
                    processId = 0;
                }

                int count = 0;
                while (previousParent == IntPtr.Zero && count < 10)
                {
                    try
                    {
                        ClientContext.Instance.Logger.Info("SetParentWindow failed error code: " + Marshal.GetLastWin32Error().ToString());
                        Thread.Sleep(200);

                        // With a known process, each retry waits up to 200 ms for it to become
                        // idle and logs its main window, then tries again with the same child
                        // handle.
                        if (processId != 0)
                        {
                            if (process != null)
                            {
                                process.WaitForInputIdle(200);
                                ClientContext.Instance.Logger.Info("SetParentWindow after WaitForInputIdle NewWindowHandle: " + process.MainWindowHandle.ToString());
                                WrapContainerViewModel.LogClassName(process);
                            }
                        }
                        else
                        {
                            // Without a usable id, the owning process of the child window is
                            // looked up. If its main window is a different non-zero handle, that
                            // window becomes the child to reparent. Once processId is set this
                            // way, later rounds take the branch above, where process is still
                            // null, so they only sleep and retry.
                            if (hWndChild != IntPtr.Zero)
                            {
                                uint newProcessId = 0;
                                NativeMethods.GetWindowThreadProcessId(hWndChild, out newProcessId);
                                ClientContext.Instance.Logger.Info("SetParentWindow NewProcessId: " + newProcessId.ToString());
                                if (newProcessId != 0)
                                {
                                    processId = Convert.ToInt32(newProcessId);
                                    var newProcess = Process.GetProcessById(processId);
                                    if (newProcess != null)
                                    {
                                        IntPtr newWindowHandle = newProcess.MainWindowHandle;
                                        ClientContext.Instance.Logger.Info("SetParentWindow after NewProcessId NewWindowHandle: " + newWindowHandle.ToString());
                                        WrapContainerViewModel.LogClassName(newProcess);
                                        if (newWindowHandle != IntPtr.Zero && !newWindowHandle.Equals(hWndChild))
                                        {
                                            hWndChild = newWindowHandle;
                                        }
                                    }
                                }
                            }
                        }

                        // count advances on success, failure and exception alike, so the loop ends
                        // after ten rounds at most.
                        previousParent = NativeMethods.SetParent(hWndChild, hWndNewParent);
                        count++;
                    }
                    catch (Exception exe)
                    {
                        ClientContext.Instance.Logger.Info("Exception in Retry SetParentWindow: " + exe.Message + " Count: " + count.ToString());
                        count++;
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Logs two GetWindowLong values of the child, one at GWL_STYLE and one at index -20, to
        /// trace the style change before and after each step.
        /// </summary>
        private static void LogWindowStyle(IntPtr hWndChild)
        {
            int styleGWLStyle = NativeMethods.GetWindowLong(hWndChild, NativeMethods.GWL_STYLE);
            int styleGWLEXStyle = NativeMethods.GetWindowLong(hWndChild, -20);
            ClientContext.Instance.Logger.Info("SetParentWindow GWL_STYLE: " + styleGWLStyle.ToString());
            ClientContext.Instance.Logger.Info("SetParentWindow WindowStyle: " + styleGWLEXStyle.ToString());
        }
        
        /// <summary>
        /// Logs the result of reading the class name of the process's main window during the
        /// reparenting retries.
        /// </summary>
        private static void LogClassName(Process process)
        {
            StringBuilder ClassName = new StringBuilder(1000);
            int result= NativeMethods.GetClassName(process.MainWindowHandle, ClassName, ClassName.Capacity);
            ClientContext.Instance.Logger.Info("SetParentWindow LogClassName WindowClassName: " + result.ToString());
        }

        /// <summary>
        /// Each custom command becomes a toolbar entry. Commands that target an Entity run through
        /// the server path of ExecuteAndContinue; others run locally through
        /// ExecuteAndContinueClient. The closures capture the loop variable through command.
        /// </summary>
        private void ProcessCustomCommands(bool isOpenOperation)
        {
            if (this.Parameters.CustomCommands != null)
            {
                foreach (var userCommand in this.Parameters.CustomCommands)
                {
                    var command = userCommand;
                    if (userCommand.Target is Entity)
                    {
                        this.toolbarCommands.Add(new WrapGenericCommand(userCommand, () => { ExecuteAndContinue(command, null, null, isOpenOperation); }, this));
                    }
                    else
                    {
                        this.toolbarCommands.Add(new WrapGenericCommand(userCommand, () => { ExecuteAndContinueClient(command, null, null, isOpenOperation); }, this));
                    }
                }
            }
        }

        private void ProcessCustomGroupedCommands(bool isOpenOperation)
        {
            if (this.Parameters.CustomGroupedCommands != null)
            {
                foreach (var userCommand in this.Parameters.CustomGroupedCommands)
                {
                    var command = userCommand;
                    if (userCommand.Target is Entity)
                    {
                        this.toolbarGroupedCommands.Add(new WrapGenericCommand(userCommand, () => { ExecuteAndContinue(command, null, null, isOpenOperation); }, this));
                    }
                    else
                    {
                        // Client-side grouped commands always pass false for isOpenOperation, so
                        // running them marks the wrap busy. Server-side ones forward the flag
                        // given to Initialize.
                        this.toolbarGroupedCommands.Add(new WrapGenericCommand(userCommand, () => { ExecuteAndContinueClient(command, null, null, false); }, this));
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds every extract-related command with new objects; Extracted calls this on each
        /// assignment. ExtractCommands holds only the restore command, and because it is a new list
        /// its change notification is always raised.
        /// </summary>
        internal void InitExtractCommand()
        {
            ContextualHelpCommand helpCommand = new ContextualHelpCommand(this);
            UserCommand.InitCommand(helpCommand);

            ExtractWindow extractedCommand = new ExtractWindow(this);
            RestoreWindow restoredCommand = new RestoreWindow(this);
            UserCommand.InitCommand(extractedCommand);
            UserCommand.InitCommand(restoredCommand);

            this.ExtractCommands = new List<ContextMenuCommand>
            {
                new ClientCommand(restoredCommand, this),
            };

            // HideRetractButton is read at rebuild time, so a change to it takes effect at the
            // next Extracted assignment or Initialize.
            if (this.HideRetractButton)
            {
                this.extractedGroupCommands = new List<ContextMenuCommand>
                    {
                        new ClientCommand(helpCommand, this),
                    };
            }
            else
            {
                this.extractedGroupCommands = new List<ContextMenuCommand>
                    {
                        new ClientCommand(helpCommand, this),
                        new ClientCommand(extractedCommand, this)
                    };
            }
        }

        /// <summary>
        /// Returns true when no lock command is configured. Otherwise the command is executed and
        /// its Result read at once. A failed result or a ServerInternalFaultException means no
        /// lock; other exceptions reach the caller.
        /// </summary>
        private static bool AcquireLock(IViewFrame frame, WrapParameters wrapParameters)
        {
            bool lockAcquired = true;

            if (wrapParameters.AcquireModelFrameLock != null)
            {
                try
                {
                   if (!frame.DomainObjectService.ExecuteCommand(wrapParameters.AcquireModelFrameLock).Result.IsSuccess)
                    {
                        lockAcquired = false;
                    }
                }
                catch (ServerInternalFaultException)
                {
                    lockAcquired = false;
                }
            }

            return lockAcquired;
        }

        /// <summary>
        /// Performs proper cleanup, then closes our doc window
        /// </summary>
        internal void Terminate()
        {
            // Display refresh and the resize timer are stopped first, and the timer is detached
            // and closed, so no resize request is sent for a wrap being torn down.
            this.WrapViewModel.Refresh = false;
            this.IsWindowMaximized = false;
            this.refreshTimer.Stop();
            this.refreshTimer.Elapsed -= new ElapsedEventHandler(this.TimerElapsed);
            this.refreshTimer.Close();

            // BeforeTerminate and OnTerminate are invoked without null checks. The Create
            // overloads assign BeforeTerminate, and the first also defaults OnTerminate.
            this.Parameters.BeforeTerminate();

            // With a live tool slot and a close command, closing is left to the server command.
            // Otherwise the frame is closed here and an inner-content owner's opening flag is
            // cleared. This happens, for example, after a server shutdown or a forced close that
            // cleared the identity.
            if (this.WrapViewModel.ToolSlotIdentity != null && this.Parameters.CloseCommand != null)
            {
                this.Execute(this.Parameters.CloseCommand);
                
            }
            else
            {
                ((WorkFrame)this.WrapViewModel.Frame).Close();
                if (this.WrapViewModel.OwnerViewModel != null)
                {
                    this.WrapViewModel.OwnerViewModel.IsWrapEditorOpenInProgress = false;
                }
            }
            
            this.Parameters.OnTerminate();
        }

        /// <summary>
        /// Closing is refused with a message while an operation is running. After a server stop the
        /// wrap terminates without asking to save. Otherwise the close runs asynchronously through
        /// Close, which may ask to save and may cancel.
        /// </summary>
        public virtual void OwnerClosing(object sender, CancellableEventArgs e)
        {
            if (this.isOperationInProgress)
            {
                e.Cancel = true;
                e.Message = TextResources.CannotCloseWrap;
            }
            else if (isServerStopped)
            {
                this.Terminate();
            }
            else
            {
                e.ExecuteAsyncClose(this.Close);
            }
        }

        #region Message Handler

        /// <summary>
        /// To determine more message are actually VMWRAPINFO messages of actual events we wish to abandon....
        /// </summary>
        /// <param name="message"></param>
        public override void Notify(NotificationItemBase message)
        {
            // New display info is installed with refresh switched off around the swap.
            if (message is DisplayInfoMessage)
            {
                this.WrapViewModel.Refresh = false;
                this.WrapViewModel.WrapInfo = (WrapInfo)((DisplayInfoMessage)message).DisplayInfo;
                this.WrapViewModel.Refresh = true;
            }

            // A server stop or shutdown clears the tool slot identity, so Terminate closes the
            // frame locally instead of sending the close command. The static flag makes the
            // blocking message appear once for all wraps, shown synchronously on the UI thread.
            if ((message is ServerStateNotification && ((ServerStateNotification)message).Status == ServerStatus.Stopped)
                || (message is SystemActionNotification
                && ((SystemActionNotification)message).Command == SystemAction.ServerShutDown))
            {
                this.WrapViewModel.ToolSlotIdentity = null;
                if (!isServerStopped)
                {
                    isServerStopped = true;
                    Application.Current.Dispatcher.Invoke(
                        new Action(
                            () =>
                            {
                                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                    null,
                                    TextResources.PesServerStoppedMessage,
                                    BrandingResourceMapper.ProductName,
                                    "StruxureWareGreenLogo16",
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Error,
                                    MessageBoxResult.OK);
                            }));
                }
            }
        }
       
        #endregion

        /// <summary>
        /// Override to deal with extraction scenario
        /// </summary>
        public override void LoadDataContext()
        {
        }

        /// <summary>
        /// Handler for WrapSizeChangedCommand. It runs the SetIsBusy hook, locks a remembered owner
        /// frame against closing, shows the update message, stores the size and starts the timer.
        /// TimerElapsed sends the actual request, so sizes arriving before the next tick go out as
        /// one request for the last stored size.
        /// </summary>
        private void Resize(Size size)
        {
            if (!size.Width.Equals(this.IntegratedSize.Width) || size.Width.Equals(this.IntegratedSize.Width) || !this.Extracting)
            {
                this.SetIsBusy();
                if (this.handleOwnerFrameVisibility)
                {
                    this.SetOwnerFrameClosable(false);
                }

                this.LoadingIndicatorInformation = TextResources.ActionUpdateParticipantDisplay;

                this.newSize = size;
                this.refreshTimer.Start();
            }
        }

        /// <summary>
        /// Hook run at the start of each resize; empty here so subclasses can show their own busy
        /// state.
        /// </summary>
        public virtual void SetIsBusy() { }

        /// <summary>
        /// Acts only once the open command has set a tool slot identity. A size that differs from
        /// the participant's WrapInfo in whole pixels is stored and the timer started. For example,
        /// a view of 640.9 by 480 against a WrapInfo of 640 by 480 sends nothing.
        /// </summary>
        private void Loaded(Size size)
        {
            if (!string.IsNullOrEmpty(this.WrapViewModel?.ToolSlotIdentity))
            {
                if (this.WrapViewModel.WrapInfo.Width != (int)size.Width || this.WrapViewModel.WrapInfo.Height != (int)size.Height)
                {
                    this.newSize = size;
                    this.OnResize();
                }

                // On the first load the wrap is extracted unless its frame's domain is Runtime,
                // compared ignoring case. isFirstTimeExtracted is set either way, which lets the
                // first Create overload's cancel handler allow closing.
                if (!isFirstTimeExtracted)
                {
                    if (!WrapViewModel.Frame.Domain.Equals("Runtime", StringComparison.OrdinalIgnoreCase))
                    {
                        this.Extracted = true;
                    }
                    
                    isFirstTimeExtracted = true;
                }

                // Title refresh is left to EntityModelPropertyChanged subscribers.
                this.UpdateTitleBarText();
            }
        }

        /// <summary>
        /// Restarts the resize timer only while a tool slot identity exists.
        /// </summary>
        private void OnResize()
        {
            if (!string.IsNullOrEmpty(this.WrapViewModel.ToolSlotIdentity))
            {
                this.refreshTimer.Start();
            }
        }

        /// <summary>
        /// Runs on a timer thread. The timer is disabled before dispatching so no further tick
        /// overlaps the request, and the work is posted at Render priority. With no tool slot
        /// identity or no owning frame, the request is skipped and the timer stays disabled;
        /// otherwise ResizeDisplayArea carries the truncated newSize.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            if(this.WrapViewModel != null)
            {
                this.refreshTimer.Enabled = false;
                Application.Current.Dispatcher.BeginInvoke(
                    DispatcherPriority.Render,
                    new Action(
                        () =>
                            {
                                if (this.WrapViewModel.ToolSlotIdentity != null)
                                {
                                    var command = new ResizeDisplayArea
                                    {
                                        ToolIdentity = this.WrapViewModel.ToolSlotIdentity,
                                        RequestedWidth = (int)this.newSize.Width,
                                        RequestedHeight = (int)this.newSize.Height
                                    };

                                    if (this.Owner != null)
                                    {
                                        this.Owner.DomainObjectService.ExecuteCommand(command).ProceedWith(
                                        (Result result) =>
                                        {
                                            // Wait 0.2 seconds for a resize to complete
                                            Thread.Sleep(200);

                                            ////Turn off connection until we have an updated wrapinfo
                                            this.WrapViewModel.Refresh = false;

                                            // The result is expected as a
                                            // ResultObject<DisplayInfo>, and WrapInfo is replaced
                                            // only when it carries display info. Refresh is turned
                                            // back on unless the wrap closes on a lost VM
                                            // connection.
                                            var wrapInforesult = ((ResultObject<DisplayInfo>)result);
                                            if (wrapInforesult != null && wrapInforesult.Result != null)
                                            {
                                                this.WrapViewModel.WrapInfo = (WrapInfo)wrapInforesult.Result;
                                            }

                                            ////Turn back on connection  (if we recieved here, we stopped VM first)
                                            if (!WrapViewModel.CloseWrapOnVmConnectionLost)
                                            {
                                                this.WrapViewModel.Refresh = true;
                                            }
                                            // Clears the busy state from Resize, makes a
                                            // remembered owner frame closable again and runs
                                            // onWrapWindowLoaded, which in the first Create
                                            // overload releases the owner.
                                            this.IsBusy = false;
                                            if (this.handleOwnerFrameVisibility)
                                            {
                                                this.SetOwnerFrameClosable(true);
                                            }
                                            // invoke the load event, to rerender the frames.
                                            if (this.onWrapWindowLoaded != null)
                                            {
                                                this.onWrapWindowLoaded();
                                            }
                                            this.LoadingIndicatorInformation = string.Empty;
                                            // Enabled is set back to true and then Stop sets it to
                                            // false. After a completed request the timer stays
                                            // stopped until Resize or OnResize starts it.
                                            this.refreshTimer.Enabled = true;
                                            this.refreshTimer.Stop();
                                        });
                                    }
                                }
                            }));
            }
        }

        /// <summary>
        /// Left empty; the subscribed notifications are handled in Notify.
        /// </summary>
        protected override void OnNotification(NotificationItemBase message)
        {
        }

        /// <summary>
        /// Releases the owner first through onHandleFault. Then, unless a close is in progress, it
        /// shows the fault on the UI thread: a ResourceFault as an information message captioned
        /// with the identifier, any other fault as a detailed error with the wrap's description.
        /// Dispatcher.Invoke waits for the dialog call to return.
        /// </summary>
        protected virtual void HandleFault(Result commandResult)
        {
            if (this.onHandleFault != null)
            {
                this.onHandleFault();
            }
            if (!this.closingInProgress)
            {
                string caption = string.Format(CultureInfo.InvariantCulture, "{0}", this.Parameters.Identifier);
                if (commandResult.Fault is ResourceFault)
                {
                    // An recoverable fault.
                    Application.Current.Dispatcher.Invoke(
                        new Action(
                            () =>
                            {
                                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                    this.GetOwnerViewModelFrame(),
                                    commandResult.Fault.Message,
                                    caption,
                                    this.GetOwnerViewModelFrame().IconResourceKey,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Information,
                                    MessageBoxResult.OK);
                            }));
                }
                else
                {
                    // A bigger problem
                    Application.Current.Dispatcher.Invoke(
                        new Action(
                            () =>
                            {
                                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                    this.GetOwnerViewModelFrame(),
                                    this.Parameters.Description,
                                    commandResult.Fault.Message,
                                    caption,
                                    this.GetOwnerViewModelFrame().IconResourceKey,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Error,
                                    MessageBoxResult.OK,
                                    true);
                            }));
                }
            }
        }

        /// <summary>
        /// Hook run from the ProceedWith callbacks of the command helpers and after a successful
        /// client command; empty here.
        /// </summary>
        protected virtual void CommandCompleted(CommandInvocation commandInvocation)
        {
        }

        /// <summary>
        /// A forced close is offered only for faults whose exact type is ServerInternalFault or
        /// COMInteropFault; other faults return false at once. The Yes/No dialog defaults to No and
        /// is parented to the owner frame, or to the wrap's own frame when extracted. On Yes, the
        /// tool slot identity and save command are cleared so Terminate closes the frame locally,
        /// and true is returned.
        /// </summary>
        private bool AskToCloseOnError(Result commandResult, bool isExtracted = false)
        {
            bool close;
            string caption = string.Format(
                CultureInfo.InvariantCulture,
                "{0}: {1}",
                this.Parameters.Identifier,
                TextResources.ServerInternalFault);
            if (commandResult.Fault.GetType() == typeof(ServerInternalFault) || commandResult.Fault.GetType() == typeof(COMInteropFault))
            {
                close = false;
                Application.Current.Dispatcher.Invoke(
                    new Action(
                        () =>
                        {
                            MessageBoxResult res = MessageBoxResult.None;
                            if (isExtracted == false)
                            {
                                res = ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                    this.GetOwnerViewModelFrame(),
                                    TextResources.ErrorInWrapForceClose,
                                    commandResult.Fault.Message,
                                    caption,
                                    this.Parameters.IconResourceKey,
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Error,
                                    MessageBoxResult.No);
                            }
                            else
                            {
                                res = ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                    this.WrapViewModel.Frame,
                                    TextResources.ErrorInWrapForceClose,
                                    commandResult.Fault.Message,
                                    caption,
                                    this.Parameters.IconResourceKey,
                                    MessageBoxButton.YesNo,
                                    MessageBoxImage.Error,
                                    MessageBoxResult.No);
                            }
                            
                            if (res == MessageBoxResult.Yes)
                            {
                                this.WrapViewModel.ToolSlotIdentity = null;
                                this.Parameters.SaveCommand = null;

                                this.Terminate();
                                close = true;
                            }
                        }));
            }
            else
            {
                close = false;
            }
            return close;
        }

        /// <summary>
        /// Asks the dirty query first, and runs the save command with the parameters' success and
        /// failure callbacks only when it reports changes. The query result must be a
        /// ResultValue&lt;bool&gt;, and the tooltip text is reset on each save.
        /// </summary>
        private void Save(UserCommand SaveCommand)
        {
            SaveCommand.AdditionalInfo = TextResources.ActionSave;
            this.ExecuteAndContinue(
                    this.Parameters.IsDirtyQuery,
                    (Result result) =>
                        {
                            if (((ResultValue<bool>)result).Result)
                            {
                                this.ExecuteAndContinue(
                                    (CommandInfo)SaveCommand,
                                    this.Parameters.OnSaveSuccess,
                                    this.Parameters.OnSaveFailure);
                            }
                        });
        }

        /// <summary>
        /// Runs the close decision asynchronously on the UI dispatcher. SaveOnCloseExtracted sets
        /// closeExtracted synchronously. When the user chose to save, it stays false here and the
        /// save's completion closes the window through ConfirmCloseForExtracted instead.
        /// </summary>
        public virtual void CloseExtracted()
        {
            bool closeExtracted = false;
            System.Windows.Application.Current.Dispatcher.InvokeAsync(
                () =>
                    {
                        this.SaveOnCloseExtracted(ref closeExtracted);
                        if (closeExtracted)
                        {
                            this.IsSaveCalledFromExtractedWindow = true;
                            this.CloseExtractedWindow();
                        }
                    });
        }

        /// <summary>
        /// Lets subclasses veto closing after a successful save by returning true; the base
        /// implementation never vetoes.
        /// </summary>
        protected virtual bool SetIsCancelledStatus(Result res)
        {
            return false;
        }

        /// <summary>
        /// Runs after a save started from an extracted window completes. Success passes the result
        /// to OnSaveSuccess and then to SetIsCancelledStatus. Failure passes it to OnSaveFailure
        /// and, unless the wrap terminates after failures, keeps the window open when the user
        /// declines the forced close.
        /// </summary>
        private void ConfirmCloseForExtracted(Result res)
        {
            bool anyFault = false;

            if (res.IsSuccess)
            {
                if (this.Parameters.OnSaveSuccess != null)
                {
                    this.Parameters.OnSaveSuccess(res);
                }
                anyFault = SetIsCancelledStatus(res);
            }
            else
            {
                if (this.Parameters.OnSaveFailure != null)
                {
                    this.Parameters.OnSaveFailure(res);
                }
                if (!this.Parameters.IsTerminateAfterFailure)
                {
                    anyFault = !this.AskToCloseOnError(res);
                }
            }

            // Without a veto, the extracted window is closed with IsSaveCalledFromExtractedWindow
            // set, so a later Close skips the dirty check.
            if (!anyFault)
            {
                this.IsSaveCalledFromExtractedWindow = true;
                this.CloseExtractedWindow();
            }
        }

        /// <summary>
        /// For inner-content owners, if this is the last frame of the inner workspace, it is
        /// retracted, the inner content is closed and the frame owning the work area is asked to
        /// close. With more frames, only this one is hidden, retracted and offered for closing.
        /// Other owners go through CloseWrapContainerWindow.
        /// </summary>
        private void CloseExtractedWindow()
        {
            InnerContentContainerTreeItemViewModel owner = this.OwnerViewModel as InnerContentContainerTreeItemViewModel;
            if (owner != null)
            {
                int totalNofFrames = owner.InnerWorkspace.AllFrames.Count();
                if (totalNofFrames <= 1)
                {
                    this.Extracted = false;
                    IWorkArea innerWorkArea = ((WorkFrame)this.WrapViewModel.Frame).Owner;
                    if (this.HideRetractButton)
                    {
                        // With no retract button, the wrap frame itself is closed when it allows
                        // it, and its closing handlers are cleared afterwards.
                        WorkFrame workFrame = (WorkFrame)this.WrapViewModel.Frame;

                        if (workFrame.CanClose())
                        {
                            workFrame.Close();
                            workFrame.ClearFrameClosingEventHandlers();
                        }
                    }

                    // The owning frame is reached through the work area's owner's owner; any
                    // missing link skips the close.
                    IViewFrame owningFrame = innerWorkArea?.Owner?.Owner;
                    owningFrame?.TryClose();

                    owner.ForceInnerContentClose();
                }
                else
                {
                    ((WorkFrame)this.WrapViewModel.Frame).HideFrame();
                    this.Extracted = false;
                    ((WorkFrame)this.WrapViewModel.Frame).TryClose();
                }                
            }
            else
            {
                this.CloseWrapContainerWindow();
            }
        }
        public void CloseWrapContainerWindow()
        {
            // The frame is read before Terminate runs and closed afterwards through this captured
            // reference. ExtractedWindowClosed runs between the two.
            WorkFrame currentFrame = (WorkFrame)this.WrapViewModel.Frame;

            this.Extracted = false;
            this.Terminate();
            this.ExtractedWindowClosed();

            // Pass in True. This starts Closing without depending on asynchronous call initiated
            // by this.Owner.Close(). IOW: The asynchronous operation was initiated in WorkFrame.OnFrameControlUnloaded()
            // and might not complete before any code below gets called.
            // In the case of DashboardExtraction this would lead to underlying 'owner / parent' being closed but not the tab.
            currentFrame.Close(true);

            // A remembered owner frame becomes closable again, then the ExecuteCommand hook runs.
            if (this.handleOwnerFrameVisibility)
            {
                this.SetOwnerFrameClosable(true);
            }

            this.ExecuteCommand();
        }

        /// <summary>
        /// Hook run at the end of a completed close; empty here.
        /// </summary>
        protected virtual void ExecuteCommand()
        { }

        /// <summary>
        /// Hook run by CloseWrapContainerWindow between Terminate and closing the frame; empty
        /// here.
        /// </summary>
        public virtual void ExtractedWindowClosed()
        {
            
        }

        /// <summary>
        /// Decides whether an extracted window may close now. No save command, no dirty query or a
        /// clean result means close; a failed dirty query asks for a forced close. With changes the
        /// user is asked: No closes, Cancel keeps the window open, and Yes starts the save with
        /// isCloseCallFromExtracted set, leaving the close to ConfirmCloseForExtracted.
        /// </summary>
        private void SaveOnCloseExtracted(ref bool closeExtracted)
        {
            // Runs first, so a save stuck on a lost VM connection is dropped and the window closes
            // through the no-save-command branch.
            this.AllowCloseOnNoVmConnectionAndSaveInProgress();
            if (this.Parameters.SaveCommand == null)
            {
                closeExtracted = true;
                return;
            }

            if (this.Parameters.IsDirtyQuery != null)
            {
                Result isDirtyQueryResult = this.Query(this.Parameters.IsDirtyQuery);

                if (!isDirtyQueryResult.IsSuccess)
                {
                    closeExtracted = this.AskToCloseOnError(isDirtyQueryResult);
                }
                else if (((ResultValue<bool>)isDirtyQueryResult).Result)
                {
                    MessageBoxResult questionResult = this.QuestionSaveOnClose(isExtracted: true);
                    switch (questionResult)
                    {
                        case MessageBoxResult.Yes:
                            this.ExecuteAndContinue((CommandInfo)this.Parameters.SaveCommand, null, null, false, true);
                            break;

                        case MessageBoxResult.No:
                            closeExtracted = true;
                            break;

                        case MessageBoxResult.Cancel:
                            closeExtracted = false;
                            break;
                    }
                }
                else
                {
                    closeExtracted = true;
                }
            }
            else
            {
                closeExtracted = true;
            }
        }

        private void AllowCloseOnNoVmConnectionAndSaveInProgress()
        {
            // When the VM connection is lost during a save, the save, the dirty query and the tool
            // slot identity are cleared and the wrap is no longer busy. A close that follows then
            // skips the save prompt, and Terminate closes the frame locally.
            if (this.WrapViewModel.CloseWrapOnVmConnectionLost && this.saveInProgress)
            {
                this.IsOperationInProgress = false;
                this.Parameters.SaveCommand = null;
                this.Parameters.IsDirtyQuery = null;
                this.WrapViewModel.ToolSlotIdentity = null;
            }
        }

        // Called by DataMessageQueueManager upon connection failed
        public void VBoxConnectionFailedHandler(int port)
        {
            // Only this wrap's port is handled: the resize timer stops, the busy display clears,
            // and the view model is told whether the server is stopped.
            if (port == this.WrapViewModel.WrapInfo.Port)
            {
                this.refreshTimer.Stop();
                this.IsBusy = false;
                this.LoadingIndicatorInformation = string.Empty;

                this.WrapViewModel.VBoxConnectionFailedHandler(isServerStopped);
            }
        }

        // Called by DataMessageQueueManager upon connection success
        public void VBoxConnectionSuccessHandler(int port)
        {
            // Matched on this wrap's port, as in the failure handler.
            if (port == this.WrapViewModel.WrapInfo.Port)
            {
                this.WrapViewModel.VBoxConnectionSuccessHandler();
            }
        }

        public virtual void OnVmDisconnection()
        {
            // Acts only while an operation is running, which it then clears.
            if (this.IsOperationInProgress)
            {
                this.IsOperationInProgress = false;

                Workspace workspace = this.WrapViewModel.Frame is WorkFrame && ((WorkFrame)this.WrapViewModel.Frame).Owner != null
                     && ((WorkFrame)this.WrapViewModel.Frame).Owner.Owner != null ? ((WorkFrame)this.WrapViewModel.Frame).Owner.Owner as Workspace : null;

                if (workspace != null && workspace.IsClosing)
                {
                    // The workspace close was blocked while the operation was in progress; reset the flag so it can close later.
                    workspace.IsClosing = false;
                }
            }
        }

        /// <summary>
        /// Message for the lost-VM-connection dialog; subclasses can supply their own.
        /// </summary>
        public virtual string ErrorMessageForVmConnectionLostDialog()
        {
            return TextResources.PesVmConnectionInterruptMessage;
        }

        #endregion Methods

        /// <summary>
        /// End of the window closing mecanics.
        /// </summary>
        private void Close(CancellableEventArgs e)
        {
            // Marks an operation in progress, so OwnerClosing refuses a second close in the
            // meantime. Without a save command the wrap terminates at once. Otherwise
            // closingInProgress silences fault dialogs while the dirty state is checked.
            this.IsOperationInProgress = true;
            this.AllowCloseOnNoVmConnectionAndSaveInProgress();
            bool anyFault = false;
            if (this.Parameters.SaveCommand == null)
            {
                this.Terminate();
                this.IsOperationInProgress = false;
                return;
            }

            this.closingInProgress = true;

            // A save already done from the extracted window skips the dirty check and terminates
            // directly.
            if (!this.IsSaveCalledFromExtractedWindow)
            {
                // The dirty query runs through Query, whose fault dialogs are silenced here. A
                // failed query lets the user force the close, and the close event is cancelled if
                // they decline.
                Result isDirtyQueryResult = this.Query(this.Parameters.IsDirtyQuery);
                if (!isDirtyQueryResult.IsSuccess)
                {
                    e.Cancel = !this.AskToCloseOnError(isDirtyQueryResult);
                    this.closingInProgress = false;
                    this.IsOperationInProgress = false;
                    anyFault = true;
                }
                else if (((ResultValue<bool>)isDirtyQueryResult).Result)
                {
                    // With changes, the save dialog decides; a veto from SetIsCancelledStatus
                    // resets the flags and cancels the close.
                    anyFault = this.OpenDialogAndHandleResult(e);
                    if (anyFault)
                    {
                        this.closingInProgress = false;
                        this.IsOperationInProgress = false;
                        e.Cancel = true;
                    }
                }
                else
                {
                    // No changes: the update message is shown and the wrap terminates.
                    this.IsBusy = true;
                    this.LoadingIndicatorInformation = TextResources.ActionUpdateParticipantDisplay;

                    this.Terminate();
                }
            }
            else
            {
                this.Terminate();
            }

            // anyFault stays true after a failed dirty query even when the user forced the close,
            // so the reset and the ExecuteCommand hook run only for the other outcomes. When
            // OnClose is set, IsOperationInProgress is left as it is.
            if (!anyFault)
            {
                if (this.Parameters.OnClose == null)
                {
                    //// After closing is done.
                    this.IsOperationInProgress = false;
                }
                
                ResetClosingStatus();
                
                this.ExecuteCommand();
            }
        }

        /// <summary>
        /// Open a dialog to ask a question if save is needed, and react accordingly.
        /// </summary>
        private bool OpenDialogAndHandleResult(CancellableEventArgs e)
        {
            // Returns true only when SetIsCancelledStatus vetoes after a successful save. Yes
            // saves synchronously through Execute with saveInProgress set, reports success to
            // OnSaveSuccess and terminates unless vetoed. A failed save reports to OnSaveFailure,
            // then either terminates or lets the user force the close, cancelling the event
            // otherwise.
            bool fault;
            MessageBoxResult result;

            result = this.QuestionSaveOnClose();

            fault = false;
            {
                switch (result)
                {
                    case MessageBoxResult.Yes:
                        this.saveInProgress = true;
                        Result saveCommandResult = this.Execute(this.Parameters.SaveCommand);
                        if (saveCommandResult.IsSuccess)
                        {
                            if (this.Parameters.OnSaveSuccess != null)
                            {
                                this.Parameters.OnSaveSuccess(saveCommandResult);
                            }

                            this.saveInProgress = false;
                            fault = this.SetIsCancelledStatus(saveCommandResult);
                            if (!fault)
                            {
                                this.IsBusy = true;
                                this.LoadingIndicatorInformation = TextResources.ActionUpdateParticipantDisplay;

                                this.Terminate();
                            }
                        }
                        else
                        {
                            if (this.Parameters.OnSaveFailure != null)
                            {
                                this.Parameters.OnSaveFailure(saveCommandResult);
                            }

                            if (this.Parameters.IsTerminateAfterFailure)
                            {
                                this.IsBusy = true;
                                this.LoadingIndicatorInformation = TextResources.ActionUpdateParticipantDisplay;

                                this.Terminate();
                            }
                            else
                            {
                                e.Cancel = !this.AskToCloseOnError(saveCommandResult);
                            }
                        }

                        break;

                    // No terminates without saving.
                    case MessageBoxResult.No:
                        this.IsBusy = true;
                        this.LoadingIndicatorInformation = TextResources.ActionUpdateParticipantDisplay;

                        this.Terminate();
                        break;

                    // Cancel clears the busy operation and cancels the close, leaving the wrap
                    // open.
                    case MessageBoxResult.Cancel:
                        //// Canceled command
                        this.IsOperationInProgress = false;
                        e.Cancel = true;
                        break;
                }
            }

            return fault;
        }

        /// <summary>
        /// Clears closingInProgress at the end of a completed Close; virtual so subclasses can
        /// extend the reset.
        /// </summary>
        protected virtual void ResetClosingStatus()
        {
            this.closingInProgress = false;
        }

        /// <summary>
        /// Cleanup for a wrap in an inner workspace: a frame without a work area is closed, the
        /// container's OwnerClosing is detached, and the owner's size constraint is dropped. When
        /// frames remain, the first one is activated at ContextIdle priority, after pending layout.
        /// </summary>
        public static void OnBeforeTerminate(InnerContentContainerTreeItemViewModel owner, IViewFrame frame, WrapContainerViewModel containerviewModel)
        {
            if (frame.Owner == null)
            {
                frame.Close();
            }

            frame.Closing -= containerviewModel.OwnerClosing;

            owner.IsDefaultMinSizeConstrained = false;
            if (owner.InnerWorkspace.AllFrames.Count() > 0)
            {
                // The double negation means no remaining frame has an internal name other than
                // these two. With frames named ContainerExplorer and MyWrap, MyWrap has another
                // name, so the node size is not restored.
                if (!owner.InnerWorkspace.AllFrames.Any(x => !(x.InternalName.Equals("ContainerProperties") || x.InternalName.Equals("ContainerExplorer"))))
                {
                    owner.IsExplorerNodeSizeRestored = true;
                }
                Application.Current.Dispatcher.Invoke(
                  System.Windows.Threading.DispatcherPriority.ContextIdle,
                  new Action(
                      () =>
                      {
                          var firstFrame = owner.InnerWorkspace.AllFrames.FirstOrDefault();
                          if (firstFrame != null)
                          {
                              firstFrame.IsActive = true;
                              firstFrame.IsSelected = true;
                              firstFrame.Activate();
                          }    
                      }));
            }
        }

        /// <summary>
        /// The literal QuestionNotRequired in QuestionMessageSaveOnClose answers Yes without a
        /// dialog. Otherwise the question text defaults to the generic save question,
        /// QuestionMessageSaveOnClose serves as the dialog caption, and the dialog shows the
        /// configured buttons with Cancel as default.
        /// </summary>
        protected virtual MessageBoxResult QuestionSaveOnClose(bool isExtracted = false)
        {
            string questionToBeAsked;
            MessageBoxResult result = MessageBoxResult.None;

            if (this.Parameters.QuestionMessageSaveOnClose == "QuestionNotRequired")
            {
                result = MessageBoxResult.Yes;

            }
            else
            {
                questionToBeAsked = string.IsNullOrEmpty(this.Parameters.QuestionMessageToBeAskedOnClose)
                                      ? TextResources.QuestionSaveChanges
                                      : this.Parameters.QuestionMessageToBeAskedOnClose;

                // A docked wrap's dialog uses the owner frame and the icon key. An extracted one
                // is parented to the wrap frame and gets a Path icon built from a Geometry
                // resource of the owner frame, or no icon when that resource is not a Geometry.
                if (!isExtracted)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(
                    new Action(
                        () =>
                        {
                            result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                           this.GetOwnerViewModelFrame(),
                                           questionToBeAsked,
                                           this.Parameters.QuestionMessageSaveOnClose,
                                           this.Parameters.IconResourceKey,
                                           this.Parameters.OnCloseButtons,
                                           MessageBoxImage.Question,
                                           MessageBoxResult.Cancel);
                        }));
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(
                            () =>
                            {
                                Path path = null;
                                Geometry templateGeometry = GetOwnerViewModelFrame().GetNamedResource(this.Parameters.IconResourceKey) as Geometry;

                                if (templateGeometry != null)
                                {
                                    path = new Path()
                                    {
                                        Data = templateGeometry
                                    };
                                }
                                result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                    this.WrapViewModel.Frame,
                                    questionToBeAsked,
                                    this.Parameters.QuestionMessageSaveOnClose,
                                    path,
                                    this.Parameters.OnCloseButtons,
                                    MessageBoxImage.Question,
                                    MessageBoxResult.Cancel);
                            }));
                }
            }

            return result;
        }

        protected virtual Result Execute(CommandInfo command)
        {
            // Overridable entry for the synchronous command calls in Terminate and the close
            // dialog; the base forwards to ExecuteCommandResult.
            return this.ExecuteCommandResult(command);
        }

        protected Result ExecuteCommandResult(CommandInfo command)
        {
            // Returns null when there is no owning frame. Otherwise the command is sent through
            // the frame's domain object service with owner feedback, fault handling through
            // HandleFault, release of the owner's busy state on completion and the
            // CommandCompleted hook. The invocation's Result is returned.
            Result result = null;
            if (this.Owner != null)
            {
                CommandInvocation commandInvocation = this.Owner.DomainObjectService.ExecuteCommand(command);
                if (this.OwnerViewModel != null)
                {
                    commandInvocation.Subscribe(this.OwnerViewModel.ProcessCommandFeedback);
                }
                
                commandInvocation.HandleFaults(this.HandleFault);
                commandInvocation.PostInvocationCompleteHandleBusyStatus(
                    (Action)(() =>
                    {
                        IBusyIndicator ownerAsBusy = this.OwnerViewModel as IBusyIndicator;

                        if (ownerAsBusy != null)
                        {
                            ownerAsBusy.IsBusy = false;
                        }
                    }));

                commandInvocation.ProceedWith(
                    () =>
                        {
                            this.CommandCompleted(commandInvocation);
                        });

                result = commandInvocation.Result;
            }

            return result;
        }

        protected Result Query(QueryInfo queryInfo)
        {
            // Sends the query through the owning frame's service, reports faults through
            // HandleFault and returns its Result; Owner must be set.
            QueryInvocation queryInvocation = this.Owner.DomainObjectService.ExecuteQuery(queryInfo);
            queryInvocation.HandleFaults(this.HandleFault);
            return queryInvocation.Result;
        }

        public CommandInvocation ExecuteFrameContentCommand(CommandInfo command)
        {
            // Sends the command without any of the fault, busy or completion handling that the
            // other helpers add.
            return this.Owner.DomainObjectService.ExecuteCommand(command);
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected void ExecuteAndContinue(
            CommandInfo command, 
            Action<Result> actionIfTrueResult = null, 
            Action<Result> actionIfFalseResult = null,
            bool isOpenOperation = false, bool isCloseCallFromExtracted = false)
        {
            // Asynchronous counterpart of Execute. The wrap is busy for the command's duration
            // unless it is an open operation, and saveInProgress marks the save command, compared
            // by reference with Parameters.SaveCommand.
            this.IsOperationInProgress = !isOpenOperation;
            if (command == this.Parameters.SaveCommand)
            {
                this.saveInProgress = true;
            }
            CommandInvocation commandInvocation = this.Owner.DomainObjectService.ExecuteCommand(command);
            if (OwnerViewModel!=null)
            {
                commandInvocation.Subscribe(this.OwnerViewModel.ProcessCommandFeedback);
            }

            // On a fault: show it, run the failure action with the invocation's result, clear the
            // operation and make a remembered owner frame closable again.
            commandInvocation.HandleFaults(
                (Result res) =>
                    {
                        this.HandleFault(res);
                        if (actionIfFalseResult != null)
                        {
                            actionIfFalseResult(commandInvocation.Result);
                        }

                        this.IsOperationInProgress = false;

                        if (this.handleOwnerFrameVisibility)
                        {
                            this.SetOwnerFrameClosable(true);
                        }
                    });
                
            // On proceeding: run the completion hook, clear the operation and the save marker, run
            // the success action and, for a save started from an extracted close, decide the close
            // through ConfirmCloseForExtracted.
            commandInvocation.ProceedWith(
                (Result res) =>
                    {
                        this.CommandCompleted(commandInvocation);
                        this.IsOperationInProgress = false;

                        if (command == this.Parameters.SaveCommand)
                        {
                            this.saveInProgress = false;
                        }
                        
                        if (actionIfTrueResult != null)
                        {
                            actionIfTrueResult(commandInvocation.Result);
                        }

                        if (isCloseCallFromExtracted)
                        {
                            this.ConfirmCloseForExtracted(res);
                        }
                    });

            ////At any other time... a bug occurred and the InvocationResult is still Null....
            commandInvocation.OnInvocationCompleted(
               () =>
               {
                   // A ConcurrentUsageFault also releases the owner through onHandleFault and runs
                   // the failure action, but only when a failure action was given. The operation
                   // flag is cleared whatever the outcome.
                   if (actionIfFalseResult != null && commandInvocation.Result != null && commandInvocation.Result.Fault != null && commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                   {
                       if (this.onHandleFault != null)
                       {
                           this.onHandleFault();
                       }
                       actionIfFalseResult(commandInvocation.Result);
                   }
                   this.IsOperationInProgress = false;
               });

            // IsBusy is cleared once the invocation completes.
            commandInvocation.PostInvocationCompleteHandleBusyStatus(
                (Action)(() =>
                {
                    this.IsBusy = false;
                }));
        }

        private void SetOwnerFrameClosable(bool isClosable)
        {
            // Toggles closability of the frame from GetOwnerViewModelFrame; every caller guards
            // this with handleOwnerFrameVisibility.
            this.GetOwnerViewModelFrame().IsClosable = isClosable;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected void ExecuteAndContinueClient(
            UserCommand command, 
            Action<Result> actionIfTrueResult = null,
            Action<Result> actionIfFalseResult = null,
            bool isOpenOperation = false)
        {
            // Dispatcher.BeginInvoke needed to prevent an additional refresh that causes the 'Busy' window to be (briefly) shown.
            Dispatcher.CurrentDispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Background,
                new Action(
                        () =>
                        {
                            // Inside the callback posted to the calling thread's dispatcher, the
                            // wrap is busy unless this is an open operation, and the command runs
                            // synchronously.
                            this.IsOperationInProgress = !isOpenOperation;
                            Result res = command.Execute();
                            this.IsOperationInProgress = false;
                            if (res.IsSuccess)
                            {
                                // A synthetic invocation without service or result is passed so
                                // the CommandCompleted hook also runs for client commands.
                                this.CommandCompleted(new CommandInvocation(null, command, null));
                                if (actionIfTrueResult != null)
                                {
                                    actionIfTrueResult(res);
                                }
                            }
                            else
                            {
                                // Failures go through HandleFault first, then the failure action.
                                this.HandleFault(res);
                                if (actionIfFalseResult != null)
                                {
                                    actionIfFalseResult(res);
                                }
                            }
                        }));
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected void ExecuteAndContinue(
            QueryInfo query,
            Action<Result> actionIfTrueResult = null,
            Action<Result> actionIfFalseResult = null)
        {
            // Query counterpart. It always marks the wrap busy, whatever the open state, and the
            // fault and proceed callbacks clear the flag and run the matching action with the
            // query's result.
            this.IsOperationInProgress = true;

            QueryInvocation queryInvocation = this.Owner.DomainObjectService.ExecuteQuery(query);

            queryInvocation.HandleFaults(
                (Result res) =>
                    {
                        this.HandleFault(res);
                        if (actionIfFalseResult != null)
                        {
                            actionIfFalseResult(queryInvocation.Result);
                        }

                        this.IsOperationInProgress = false;
                    });
            queryInvocation.ProceedWith(
                () =>
                    {
                        this.IsOperationInProgress = false;
                        if (actionIfTrueResult != null)
                        {
                            actionIfTrueResult(queryInvocation.Result);
                        }
                    });
        }

        /// <summary>
        /// Gets the Frame Id
        /// </summary>
        public Guid OwnerFrameId
        {
            get
            {
                // Empty Guid when there is no OwnerViewModel, as with wraps opened through the
                // frame-content Create overload.
                Guid frameId = default(Guid);
                if (this.OwnerViewModel != null)
                {
                    frameId = this.OwnerViewModel.FrameId;
                }

                return frameId;
            }
        }

        protected override void UpdateTitleBarText()
        {
            // Raises EntityModelPropertyChanged instead of changing the title text itself.
            if (this.EntityModelPropertyChanged != null)
            {
                this.EntityModelPropertyChanged();
            }
        }

        /// <summary>
        /// Updates the toolbar menu Icon. This method also updates the tooltip.
        /// </summary>
        /// <param name="iconResourceKey">Icon resource key</param>
        /// <param name="tooltip">ICommand tooltip</param>
        /// <param name="commandInvoked">Desired Command</param>
        public void UpdateToolBarMenuIcon(string iconResourceKey, string tooltip, bool isEnabled, UserCommand commandInvoked)
        {
            // Updates a grouped toolbar command matched by reference to its UserCommand. It is
            // removed and added back, so it moves to the end of the collection, and the tooltip
            // also becomes the disabled reason. Nothing happens when the command is absent or the
            // collection is empty.
            if (this.ToolBarGroupedCommands != null && this.ToolBarGroupedCommands.Count > 0)
            {
                // find the command
                var contextMenuCommand = this.ToolBarGroupedCommands.FirstOrDefault(a => a.UserCommand == commandInvoked);
                if (contextMenuCommand != null)
                {
                    this.ToolBarGroupedCommands.Remove(contextMenuCommand);

                    // update the icon
                    contextMenuCommand.IconResource = iconResourceKey;
                    contextMenuCommand.UserCommand.AdditionalInfo = tooltip;
                    contextMenuCommand.UserCommand.IsEnabled = isEnabled;
                    contextMenuCommand.UserCommand.ReasonIfDisabled = tooltip;

                    // re-insert it
                    this.ToolBarGroupedCommands.Add(contextMenuCommand);
                }
            }
        }

        public void UpdateToolBarMenuIcon(string iconResourceKey, string tooltip, UserCommand commandToHide, UserCommand commandToShow)
        {
            // Swaps a grouped toolbar command. The command to hide is removed if present, and a
            // new entry for commandToShow, run through the server path of ExecuteAndContinue, is
            // appended with the given icon and tooltip. The entry is added even when nothing was
            // removed, but not when the collection is empty.
            if (this.ToolBarGroupedCommands != null && this.ToolBarGroupedCommands.Count > 0)
            {
                // find the command
                var contextMenuCommand = this.ToolBarGroupedCommands.FirstOrDefault(a => a.UserCommand == commandToHide);
                if (contextMenuCommand != null)
                {
                    this.ToolBarGroupedCommands.Remove(contextMenuCommand);
                }

                var toolbarCommand = new WrapGenericCommand(commandToShow, () => { ExecuteAndContinue(commandToShow); }, this);
                toolbarCommand.IconResource = iconResourceKey;
                toolbarCommand.ToolTip = tooltip;
                toolbarCommand.UserCommand.AdditionalInfo = tooltip;

                this.ToolBarGroupedCommands.Add(toolbarCommand);
            }
        }

        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every help request.
            return true;
        }

        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help raised from an Image returns an error context with a fixed message. Otherwise
            // the owner's display type name chooses between the same two identifiers as
            // GetContextualhelpinfo, which needs OwnerViewModel.
            if (item.OriginalSource is Image)
            {
                return new HelpContext(("Relevant help topic not available"), TrailSeverity.Error);
            }
            else if (OwnerViewModel.DisplayTypeName.Equals("Supervision Project"))
            {
                return new HelpContext("PE.EditPageVMEditor", false, "");
            }
            else
            {
                return new HelpContext("PE.Openbuildproject", false, "");
            }
        }

        /// <summary>
        /// Executes a command and returns its result.
        /// </summary>
        /// <param name="command">The command to execute</param>
        /// <returns>The result of the command execution.</returns>
        public Result CommandExecution(CommandInfo command)
        {
            // Like ExecuteCommandResult, but without the null check on Owner, and its completion
            // handler leaves busy state untouched.
            CommandInvocation commandInvocation = this.Owner.DomainObjectService.ExecuteCommand(command);
            if (this.OwnerViewModel != null)
            {
                commandInvocation.Subscribe(this.OwnerViewModel.ProcessCommandFeedback);
            }

            
            commandInvocation.HandleFaults(this.HandleFault);
            commandInvocation.PostInvocationCompleteHandleBusyStatus(
                (Action)(() =>
                {
                }));

            commandInvocation.ProceedWith(
                    () =>
                    {
                        this.CommandCompleted(commandInvocation);
                    });

            return commandInvocation.Result;
        }

        #endregion Methods
    }
}
