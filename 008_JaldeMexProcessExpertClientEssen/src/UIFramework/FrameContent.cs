using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.ServiceCommunication;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    /// <summary>
    /// The base FrameContent class.
    /// </summary>
    /// <remarks>
    /// Implementors should inherit from this class to provide support for creation of WorkFrames.
    /// WorkFrames are containers used for presenting information such as <see cref="View"/>.
    /// </remarks>
    /// <example>
    /// A sample implementation:
    /// <code>
    /// using System;
    /// using System.Collections.Generic;
    /// using System.Linq;
    /// using System.Text;
    ///
    /// namespace ProjectName
    /// {
    ///     /// <summary>
    ///     /// Sample shows the Basic tasks to work within a masterview
    ///     /// </summary>
    ///     public class TestFrameContent : FrameContent
    ///     {
    ///          /// <summary>
    ///          /// Gets or sets a value indicating how informer the element is.
    ///          /// </summary>
    ///          public int Privilege { get; set; }

    ///          /// <summary>
    ///          /// Gets or sets the user's first name.
    ///          /// </summary>
    ///          public string FirstName { get; set; }

    ///          /// <summary>
    ///          /// Gets or sets the user's last name.
    ///          /// </summary>
    ///          public string LastName { get; set; }

    ///          /// <summary>
    ///          /// Loads the data going in to the DataContext
    ///          /// </summary>
    ///          public override void LoadDataContext()
    ///          {
    ///               // No additional information neded for this FrameContent.
    ///          }
    ///     }
    /// }
    /// </code>
    /// </example>
    public abstract class FrameContent : ObservableViewModelBase, INotifiable, IContextProvider
    {
        #region Fields

        /// <summary>
        /// The title of the FrameContent that appears in the title bar.
        /// </summary>
        private string title;

        /// <summary>
        /// Weak reference to FrameContent's view.
        /// </summary>
        private WeakReference<Control> view;

        /// <summary>
        /// Data in the DataContext loading flag.
        /// </summary>
        private bool isbusy;

        /// <summary>
        /// The loading indicator information.
        /// </summary>
        private string loadingIndicatorInformation;

        /// <summary>
        /// Object value indicating what has locked the content. Null indicates that the content is unlocked.
        /// </summary>
        private object lockedContent;

        /// <summary>
        /// The title bar text.
        /// </summary>
        private string titleBarText;

        /// <summary>
        /// The entity model
        /// </summary>
        private Entity entityModel;

        /// <summary>
        /// A value indicating whether the program has a window and whether it should be maximized.
        /// </summary>
        private bool isWindowMaximized;

        /// <summary>
        /// Backs FrameClosing.
        /// </summary>
        private bool isClosing;

        /// <summary>
        /// Query results keyed by caller-chosen keys; created on first use and never cleared.
        /// </summary>
        private Dictionary<string, object> cachedData;

        #endregion

        #region Methods

        /// <summary>
        /// Loads the data context.
        /// </summary>
        public abstract void LoadDataContext();

        #endregion

        /// <summary>
        /// Notification implementation for ServiceCommunication
        /// </summary>
        /// <param name="message">message to be passed to this Frame.</param>
        protected abstract void OnNotification(NotificationItemBase message);

        #region public events
        /// <summary>
        /// Event is raised if the LoadDataContext method has been completed.
        /// </summary>
        public event EventHandler LoadDataFinished;
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets a flag that shows whether FrameClosing event is fired.
        /// </summary>
        [RaisePropertyChanged]
        public bool FrameClosing
        {
            get { return isClosing; }
            set
            {
                if (isClosing != value)
                {
                    isClosing = value;
                    RaiseViewModelPropertyChanged("FrameClosing");
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the unique identifier of the entity.
        /// </summary>
        public string EntityIdentifier { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameContent"/> class.
        /// </summary>
        protected FrameContent()
        {
            // The coalescing applies the default loading text, since the field is still null when
            // the constructor runs.
            this.loadingIndicatorInformation = this.loadingIndicatorInformation ?? TextResources.ActionLoadingWithEllipsis;
            // New content counts as busy until LoadDataContextFinished is called.
            IsBusy = true;

            this.ExtensionManager = new ExtensionManager();
            this.EntityIdentifier = string.Empty;
        }

        #region Public properties
        /// <summary>
        /// Gets or sets a value indicating whether program has a window and whether it should be maximized.
        /// </summary>
        public bool IsWindowMaximized
        {
            get
            {
                return this.isWindowMaximized;
            }

            set
            {
                // WindowStateChanged runs only on a real change, but the property change is raised
                // on every set.
                if (this.isWindowMaximized != value)
                {
                    this.isWindowMaximized = value;
                    WindowStateChanged(isWindowMaximized);
                }

                this.RaiseViewModelPropertyChanged("IsWindowMaximized");
            }
        }

        /// <summary>
        /// Gets or sets the title of the FrameContent.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                if (this.title != value)
                {
                    this.title = value;
                    this.RaiseViewModelPropertyChanged(() => Title);
                }
            }
        }

        /// <summary>
        /// Gets or sets the title bar text.
        /// </summary>
        public string TitleBarText
        {
            get
            {
                return this.titleBarText;
            }

            set
            {
                this.titleBarText = value;
                // The owner's tooltip mirrors this text whenever an owner is set.
                if (Owner != null)
                {
                    Owner.TitleToolTip = value;
                }

                this.RaiseViewModelPropertyChanged(() => TitleBarText);
            }
        }

        /// <summary>
        /// Gets or sets the IsBusy property. Indicates if the FrameContent is finished loading its data into the DataContext or not.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isbusy;
            }

            set
            {
                this.isbusy = value;
                this.RaiseViewModelPropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Gets or sets the loading indicator information.
        /// </summary>
        public string LoadingIndicatorInformation
        {
            get
            {
                return this.loadingIndicatorInformation;
            }

            set
            {
                this.loadingIndicatorInformation = value;
                this.RaiseViewModelPropertyChanged(() => LoadingIndicatorInformation);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="FrameContent"/> can be disposed.
        /// </summary>
        public virtual bool CanDispose
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// WindowStateChanged function is called whenever FrameContent's window IsMaximized property changes.
        /// </summary>
        /// <param name="isWindowMaximized">IsMaximized property of FrameContent's window.</param>
        public virtual void WindowStateChanged(bool isWindowMaximized)
        {
        }

        /// <summary>
        /// Invoked as the last part of the FrameContent construction, to initialize the ViewModelFactory, UiContextFilter and Graphics.
        /// </summary>
        public virtual void InitializeComponents()
        {
            // Subscribing registers this instance with the publisher; CleanUpmanagedResources
            // unsubscribes it.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<SimpleTextNotification>(this);

            // Extensions must be registered before the factories below are built, because each
            // factory is built from them.
            ExtensionManager.RegisterExtensions(Extensions());
            var viewModelFactoryList = this.ExtensionManager.GetExtensions().Where(ext => ext is IViewModelFactoryExtensionProvider).Cast<IViewModelFactoryExtensionProvider>().
                Select(viewModelFactoryExtensionProvider => viewModelFactoryExtensionProvider.ViewModelFactoryExtension).ToList();
            ViewModelFactory = new ViewModelFactory(viewModelFactoryList);

            var uicontextFilterExtensionList = this.ExtensionManager.GetExtensions().Where(ext => ext is IUiContextFilterExtensionProvider).Cast<IUiContextFilterExtensionProvider>().
                                Select(uicontextFilterProvider => uicontextFilterProvider.UiContextFilterExtension).ToList();
            this.UiContextFilter = new UiContextFilter(uicontextFilterExtensionList);

            var graphicDesignFactoryList = ExtensionManager.GetExtensions().Where(ext => ext is IGraphicDesignFactoryExtensionProvider).Cast<IGraphicDesignFactoryExtensionProvider>().
                Select(g => g.GraphicDesignFactoryExtension).ToList();

            Graphics = new GraphicDesignFactory(graphicDesignFactoryList);
        }

        /// <summary>
        /// Extensions this instance.
        /// </summary>
        /// <returns>IEnumerable of IClientExtension.</returns>
        public virtual IEnumerable<IClientExtension> Extensions()
        {
            // Picks the extensions whose FrameContentType is exactly this runtime type; extensions
            // registered for a base type do not match.
            return ClientContext.Instance.Host.AppExtension.GetExtensions(ext => ext.FrameContentType == GetType());
        }

        /// <summary>
        /// Loads the DataContext finished.
        /// </summary>
        protected virtual void LoadDataContextFinished()
        {
            this.IsBusy = false;
            this.OnLoadDataFinished();
        }

        /// <summary>
        /// The event is raised when loading the FrameContent is finished.
        /// </summary>
        public void OnLoadDataFinished()
        {
            // Reads the handler once so that an unsubscribe on another thread cannot make it null
            // between the check and the call.
            EventHandler handler = Volatile.Read(ref LoadDataFinished);
            if (handler != null)
            {
                // Raised with null event args, so handlers must not read properties from them.
                handler(this, null);
            }
        }
            #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the ViewModelFactory instance.
        /// </summary>
        public IViewModelFactory ViewModelFactory { get; set; }

        /// <summary>
        /// Gets or sets the GraphicDesignFactory instance.
        /// </summary>
        public IGraphicDesignFactory Graphics { get; set; }

        /// <summary>
        /// Gets or sets the UiContextFilter instance.
        /// </summary>
        public IUiContextFilter UiContextFilter { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionManager instance.
        /// </summary>
        public IExtensionManager ExtensionManager { get; set; }

        /// <summary>
        /// Gets or sets the EnvironmentType to help with filtering the Available Commands.
        /// </summary>
        public CommandInvokingEnvironments EnvironmentType { get; set; }

        /// <summary>
        /// Gets the control containing this content.
        /// </summary>
        public IViewFrame Owner { get; internal set; }

        /// <summary>
        /// Gets or sets the Content view. This will be loaded as the content of final container, e.g. WorkFrame.
        /// </summary>
        public Control View
        {
            get
            {
                Control contentView = null;
                // Only a weak reference is kept, so the view can be garbage collected and this
                // getter can then return null.
                if (view != null)
                {
                    view.TryGetTarget(out contentView);
                }

                return contentView;
            }

            set
            {
                view = new WeakReference<Control>(value);
                this.RaiseViewModelPropertyChanged(() => View);
            }
        }

        /// <summary>
        /// Gets or sets the content that is locking editing in this instance. Null indicates that content isn't locked.
        /// </summary>
        public object LockedContent
        {
            get { return lockedContent; }
            set
            {
                lockedContent = value;
                this.RaiseViewModelPropertyChanged(() => LockedContent);
            }
        }

        /// <summary>
        /// Gets the frame content root.
        /// </summary>
        public object FrameContentRoot { get; private set; }

        /// <summary>
        /// Gets a value indicating which context is involved.
        /// </summary>
        public IContentContext ContextInfo { get; protected set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Set the FrameContent root.
        /// </summary>
        /// <param name="root">FrameContent root.</param>
        public void SetFrameContentRoot(object root)
        {
            FrameContentRoot = root;
        }

        /// <summary>
        /// Gets the frame context, creating it on first use.
        /// </summary>
        /// <returns>The <see cref="IContentContext"/>.</returns>
        public IContentContext FrameContext()
        {
            // Created lazily on first call and cached; subclasses customise it through
            // OverrideContext.
            return ContextInfo ?? (ContextInfo = OverrideContext());
        }

        /// <summary>
        /// Overrides the context.
        /// </summary>
        /// <returns>An <see cref="IContentContext"/>.</returns>
        protected virtual IContentContext OverrideContext()
        {
            return new DefaultFrameContext(this.Owner);
        }

        /// <summary>
        /// Resource providers for this instance.
        /// </summary>
        /// <returns>IEnumerable of IResourceProvider.</returns>
        public virtual IEnumerable<IResourceProvider> ResourceProviders()
        {
            var resourceProviders = new List<IResourceProvider>();
            var resourceProviderFromExtension = this.ExtensionManager.GetExtensions().Where(ext => ext is IResourceProvider);
            resourceProviders.AddRange(resourceProviderFromExtension.OfType<IResourceProvider>());
            // Graphics is assigned only in InitializeComponents, so this method needs that call to
            // have run first.
            resourceProviders.AddRange(this.Graphics.Providers);
            return resourceProviders;
        }

        /// <summary>
        /// Shows simple text notifications that are addressed to this client and frame.
        /// </summary>
        /// <param name="message">The notification.</param>
        public virtual void Notify(NotificationItemBase message)
        {
            SimpleTextNotification textMsg = message as SimpleTextNotification;
            // A notification is shown only when it matches both this client session and the owning
            // frame; Owner must be set.
            if (textMsg != null && textMsg.ClientGuid == ClientContext.Instance.Host.CommunicationObject.Session.ClientId && textMsg.FrameGuid == Owner.FrameId)
            {
                // Notifications may arrive off the UI thread, so the message box is queued onto
                // the dispatcher.
                Application.Current.Dispatcher.BeginInvoke(
                    (Action)(() =>
                        {
                            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Owner, textMsg.Message,
                                "Notification", null, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK,
                                null, null, false, double.NaN, double.NaN, false);
                        }));
            }
        }

        /// <summary>
        /// Reloads this instance.
        /// </summary>
        public virtual void Reload()
        {
            var modifiableContent = this.FrameContentRoot as ICachable;
            // Content is closed when its root object is no longer cached for the owner's editing
            // session.
            if (modifiableContent != null &&
                ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetCachedObject(
                    modifiableContent.UId, this.Owner.DomainObjectService.EditingSessionId) == null)
            {
                this.Owner.Close(true);
            }
        }

        /// <summary>
        /// Gets the cached result.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="query">The query.</param>
        /// <returns>The cached query result.</returns>
        public T GetCachedResult<T>(string key, QueryInfo query) where T : class
        {
            // Later calls with the same key return the stored result even when the query differs.
            if (cachedData == null)
            {
                cachedData = new Dictionary<string, object>();
            }

            if (!cachedData.ContainsKey(key))
            {
                // Blocks on the query result, and the cast fails when the result is not a
                // ResultObject of T.
                T result = ((ResultObject<T>)Owner.DomainObjectService.ExecuteQuery(query).Result).Result;
                cachedData.Add(key, result);
            }

            return (T)cachedData[key];
        }

        /// <summary>
        /// Sets the owner view frame of this instance.
        /// </summary>
        /// <param name="owner">Owner view frame instance.</param>
        public void SetFrameContentOwner(IViewFrame owner)
        {
            this.Owner = owner;
        }
        #endregion

        /// <summary>
        /// Clean up for instance members.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            // Unsubscribing is the counterpart of InitializeComponents and lets the publisher
            // release this instance.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
            if (this.ViewModelFactory != null)
            {
                this.ViewModelFactory.Dispose();
            }

            if (this.entityModel != null)
            {
                // Detaches the entity handler so the entity no longer holds a reference to this
                // content.
                this.entityModel.PropertyChanged -= OnEntityPropertyChanged;
            }

            this.Owner = null;
        }

        private void OnEntityPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The identifier and title are refreshed only when the system-modified property
            // changes.
            if (e.PropertyName.Equals(TextResources.SystemModifiedProperty, System.StringComparison.OrdinalIgnoreCase))
            {
                this.EntityIdentifier = ((IIdentifiable)this.entityModel).Identifier;
                this.UpdateTitleBarText();
            }
        }

        /// <summary>
        /// Updates the title bar text.
        /// </summary>
        protected virtual void UpdateTitleBarText()
        {
        }

        /// <summary>
        /// Set's the current identifier.
        /// </summary>
        /// <param name="entity">The frame entity.</param>
        public void SetFrameEntity(Entity entity)
        {
            // The entity must implement IIdentifiable, or this cast throws. Calling this again
            // without detaching leaves the earlier entity's handler attached.
            this.EntityIdentifier = ((IIdentifiable)entity).Identifier;
            this.entityModel = entity;
            this.entityModel.PropertyChanged += OnEntityPropertyChanged;
        }
    }
}
