/*
 * Runs the save-location pane, a tree of repository groups that the user checks to choose a
 * location. After a background repository refresh, the root adapter lists the Group children of
 * the template explorer's root, and each node builds its own adapter in the same way. Nodes report
 * every check change to OnSelectionChange. A checked node is preselected in the context and passed
 * to the optional onSelectedNode command. The toolbar commands open the settings view, uncheck
 * every node, or uncheck all and then preselect the first root entry.
 */
#region Using

using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Repository.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Repository.Commands.Components;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.CommonResources.Resources.Images;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.Algorithms;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using Task = System.Threading.Tasks.Task;

#endregion

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Repository
{
    /// <summary>
    /// Class SaveLocationViewModel.
    /// </summary>
    /// <seealso cref="ToolExplorerViewModel" />
    public class SaveLocationViewModel : ToolExplorerViewModel, ISaveLocationOwner
    {
        #region Properties

        /// <summary>
        /// Gets or sets the adapter.
        /// </summary>
        /// <value>The adapter.</value>
        [RaisePropertyChanged]
        public SaveLocationAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter == value) return;
                adapter = value;
                RaiseViewModelPropertyChanged("Adapter");
            }
        }

        #endregion

        #region Private Variables

        private SaveLocationAdapter adapter;
        /// <summary>
        /// The as cast yields null when the base context is of another type.
        /// </summary>
        private TemplatizationContext Context => base.Context as TemplatizationContext;
        /// <summary>
        /// Optional; when it is null, a selection only updates the context's preselection.
        /// </summary>
        private readonly IIndividualCommand<Node> onSelectedNode;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveLocationViewModel"/> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="onSelectedNode">The on selected node.</param>
        public SaveLocationViewModel(IViewFrame frame, object owner, IIndividualCommand<Node> onSelectedNode = null)
            : base(frame)
        {
            // Set before the background Initialize is started.
            Model = owner;

            this.onSelectedNode = onSelectedNode;

            InitializeHeader();
            InitializeCommands();

            // The constructor returns at once, so Adapter stays null until the refresh has
            // completed.
            Task.Factory.StartNew(Initialize);
        }
        #endregion

        #region Initialize

        private void InitializeHeader()
        {
            // The tool name is looked up by resource key through Helper.
            ToolName = Helper.GetToolName("VTXT0060");
        }

        private void InitializeCommands()
        {
            CommandsInfo.Add(new CommandInfo
            {
                DisplayName = TextResources.Preferences,
                GlyphImage = IconArtWorks.SettingsIcon,
                NormalCommand = new AddViewToolCommand(OviewType.Settings),
            });
            // Labelled check-all, this command runs RecheckSelection, which unchecks everything
            // and preselects the first root entry.
            CommandsInfo.Add(new CommandInfo
            {
                GlyphImage = IconArtWorks.CheckAllIcon,
                NormalCommand = new RelayCommand(RecheckSelection),
                DisplayName = TextResources.CheckAll,
            });
            CommandsInfo.Add(new CommandInfo
            {
                GlyphImage = CommonIcons.ClearFilter,
                NormalCommand = new RelayCommand(ClearSelection),
                DisplayName = TextResources.UncheckAll,
            });
        }

        #endregion

        #region Observer

        /// <summary>
        /// Each node is unchecked through its RemoveSelectionCommand, which sets IsChecked false
        /// and reports back to OnSelectionChange. An unchecked node is not preselected there, so
        /// clearing triggers no preselection. A node that is already unchecked raises nothing,
        /// since IsChecked returns early when the value is unchanged.
        /// </summary>
        private void ClearSelection()
        {
            // Every node view model of the tree is visited, down through each node's own adapter.
            var node = Adapter.Collection.GetAllRecursive(c => c.Adapter.Collection).Where(c => c.Model is Group);
            foreach (SaveLocationNodeViewModel item in node)
            {
                item.RemoveSelectionCommand.Execute(null);
            }
        }

        /// <summary>
        /// Clears the selection and selects the first node again.
        /// </summary>
        private void RecheckSelection()
        {
            ClearSelection();
            // After clearing, the first root entry is preselected again; if there is none, nothing
            // happens.
            Preselect(Adapter.Collection.FirstOrDefault());
        }

        /// <summary>
        /// Called when [selection change].
        /// </summary>
        /// <param name="obj">The object.</param>
        public void OnSelectionChange(SaveLocationNodeViewModel obj)
        {
            // An unchecked node is not preselected.
            if(obj != null && obj.IsChecked)
            {
                Preselect(obj);
            }
        }

        /// <summary>
        /// Null is ignored, as with RecheckSelection on an empty tree. Otherwise the group is
        /// preselected in the context first and then handed to the optional callback.
        /// </summary>
        private void Preselect(SaveLocationNodeViewModel obj)
        {
            if(obj != null)
            {
                Context.Preselect(obj.Model, true);
                onSelectedNode?.Execute(obj.Model);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Started from the constructor on a worker task. The busy flag is raised, the repository
        /// is refreshed, and only then is the root adapter built, so the tree reflects the
        /// refreshed data.
        /// </summary>
        private async void Initialize()
        {
            IsToolBusy = true;
            await Context.RefreshRepository();
            // The postGenerate handler lets generation continue as each view model is made. The
            // one-time filter keeps only Group nodes, the same filter each node uses for its own
            // adapter.
            Adapter = new SaveLocationAdapter(this, Context.ViewFrame, (INotifyCollectionChanged)((TemplateExplorer)Context.Editor).Root.Children, null, (s, e) =>
            {
                e.ContinueWhenCompleted();
            },
            o => o is Group);

            // Cleared only after the adapter has been assigned.
            IsToolBusy = false;
        }
        #endregion

    }
}
