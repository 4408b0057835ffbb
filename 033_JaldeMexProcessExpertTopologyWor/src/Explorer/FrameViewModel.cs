/*
 * Builds the topology explorer frame and answers its context menu, drag-and-drop and contextual
 * help requests. InitializeComponents gathers type-filter extensions into an entity factory, which
 * CleanUpmanagedResources later disposes. LoadDataContext runs an asynchronous root query. Its
 * result becomes both the update/replace template handler and a root node added to ItemsSource.
 * After loading is reported finished, enabling the frames is queued on the dispatcher.
 * Context-menu commands depend on how many items are selected, and drags are allowed only for
 * entities the drag-drop helper accepts. A small generic provider at the end wraps a newly
 * constructed extension type in a default provider.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.ClientEssentials.Contract.Authentication;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Services;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.Controls.Localization;
using JaldeMex.ProcessExpert.FoundationEssentials.BaseData.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.InstantiationWorkArea;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Customizing;
using JaldeMex.ProcessExpert.Topology.Queries;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{  
    using Application = System.Windows.Application;

    /// <summary>
    /// Explorer frame view model for a PeSystem. Besides the base explorer behaviour, it acts as
    /// template update handler, feedback provider, contextual help provider and ISalvage.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class required reference to many other services and classes.")]
    public class FrameViewModel : SystemsDomainExplorerViewModel,
        IUpdateTemplateHandler,
        IFeedbackProvider,
        IContextualHelpProvider,
       
        ISalvage
    {       
        public override string HeaderText
        {
            get { return TopologyTextResources.TopologyExplorerHeader; }
        }

        /// <summary>
        /// Stays null until the root query in LoadDataContext returns a
        /// ResultObject&lt;DomainRoot&gt;, so DomainRoot yields null before then or when the result
        /// has another type.
        /// </summary>
        private RootViewModel rootViewModel;
        public override ISystemsDomainRootViewModel DomainRoot
        {
            get { return this.rootViewModel; }
        }

        /// <summary>
        /// Created in InitializeComponents and disposed in CleanUpmanagedResources, so it is null
        /// before initialization.
        /// </summary>
        private TypeFilterEntityFactory entityFactory;

        
        public TypeFilterEntityFactory TypeFilterEntityFactory
        {
            get
            {
                return this.entityFactory;
            }
        }

        public bool IsUnsavedChanges { get; set; }
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Virtual calls in constructor")]
        public FrameViewModel(PeSystem model)
            : base(model)
        {
            // Busy text is the loading action word, a space, the explorer header and an ellipsis.
            // For example, "Loading" and "Topology" give "Loading Topology...".
            this.LoadingIndicatorInformation = string.Format(CultureInfo.CurrentCulture, "{0} {1}{2}", TextResources.ActionLoading, TopologyTextResources.TopologyExplorerHeader, "...");
        }

        public override void LoadDataContext()
        {
            // The continuation runs whatever the query returns, so LoadDataContextFinished and
            // frame enabling happen even when no root view model is created.
            this.Owner.DomainObjectService.ExecuteQuery(new GetTopologyRoot()).ProceedWith(
                res =>
                {
                    ResultObject<DomainRoot> getTopologyRootResult = res as ResultObject<DomainRoot>;
                    if (getTopologyRootResult != null)
                    {
                        // The same domain root object serves as the template handler exposed by
                        // UpdateTemplateHandler.
                        this.UpdateTemplateHandler = getTopologyRootResult.Result;

                        // Creates the top-level node from the domain root; the construction info
                        // carries a null Owner, so the node has no parent node.
                        this.rootViewModel = this.ViewModelFactory.CreateViewModel<RootViewModel, DomainRoot>(
                            getTopologyRootResult.Result, this.Owner, null,
                            new ViewModelExtraConstructionStateInfo() { Owner = null });

                        // Tags the root node with the system's identifier and key, and shows the
                        // explorer header as its description.
                        this.rootViewModel.System = this.Model.Identifier;
                        this.rootViewModel.Key = this.Model.Key;
                        this.rootViewModel.Description = TopologyTextResources.TopologyExplorerHeader;

                        this.ItemsSource.Add(this.rootViewModel);

                    }

                    this.LoadDataContextFinished();

                    // ContextIdle priority defers enabling the frames until the dispatcher has
                    // processed pending higher-priority work such as layout and rendering.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                                                               (Action)(() => CloseFrameHandler.EnableFrames(this.Owner, true, true)));
                });
        }
        
        /// <summary>
        /// With exactly one selected item, the menu is built for the sender alone. Otherwise the
        /// sender is passed as the primary item, and every other selected view model is mapped
        /// through SelectedModelToViewModelMap. Zero selected items also takes this second path,
        /// with an empty remainder.
        /// </summary>
        public IEnumerable<ICommand> GetCommands(IViewModel sender)
        {
            if (this.SelectedItems.Count == 1)
            {
                return this.Owner.DomainObjectService.GetContextMenuCommands(sender.Model, sender, null, true);
            }
            else
            {
                return this.Owner.DomainObjectService.GetContextMenuCommandsForSelection(sender.Model, sender,
                                                                                          SelectedModelToViewModelMap(
                                                                                              this.SelectedItems.OfType
                                                                                                  <IViewModel>().Where(
                                                                                                      s =>
                                                                                                      !s.Equals(sender))),
                                                                                          null);
            }
        }
        
        #region Context

        /// <summary>
        /// Replaces the base context with a topology context bound to the owning frame.
        /// </summary>
        protected override IContentContext OverrideContext()
        {
            return new TopologyContext(this.Owner);
        }
        #endregion

        #region Update/Replace Template

        /// <summary>
        /// Assigned only from the root query result in LoadDataContext; null until that succeeds.
        /// </summary>
        public Instantiation.IUpdateReplaceTemplateHandler UpdateTemplateHandler
        {
            get;
            private set;
        }
        #endregion

        #region IDragDropHandler

        /// <summary>
        /// Packs all selected items into one move context. The context is stored under its own type
        /// as the data format, so a drop target retrieves it by that type.
        /// </summary>
        public override System.Windows.IDataObject GetData(DragDropInformation dragDropInformation)
        {
            EntityMoveDragDropContext dragDropContext =
                new EntityMoveDragDropContext(this.SelectedItems.Cast<ExplorerNodeViewModel>());
            return new DataObject(typeof(EntityMoveDragDropContext), dragDropContext);
        }
       
        /// <summary>
        /// Drag-over feedback reuses CanDrop, so it reports the same status.
        /// </summary>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            return this.CanDrop(dragDropInformation);
        }

        public override DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // Do not allow to drop anything into this frame.
            var tmp = dragDropInformation.DragSource as ExplorerNodeViewModel;
            // Information carries the dragged node's identifier when the source is an explorer
            // node, otherwise an empty string, and is shown as a tooltip.
            DragStatus newDragStatus = new DragStatus()
                {
                    DragDropValid = false,
                    DropPosition = DragDropPosition.None,
                    Effects = DragDropEffects.None,
                    Information = tmp != null ? tmp.Identifier : string.Empty,
                    ShowInformation = true,
                    ShowInformationAsTooltip = true
                };

            return newDragStatus;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.DragNotPossible", Justification="Cannot be localized because of character formatting")]
        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            DragStatus retVal;
            var explorerNodeViewModel = (ExplorerNodeViewModel)dragDropInformation.DragSource;
            // The helper receives the node's model as a topology BaseEntity; a model of any other
            // type reaches it as null.
            if (DragDropHelper.CanHandleSourceNodeEntity(explorerNodeViewModel.Model as Topology.BaseEntity))
            {
                retVal = DragDropHelper.ObtainDragStatusForValidDragDrop(explorerNodeViewModel.Identifier);
            }
            else
            {
                // The refusal text has two lines, the general drag-not-possible message and the
                // topology reason, each formatted with the node identifier.
                retVal = DragDropHelper.ObtainDragStatusForInvalidDragDrop(
                   string.Format(CultureInfo.CurrentUICulture, TextResources.DragNotPossible, explorerNodeViewModel.Identifier) + "\n" + string.Format(CultureInfo.CurrentCulture, TopologyTextResources.CannotDragDevices, explorerNodeViewModel.Identifier));
            }

            return retVal;
        }
        #endregion

        #region Initialize

        public override void InitializeComponents()
        {
            base.InitializeComponents();

         
            // From every registered extension that is a type-filter extension provider, takes the
            // extension it exposes; this list is what the entity factory is built with.
            List<ITypeFilterEntityFactoryExtension> exclusionList =
                this.ExtensionManager.GetExtensions().Where(ext => ext is ITypeFilterEntityFactoryExtensionProvider).Cast<ITypeFilterEntityFactoryExtensionProvider>().
                    Select(typeFilterExtensionProvider => typeFilterExtensionProvider.TypeFilterEntityFactoryExtension).ToList();
            this.entityFactory = new TypeFilterEntityFactory(exclusionList);
        }

        protected override void CleanUpmanagedResources()
        {
            // Base cleanup runs first, then the entity factory created in InitializeComponents is
            // disposed.
            base.CleanUpmanagedResources();
            this.entityFactory.Dispose();
        }

        #endregion

        #region Help

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns the same fixed help context whatever item or invocation context is passed.
            return new HelpContext("TE.TopologyExplorer",false,"");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The help request is claimed only when the clicked element's data context is this
            // frame. A source that is not a FrameworkElement is not handled.
            return item.OriginalSource is FrameworkElement && ((FrameworkElement)item.OriginalSource).DataContext == this;
        }
        #endregion



    }

    /// <summary>
    /// A type filter entity factory extension provider with a default implementation to easily construct a default 'suggeaster' for a given explorer type.
    /// </summary>
    public class TypeFilterEntityFactoryExtensionProvider<T> : IExtensionProvider
        where T : ITypeFilterEntityFactoryExtension, new()
    {
        #region IExtensionProvider members

        /// <summary>
        /// Each call constructs a new T and wraps it in a default provider, so every caller
        /// receives a separate extension instance.
        /// </summary>
        public JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions.IClientExtension GetExtensionInstance()
        {
            return new DefaultTypeFilterEntityFactoryExtensionProvider(new T());
        }

        #endregion
    }
}
