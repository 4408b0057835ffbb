namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using ClientEssentials.UIFramework.Helpers;
    using ProjectWorkArea.Explorer;
    using Vjc.Project;
    using Collections; using System.Windows.Media; using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ProgressStatus;

    /// <summary>
    /// Communication boards view model.
    /// </summary>
    public class BoardsViewModel : TransientItemViewModel, IContextualHelpProvider, IProgressStateProvider
    {
        private readonly IoServer ioServer;

        /// <summary>
        /// Gets or sets the Board view model collection.
        /// </summary>
        /// <value>
        /// The Board view model collection.
        /// </value>
        private ObservableTransformedCollection<BoardViewModel> Boards { get; set; }

      public override string Identifier
      {
        get
        {
          return "Communications";
        }
      }

      public bool IsBaseEntityLocked
        {
            get { return false; }
        }

      public System.Windows.Media.Geometry ProgressIcon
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

        /// <summary>
        /// Initializes a new instance of the <see cref="BoardsViewModel" /> class.
        /// </summary>
        /// <param name="model">The Boards model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="frame">The view frame.</param>
        public BoardsViewModel(Boards model, ITreeListViewItemViewModel parent, IViewFrame frame)
            : base(model, parent, frame)
        {
            // Direct cast: the parent's model must be an IoServer, otherwise construction throws
            // InvalidCastException.
            ioServer = (IoServer)((IViewModel)parent).Model;

            CanExpandCollapseAll = true;

            Boards = ioServer.CommunicationBoards.AsViewModelCollection<CommunicationBoard, BoardViewModel>(this);
            // Only the initial boards are copied into Children; later changes are applied by
            // BoardCollectionChanged.
            Children.AddRange(Boards);

            IconResourceKey = "Vjc_Comunications";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            BackgroundBrushKey = "ContainerGray";

            // Subscribed last, after Children is filled, so an add during construction is not
            // applied twice.
            ((INotifyCollectionChanged)ioServer.CommunicationBoards).CollectionChanged += new NotifyCollectionChangedEventHandler(BoardCollectionChanged);
        }

        /// <summary>
        /// Determines whether this instance can handle the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle the specified item; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Handles only requests with no specific item, leaving item-specific help to the child
            // board view models.
            return item.HelpItem == null;
        }

        /// <summary>
        /// CleanUpmanagedResources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // The handler is removed below with a new delegate instance; this works because
            // delegate equality compares target and method.
            base.CleanUpmanagedResources();

            if (Boards != null)
            {
                Boards.Dispose();
            }

            ((INotifyCollectionChanged)ioServer.CommunicationBoards).CollectionChanged -= new NotifyCollectionChangedEventHandler(BoardCollectionChanged);
        }

        /// <summary>
        /// Handles changes of the board collection.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        void BoardCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // OfType skips entries that are not boards, while the Remove branch uses Cast,
                    // which throws on such entries.
                    e.NewItems.OfType<CommunicationBoard>().ToList().ForEach(
                        service =>
                            {
                                // Owner is set so the factory attaches the new board view model to
                                // this node.
                                ITreeListViewItemViewModel newItemViewModel = (ITreeListViewItemViewModel)Frame.ViewModelFactory.CreateViewModel(service, Frame, null, new ViewModelExtraConstructionStateInfo { Owner = this });
                                Children.Add(newItemViewModel);
                                ProjectExplorerViewModel pevm = Frame.Content as ProjectExplorerViewModel;
                                if (pevm != null)
                                {
                                    // Selects the new board in the explorer so an added board is
                                    // shown to the user at once.
                                    pevm.SupervisionSelectedItem = newItemViewModel;
                                }
                            });
                    break;
                case NotifyCollectionChangedAction.Remove:
                    e.OldItems.Cast<CommunicationBoard>().ToList().ForEach(
                        service =>
                            {
                                // Matched by identifier, ignoring case, because the view model
                                // instances are not kept in a lookup; if two children share a name
                                // only the first is removed.
                                ITreeListViewItemViewModel viewModelToRemove =
                                    Children.FirstOrDefault(x => string.Equals(((BoardViewModel)x).Identifier, service.Identifier, StringComparison.OrdinalIgnoreCase));
                                if (viewModelToRemove != null)
                                {
                                    Children.Remove(viewModelToRemove);
                                }
                            });
                    // Replace, Move and Reset are ignored, so after a Reset Children can go out of
                    // step with the board collection.
                    break;
            }
        }

        /// <summary>
        /// Gets the help context related to the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        /// A help context string for the specified <paramref name="item" />; or null, if there is no information available.
        /// </returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.Board", false);
        }
    }
}
