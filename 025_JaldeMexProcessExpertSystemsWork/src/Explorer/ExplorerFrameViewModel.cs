/*
 * Backs the systems explorer frame. It either shows the tree under a given group or, without one,
 * fetches the systems root from the domain service and shows that. The loaded root becomes an item
 * in ItemsSource, wrapped in a node view model built by the view model factory. While a group root
 * is shown, changes to its Identifier keep the title and title bar text current, and
 * CleanUpmanagedResources removes that subscription. Drags report the identifiers of selected
 * systems, and contextual help is claimed only for requests that carry no help item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Queries;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public class ExplorerFrameViewModel : BaseExplorerViewModel, IContextualHelpProvider
    {
        #region MemberFields
        /// <summary>
        /// Null when the parameterless constructor is used; the frame then shows the whole systems
        /// root and no property change handler is attached.
        /// </summary>
        private readonly Group explorerRoot;
        #endregion MemberFields

        #region Initialization

        #region Constructors
        public ExplorerFrameViewModel()
            : base()
        {
            this.LoadingIndicatorInformation = TextResources.ActionLoading + " " + TextResources.LabelSystemExplorer + "...";
        }

        public ExplorerFrameViewModel(Group explorerRoot)
            : base(explorerRoot)
        {
            this.explorerRoot = explorerRoot;
            this.LoadingIndicatorInformation = TextResources.ActionLoading + " " + explorerRoot.Identifier + "...";
            this.TitleBarText = ExplorerTitleBarText(explorerRoot);

            this.explorerRoot.PropertyChanged += OnExplorerRootPropertyChanged;
        }

        /// <summary>
        /// Only Identifier changes matter; for a root named "Pump" the title bar becomes "Pump : "
        /// followed by the explorer label.
        /// </summary>
        private void OnExplorerRootPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Identifier")
            {
                this.TitleBarText = ExplorerTitleBarText(explorerRoot);
                this.Title = explorerRoot.Identifier;
            }
        }

        #endregion Constructors

        #region IViewModelInitialization Members

        public override void LoadDataContext()
        {
            // A content root that is already present is shown directly; otherwise the root is
            // queried asynchronously and the rest of the loading happens in the continuation.
            if (FrameContentRoot != null)
            {
                LoadRootViewModel((Group)FrameContentRoot);
            }
            else
            {
                Owner.DomainObjectService.ExecuteQuery(new GetSystemsRoot())
                    .ProceedWith(delegate(Result res)
                {
                    var systemsRootResult = (ResultObject<Root>)res;
                    SetFrameContentRoot(systemsRootResult.Result);
                    LoadRootViewModel(systemsRootResult.Result);
                    LoadDataContextFinished();
                });
            }
            // This runs at once, before an asynchronous query completes, and replaces the
            // "identifier : label" text set by the group constructor with the plain explorer
            // label.
            this.TitleBarText = TextResources.LabelSystemExplorer;

            if (Owner != null)
            {
                Owner.TitleToolTip = TitleBarText;
            }
        }

        /// <summary>
        /// Creates root view model
        /// </summary>
        /// <param name="root">System root object</param>
        private void LoadRootViewModel(Group root)
        {
            // The construction state carries a null Owner, and ViewModelFactoryExtension passes
            // that Owner as the parent, so the root node gets no parent view model.
            var rootViewModel =
                ViewModelFactory.CreateViewModel<NodeViewModel, Group>(root, Owner, null,
                    new ViewModelExtraConstructionStateInfo { Owner = null });
            ItemsSource.Add(rootViewModel);
            LoadDataContextFinished();
        }

        private static string ExplorerTitleBarText(Node explorerRoot)
        {
            return explorerRoot.Identifier + " : " + TextResources.LabelSystemExplorer;
        }
        #endregion IViewModelInitialization Members

        #endregion Initialization

        #region Drag & Drop
        /// <summary>
        /// Called when viewmodel is the drag source.
        /// </summary>
        /// <param name="dragDropInformation">The drag information.</param>
        /// <returns>The feedback for the drag UI</returns>
        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            // The status is always valid and always a move into the target; only the information
            // text depends on the dragged data.
            DragStatus status = new DragStatus
            {
                DragDropValid = true,
                DropPosition = DragDropPosition.Inside,
                Effects = System.Windows.DragDropEffects.Move
            };

            StringBuilder sb = new StringBuilder();
            // When the drag data holds an object list, the tooltip lists the identifiers of
            // selected PeSystemViewModel items, one per line; selected groups are not listed.
            if (dragDropInformation.Data.GetData(typeof(IEnumerable<object>)) is IEnumerable<object>)
            {
                foreach (PeSystemViewModel vmp in SelectedItems.OfType<PeSystemViewModel>())
                {
                    sb.AppendLine(vmp.Identifier);
                }

                status.Information = sb.ToString();
                // TrimEnd with an empty character array trims trailing white space, which removes
                // the final line break added by AppendLine.
                status.Information = status.Information.TrimEnd(new char[] { });
                status.ShowInformation = true;
            }

            return status;
        }
        #endregion Drag & Drop

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            if (explorerRoot != null)
            {
                explorerRoot.PropertyChanged -= OnExplorerRootPropertyChanged;
            }
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("SE.SystenExplore", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns true only when the request carries no help item; such requests get the
            // systems explorer topic from GetHelpContext.
            return item.HelpItem == null;
        }
    }
}
