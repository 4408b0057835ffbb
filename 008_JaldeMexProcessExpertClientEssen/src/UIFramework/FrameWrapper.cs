/*
 * Wraps another IViewFrame and forwards nearly every property, method and event subscription to
 * it, adding the database and domain strings given at construction. The wrapper also keeps some
 * state of its own: a DomainObjectService created over the wrapper itself, the IsClosed and
 * IsGcForced flags, a disposed flag and an Activated event. Activated is re-raised from the source
 * frame's Activated with the wrapper as sender, whereas the other events attach handlers straight
 * to the source. The lock-for-viewing methods turn their arguments into lock commands and run them
 * through the wrapper's DomainObjectService.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Wrapper for <see cref="ViewFrame"/> or any other object implementing <see cref="IViewFrame"/>.
    /// Provides information on current core DB/Domain types being used within the frame.
    /// </summary>
    public class FrameWrapper : IViewFrame
    {
        /// <summary>
        /// The frame that every forwarded member reads from or writes to; the constructor rejects
        /// null, so it is set for the wrapper's whole life.
        /// </summary>
        private readonly IViewFrame sourceFrame;
        /// <summary>
        /// Neither database nor domain is checked, so System and Domain return whatever the caller
        /// passed, null included.
        /// </summary>
        private readonly string database;
        private readonly string domain;
        /// <summary>
        /// Set only by Dispose(bool); no other member reads it.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public FrameWrapper(IViewFrame source, string database, string domain)
        {
	        // Null is rejected first, because the event subscription below and every forwarded
	        // member would fail on a null source.
	        if (source == null)
	        {
		        throw new ArgumentNullException("source");
	        }
            this.sourceFrame = source;
            this.database = database;
            this.domain = domain;
            // The service is built over the wrapper rather than over the source frame, after
            // database and domain are assigned.
            this.DomainObjectService = new DomainObjectService(this);
            // Dispose does not remove this subscription, so the source frame keeps a reference to
            // the wrapper for as long as the source lives.
            this.sourceFrame.Activated += SourceFrameOnActivated;
        }

        /// <summary>
        /// Relays the source's Activated to OnActivated, so subscribers of the wrapper's Activated
        /// get the wrapper, not the source, as sender.
        /// </summary>
        private void SourceFrameOnActivated(object sender, EventArgs eventArgs)
        {
            OnActivated();
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Closed"/>
        /// </summary>
        public event EventHandler Closed
        {
            // Add and remove pass the handler straight to the source frame, so the source raises
            // the event itself and chooses the sender; the same holds for Disposed, Closing,
            // Reloading, Reloaded and FrameLocked.
            add
            {
                this.sourceFrame.Closed += value;
            }
            remove
            {
                this.sourceFrame.Closed -= value;
            }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Disposed"/>
        /// </summary>
        public event EventHandler Disposed
        {
            add
            {
                this.sourceFrame.Disposed += value;
            }
            remove
            {
                this.sourceFrame.Disposed -= value;
            }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Closing"/>
        /// </summary>
        public event EventHandler<CancellableEventArgs> Closing
        {
            add
            {
                this.sourceFrame.Closing += value;
            }
            remove
            {
                this.sourceFrame.Closing -= value;
            }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Reloading"/>
        /// </summary>
        public event EventHandler<CancellableEventArgs> Reloading
        {
            add
            {
                this.sourceFrame.Reloading += value;
            }
            remove
            {
                this.sourceFrame.Reloading -= value;
            }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Reloaded"/>
        /// </summary>
        public event EventHandler Reloaded
        {
            add
            {
                this.sourceFrame.Reloaded += value;
            }
            remove
            {
                this.sourceFrame.Reloaded -= value;
            }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.FrameLocked"/>
        /// </summary>
        public event EventHandler<LockedEventArgs> FrameLocked
        {
            add
            {
                this.sourceFrame.FrameLocked += value;
            }
            remove
            {
                this.sourceFrame.FrameLocked -= value;
            }
        }

        /// <summary>
        /// Unlike the forwarded events, this one has its own delegate and is raised by OnActivated
        /// each time the source frame reports activation.
        /// </summary>
        public event EventHandler Activated;

        /// <summary>
        /// Index of the view.
        /// </summary>
        public int Index
        {
            get { return this.sourceFrame.Index; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.FrameSession" />
        /// </summary>
        public ViewFrameSession FrameSession
        {
            get { return this.sourceFrame.FrameSession; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.IsClosureForced" />
        /// </summary>
        public bool IsClosureForced
        {
            get { return this.sourceFrame.IsClosureForced; }
        }

        /// <summary>
        /// IsSelected, AllowDragOutOfWorkspace and IsActive read and write straight through, so
        /// setting them on the wrapper changes the source frame.
        /// </summary>
        public bool IsSelected
        {
            get { return this.sourceFrame.IsSelected; }
            set { this.sourceFrame.IsSelected = value; }
        }


        /// <summary>
        /// Kept on the wrapper only; nothing here forwards it to the source frame or reads it from
        /// there.
        /// </summary>
        public bool IsGcForced { get; set; }


        public bool AllowDragOutOfWorkspace
        {
            get { return this.sourceFrame.AllowDragOutOfWorkspace; }
            set { this.sourceFrame.AllowDragOutOfWorkspace = value; }
        }

        public bool IsActive
        {
            get { return this.sourceFrame.IsActive; }
            set { this.sourceFrame.IsActive = value; }
        }

        /// <summary>
        /// Also wrapper-only state: TryClose sets it on success, while Close(), Close(bool) and
        /// closures started on the source frame leave it unchanged.
        /// </summary>
        public bool IsClosed { get; set; }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Context" />
        /// </summary>
        public ViewContext Context
        {
            get { return this.sourceFrame.Context; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.IsLoaded" />
        /// </summary>
        public bool IsLoaded
        {
            get { return this.sourceFrame.IsLoaded; }
        }

	    public Guid FrameId
	    {
		    get { return sourceFrame.FrameId; }
	    }

        /// <summary>
        /// The DB System of the View.
        /// </summary>
        public string System 
        {
            // Returns the database string given to the constructor, not a value taken from the
            // source frame.
            get { return database; }
        }

        /// <summary>
        /// The domain of the view.
        /// </summary>
        public string Domain 
        {
            get { return domain; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.ViewTitle" />
        /// </summary>
        public string ViewTitle
        {
            get
            {
                return this.sourceFrame.ViewTitle;
            }
            set
            {
                this.sourceFrame.ViewTitle = value;
            }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.TitleToolTip" />
        /// </summary>
        public string TitleToolTip
        {
            get
            {
                return this.sourceFrame.TitleToolTip;
            }
            set
            {
                this.sourceFrame.TitleToolTip = value;
            }
        }

        /// <summary>
        /// <see cref="IViewFrame.EnvironmentType"/>
        /// </summary>
        public CommandInvokingEnvironments EnvironmentType
        {
            get
            {
                // Read through the source frame's Content, so it throws NullReferenceException
                // when that Content is null.
                return this.sourceFrame.Content.EnvironmentType;
            }
        }

        /// <summary>
        /// <see cref="IViewFrame.ViewContent"/>
        /// </summary>
        public Control ViewContent
        {
            get
            {
                return this.sourceFrame.ViewContent;
            }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Content" />
        /// </summary>
        public FrameContent Content
        {
            get { return this.sourceFrame.Content; }
        }

        public IViewModelFactory ViewModelFactory
        {
            get { return this.sourceFrame.ViewModelFactory; }
        }

        public IUiContextFilter UiContextFilter
        {
            get { return this.sourceFrame.UiContextFilter; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.ExtensionManager" />
        /// </summary>
        public Extensions.IExtensionManager ExtensionManager
        {
            get { return this.sourceFrame.ExtensionManager; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.InternalName" />
        /// </summary>
        public string InternalName
        {
            get { return this.sourceFrame.InternalName; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.DomainObjectService" />
        /// </summary>
        public IDomainObjectService DomainObjectService { get; private set; }

        /// <summary>
        /// See Also: <see cref="IViewFrame.RootObjectId" />
        /// </summary>
        public string RootObjectId
        {
            get { return this.sourceFrame.RootObjectId; }
            set { this.sourceFrame.RootObjectId = value; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.IsClosable" />
        /// </summary>
        public bool IsClosable
        {
            get { return this.sourceFrame.IsClosable; }
            set { this.sourceFrame.IsClosable = value; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Owner" />
        /// </summary>
        IWorkArea IViewFrame.Owner
        {
            // Implemented explicitly, so Owner is reachable only through an IViewFrame reference
            // and not through a FrameWrapper one.
            get { return this.sourceFrame.Owner; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.IconResourceKey" />
        /// </summary>
        public string IconResourceKey
        {
            get
            {
                return this.sourceFrame.IconResourceKey;
            }
            set
            {
                this.sourceFrame.IconResourceKey = value;
            }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.ContentSignature" />
        /// </summary>
        public Guid ContentSignature
        {
            get { return this.sourceFrame.ContentSignature; }
            set { this.sourceFrame.ContentSignature = value; }
        }

        ///<summary>See Also: <see cref="IViewFrame.IsClosing" />
        ///</summary>
        public bool IsClosing 
        {
            get { return this.sourceFrame.IsClosing; }
            set { this.sourceFrame.IsClosing = value; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.TryClose" />
        /// </summary>
        public ClosureResult TryClose()
        {
            var result = this.sourceFrame.TryClose();
            // IsClosed is set only inside the result's success callback, so it changes only when
            // the source reports a successful closure.
            result.ExecuteOnSuccess(() => { this.IsClosed = true; });
            return result;
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.ContextInfo" />
        /// </summary>
        public IContentContext ContextInfo
        {
            get { return this.sourceFrame.ContextInfo; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.RootWorkspace" />
        /// </summary>
        public IWorkspace RootWorkspace
        {
            get
            {
                // Every read throws NotSupportedException, so callers must not read RootWorkspace
                // on a wrapper.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.InnerWorkspaces" />
        /// </summary>
        public IList<IWorkspace> InnerWorkspaces
        {
            get { return this.sourceFrame.InnerWorkspaces; }
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Show" />
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public void Show(int index = Int32.MaxValue)
        {
            // The index parameter is not passed on: the source is shown with Int32.MaxValue
            // whatever the caller gives.
            this.sourceFrame.Show(Int32.MaxValue);
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Close()" />
        /// </summary>
        public ClosureResult Close(bool force)
        {
            // Forwards directly; unlike TryClose, it does not update IsClosed.
            return this.sourceFrame.Close(force);
        }

        /// <summary>
        /// See Also: <see cref="IViewFrame.Reload()" />
        /// </summary>
        public void Reload()
        {
            this.sourceFrame.Reload();
        }

		public void LoadData()
		{
			this.sourceFrame.LoadData();
		}

		/// <summary>
        /// See Also: <see cref="IViewFrame.LockUnlock" />
        /// </summary>
        public void LockUnlock(object lockContent)
        {
            this.sourceFrame.LockUnlock(lockContent);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public IWorkspace CreateInnerWorkspace(string contentSharingGroup, bool enableDragDropGlobalListeners = false)
        {
            return this.sourceFrame.CreateInnerWorkspace(contentSharingGroup, enableDragDropGlobalListeners);
        }

        public IMainViewFrameViewModel SwitchToFullScreen(string message, ImageSource capture, Size originalSize, Size minimalSize)
        {
            return this.sourceFrame.SwitchToFullScreen(message, capture, originalSize, minimalSize);
        }

        /// <summary>
        /// Disposing only marks the wrapper as disposed; the source frame, the DomainObjectService
        /// and the Activated subscription are left as they are.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
        }

        /// <summary>
        /// The finalizer runs only when Dispose() was never called, because Dispose() suppresses
        /// finalization; Dispose(false) then just sets the flag.
        /// </summary>
        ~FrameWrapper()
        {
            Dispose(false);
        }

        #region IViewFrame Interface - Partially implemented
        /// <summary>
        /// Does nothing, and the source frame is not asked to hide.
        /// </summary>
        public void HideFrame()
        {

        }

        public void Activate()
        {
            sourceFrame.Activate();
        }

        public ClosureResult Close()
        {
            return this.sourceFrame.Close();
        }

        public bool CanClose()
        {
            return this.sourceFrame.CanClose();
        }

        public void LockForViewing(object entity, string purpose)
        {
            // The lock request goes through the wrapper's own DomainObjectService, with the entity
            // as Target and the purpose string as Purpose.
            this.DomainObjectService.ExecuteCommand(new SetViewFrameLock() { Target = entity, Purpose = purpose });
        }

        public void LockForViewing(IEnumerable<Tuple<object, string>> entityList)
        {
            // Cast<object>() keeps each tuple whole, so AllTargets holds the tuple objects
            // themselves and no Purpose is set on the command; a null list makes Cast throw
            // ArgumentNullException.
            this.DomainObjectService.ExecuteCommand(new MultitargetSetViewFrameLock() {AllTargets = entityList.Cast<object>().ToList()});   
        }

        public void ReleaseLockAfterViewing(object entity)
        {
            // Mirrors LockForViewing(object, string) but sends only the entity, with no purpose.
            this.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock(){Target = entity});   
        }
        #endregion

        #region Private Methods

        protected virtual void OnActivated()
        {
            // The delegate is copied first, so a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            var handler = this.Activated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
