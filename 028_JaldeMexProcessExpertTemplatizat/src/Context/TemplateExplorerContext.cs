/*
 * Drives the template explorer's editing actions: cut, copy and paste, drag-and-drop moves,
 * template creation, the update and duplicate dialogs, folder creation, settings and search. Cut
 * items are held in a static list shared by every instance, so a cut in one explorer can be pasted
 * through another; copy empties that list and sends a Copy query instead. Drops go through OnDrop,
 * which either creates a template from a toolbox item or moves the dragged models via Editor.Move.
 * OnDrop records which case happened in IsMoved and IsCreatedInCurrentContext until
 * ResetCreateContextProperty clears them. Search locks the frame, resolves its target on a pool
 * thread and finishes the selection on the dispatcher.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Views;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System.Threading;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using System.Collections.ObjectModel;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using Domain = JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Domain;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    public class TemplateExplorerContext : TemplatizationContext
    {        
        /// <summary>
        /// Static, so the cut set outlives any single context and is shared by all instances; Cut
        /// and Copy empty it first, only Cut refills it, and CanPasteFromCut reports whether it
        /// holds anything.
        /// </summary>
        private static readonly List<object> CuttedObjects = new List<object>(); 

        /// <summary>
        /// Starts false, is set true by OnDrop and by a successful CreateTemplate callback, and is
        /// cleared only by ResetCreateContextProperty.
        /// </summary>
        public bool IsCreatedInCurrentContext { get; private set; }
        /// <summary>
        /// True after a drop of dragged objects and false after a toolbox drop; a drop carrying
        /// neither leaves it as it was.
        /// </summary>
        public bool IsMoved { get; private set; }
        /// <summary>
        /// A direct cast, so it throws InvalidCastException if the frame holds other content; the
        /// moves, paste, search and settings calls all go through it.
        /// </summary>
        public TemplateExplorer Editor {
            get { return (TemplateExplorer)ViewFrame.Content; }
        }        

        public TemplateExplorerContext(IViewFrame viewFrame): base(viewFrame)
        {            
            this.IsMoved = false;
            this.IsCreatedInCurrentContext = false;
        }

        /// <summary>
        /// Removes groups that clash with another group in the same selection. Each group is paired
        /// with every other group, and the second of the pair is dropped whenever
        /// Domain.IsValidHierarchy returns false for that order; non-group items always survive.
        /// Example: for [A, B, x] with IsValidHierarchy(A, B) false, B is dropped and [A, x] is
        /// returned; if both orders fail, both groups go. Except keeps the original order but also
        /// collapses duplicate items.
        /// </summary>
        private static List<object> GetPurgeCopy(List<object> list)
        {
            List<object> invalid = new List<object>();
            foreach (object greater in list.OfType<Templatization.Group>()) 
            {
                object g1 = greater;
                foreach (Templatization.Group g2 in list.OfType<Templatization.Group>().Where(n => n != greater)) 
                {
                    if (!Domain.IsValidHierarchy((Templatization.Group)g1, g2) && !invalid.Contains(g2)) 
                    {
                        invalid.Add(g2);
                    }
                }
            }

            return list.Except(invalid).ToList();
        }

        public override bool CanPaste()
        {
            return CanPasteFromCut() || base.CanPaste();
        }

        /// <summary>
        /// Rejects copied text that already holds the sender entity's key as a bare element value,
        /// e.g. key 42 matches "&gt;42&lt;"; senders that are not entities fall straight through to
        /// the base rule.
        /// </summary>
        protected override bool IsCopiedDataValid(object sender, string data)
        {
            Data.Entity entity = sender as Data.Entity;

            if (entity != null && data.Contains(">" + entity.Key.ToString() + "<")) 
            {
                return false;
            }

            return base.IsCopiedDataValid(sender, data);
        }

        public static bool CanPasteFromCut() 
        {
            return CuttedObjects.Any();
        }

        /// <summary>
        /// Origin is the model behind each dragged view model, in drag order, and target is the
        /// folder behind the drop point.
        /// </summary>
        public static void GetMoveArguments(DragDropInformation dragDropInformation, out GraphGroup target, out List<object> origin) 
        {
            // Looks up the format named by the full type name of IEnumerable<object>, the same
            // data GetDropMoveStatus reads by type.
            string text = dragDropInformation.Data.GetFormats().FirstOrDefault(f => f == typeof(IEnumerable<object>).FullName);
            // Each dragged item must be a ViewModelBase, since Cast throws on anything else.
            List<object> list = (dragDropInformation.Data.GetData(text) as IList<object>).
                                                      Cast<ViewModelBase>().
                                                      Select(viewModel => (object)viewModel.Model).
                                                      ToList();

            ListBaseTemplates listUDTs = dragDropInformation.DropTarget as ListBaseTemplates;
            // A drop on a ListBaseTemplates targets its ParentFolder; any other target that is not
            // a GraphGroup yields null.
            target = listUDTs != null ? listUDTs.ParentFolder : dragDropInformation.DropTarget as GraphGroup;
            origin = list;
        }

        /// <summary>
        /// Toolbox drags are checked first and only need a folder to resolve from the drop target.
        /// Otherwise the dragged view models are reduced to their Node models and Domain.CanMove
        /// decides, and its reason is shown whether the drag is valid or not. Data carrying neither
        /// kind yields an invalid drag with an empty reason.
        /// </summary>
        public static DragStatus GetDropMoveStatus(DragDropInformation dragDropInformation)
        {
            IEnumerable<ToolboxChildViewModel> toolboxes = (IEnumerable<ToolboxChildViewModel>)dragDropInformation.Data.GetData(typeof(IEnumerable<ToolboxChildViewModel>));
            if (toolboxes != null && toolboxes.Any()) 
            {
                ListBaseTemplates listUDTs = dragDropInformation.DropTarget as ListBaseTemplates;

                if ((listUDTs!= null? listUDTs.ParentFolder : dragDropInformation.DropTarget as GraphGroup) == null)                
                {                    
                    return Helper.InvalidDrag(null);
                }

                // The feedback names only the first toolbox item, even when several are dragged.
                return Helper.ValidDrag(string.Format(CultureInfo.CurrentCulture, Strings.DragOverFeedbackToolboxWithTarget, toolboxes.First().NameToShow));
            }

            IEnumerable<object> dragged = (IEnumerable<object>)dragDropInformation.Data.GetData(typeof(IEnumerable<object>));
            if (dragged != null)
            {
                // Items that are not view models, or whose model is not a Node, are left out of
                // the check.
                List<Node> list = dragged.OfType<IViewModel>().Select(i => (object)i.Model).OfType<Node>().ToList();

                ListBaseTemplates listUDTs = dragDropInformation.DropTarget as ListBaseTemplates;
                GraphGroup targetGroup = listUDTs != null ? listUDTs.ParentFolder : dragDropInformation.DropTarget as GraphGroup;
                string reasonOut;

                // A missing target group reaches Domain.CanMove as a null model rather than being
                // rejected here.
                if (!Domain.CanMove(list, targetGroup != null ? targetGroup.Model : null, out reasonOut))
                {
                    return Helper.InvalidDrag(reasonOut);
                }

                return Helper.ValidDrag(reasonOut);
            }

            return Helper.InvalidDrag(string.Empty);
        }

        /// <summary>
        /// The dialog is shown only when the view model builds without an error state; otherwise
        /// the view model is disposed and nothing is displayed.
        /// </summary>
        public void Update(BaseTemplate sender)
        {
            ModalDialogWithFeedback modalDialogWithFeedback = new ModalDialogWithFeedback() {                
                Width = 740,
                Height = 600,
                CommandHeader = Strings.LxUpdate,
                AssociatedTargets = new List<object>{sender}
            };
            UpdateDialogViewModel updateDialogViewModel = new UpdateDialogViewModel(sender, ViewFrame, modalDialogWithFeedback);
            if (updateDialogViewModel.ErrorState)
            {
                updateDialogViewModel.Dispose();
            }
            else
            {
                modalDialogWithFeedback.DataContext = modalDialogWithFeedback.Content = updateDialogViewModel;  
                ShowDialog(modalDialogWithFeedback, null, null);
            }
        }

        /// <summary>
        /// Unlike the template overload, there is no error-state check here, and the dialog is
        /// always shown.
        /// </summary>
        public void Update(Templatization.Group sender)
        {
            var cmdUpdateFolderTemplates = new ModalDialogWithFeedback() {                
                Width = 740,
                Height = 600,
                CommandHeader = Strings.UpdateFolderTemplates,
                AssociatedTargets = new List<object> { sender.Children.OfType<Reference>() }
            };
            var updateFolderTemplatesDialogViewModel = new UpdateFolderTemplatesDialogViewModel(sender, ViewFrame, cmdUpdateFolderTemplates);
            cmdUpdateFolderTemplates.DataContext = cmdUpdateFolderTemplates.Content = updateFolderTemplatesDialogViewModel;
            ShowDialog(cmdUpdateFolderTemplates, null, null);
        }
        
        /// <summary>
        /// Shown through ShowDialogBlockingAll, with the dialog's view model passed as the first
        /// argument.
        /// </summary>
        public void Duplicate(BaseTemplate sender)
        {
            DuplicateTemplateDialogViewModel duplicateTemplateDialogViewModel = new DuplicateTemplateDialogViewModel(sender, ViewFrame);
            DuplicateTemplateDialog duplicateTemplateDialog = new DuplicateTemplateDialog() {DataContext = duplicateTemplateDialogViewModel, AssociatedTargets = new List<object> {sender}};
            ShowDialogBlockingAll(duplicateTemplateDialogViewModel, duplicateTemplateDialog);
        }

        /// <summary>
        /// The target folder is the single extra argument to Execute, which FolderCreated reads
        /// back as e[0].
        /// </summary>
        internal void CreateFolder(GraphGroup target, CreateFolder command)
        {
            Execute(command, FolderCreated, target);
        }

        /// <summary>
        /// Runs when the CreateFolder command completes; a missing or failed result ends it with
        /// nothing changed.
        /// </summary>
        private void FolderCreated(CommandInvocation invocation, object[] e)
        {
            if (invocation.Result == null || !invocation.Result.IsSuccess)
            {
                return;
            }

            GraphGroup options = (GraphGroup)e[0];
            options.IsExpanded = true;

            // The cast expects a successful result to be a ResultObject<Folder>; any other result
            // type throws InvalidCastException.
            Folder newFolder = ((ResultObject<Folder>)invocation.Result).Result;
            ObservableCollection<IExplorerTreeItemViewModel> children = options.Children as ObservableCollection<IExplorerTreeItemViewModel>;
            // If the new folder is not yet among the children, or the children are not an
            // ObservableCollection, it is stored in LatestGroup; if it is already present, New is
            // called with it.
            if (children == null || children.All(g => g.Model != newFolder))
            {
                options.LatestGroup = newFolder;
            }
            else
            {
                options.New(newFolder);
            }
        }

        public void Import()
        {
            // When the Aggregate is not a Templatization.Group, null is what reaches base.Import.
            base.Import(Aggregate as Templatization.Group);
        }

        private static void CutClean() 
        {
            CuttedObjects.Clear();
        }

        /// <summary>
        /// Clears the system clipboard and the previous cut, then stores the selection with
        /// clashing groups purged. Nothing moves yet: the items are only moved when Paste hands
        /// them to Editor.Move.
        /// </summary>
        public override void Cut(IEnumerable<object> sender)
        {
            Clipboard.Clear();
            CutClean();
            List<object> purgeCopy = GetPurgeCopy(sender.ToList());
            CuttedObjects.AddRange(purgeCopy);
        }

        /// <summary>
        /// Emptying the cut list makes CanPasteFromCut false, so later pastes take the base route.
        /// The purged selection is sent as a Copy query on the current Aggregate, and its string
        /// result goes to CopyResult.
        /// </summary>
        public override void Copy(List<object> sender)
        {
            CutClean();

            List<object> purgeCopy = GetPurgeCopy(sender.ToList());

            this.Query<string>(new Copy
                                   {
                                       Aggregate = (Data.Entity)Aggregate,
                                       AllTargets = purgeCopy
                                   }, CopyResult);
        }

        public override void Paste(object target, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            if (!CanPasteFromCut()) 
            {
                base.Paste(target, callback, parameters);
            }

            // The target must be an IViewModel or the cast throws. The cut list is not cleared
            // here, so the same items stay pasteable until the next Cut or Copy.
            Editor.Move((IViewModel) target, CuttedObjects);
        }

        public override void Paste(object target)
        {
            this.Paste(target, null, null);
        }

        public void Move(DragDropInformation args)
        {
            GraphGroup target;
            List<object> origin;
            GetMoveArguments(args, out target, out origin);
            // Passes the resolved folder, which may be null, and every dragged model to
            // Editor.Move.
            Editor.Move(target, origin);
        }

        public void Settings()
        {
            // Reuses an open settings tool when GetTool finds one; only a newly created tool is
            // pinned before it is selected or opened.
            object obj = GetTool(typeof(SettingsViewModel));
            if (obj == null)
            {
                obj = new SettingsViewModel(ViewFrame);
                ((ToolViewModel)obj).IsPinned = true;
            }
            SettingsViewModel settingsViewModel = (SettingsViewModel)obj;
            Editor.SelectOrOpenTool(settingsViewModel);
        }

        public override void Search(Data.Entity sender)
        {            
            // The frame stays locked until the background search finishes; every path below
            // unlocks it.
            ViewFrame.LockUnlock(new FrameContentLock());
            // SearchProcess runs on a pool thread, so the caller returns at once while the frame
            // stays locked.
            ThreadPool.QueueUserWorkItem(SearchProcess, sender);                             
        }

        public void ResetCreateContextProperty()
        {
            this.IsMoved = false;
            this.IsCreatedInCurrentContext = false;
        }

        /// <summary>
        /// Runs on a thread-pool thread. The sender resolves to a group: a Reference's parent, or
        /// the sender itself if it is a group; anything else just unlocks the frame.
        /// </summary>
        private void SearchProcess(object sender)
        {
            Reference reference = sender as Reference;

            Templatization.Group group = reference != null ? reference.Parent : sender as Templatization.Group;
            if (group == null)
            {
                DispatchHelper.DispatcherQueueBackground(() => ViewFrame.LockUnlock(null));
                return;
            }
            // The reference, when present, is pushed first, so it sits beneath whatever
            // Helper.GetRootStack then adds starting from the group, with the context's Aggregate
            // as a group as its other argument.
            Stack<Node> childrenParentStack = new Stack<Node>();

            if (reference != null) 
            {
                childrenParentStack.Push(reference);
            }

            Helper.GetRootStack(group, ref childrenParentStack, Aggregate as Templatization.Group);
            // FocusStack receives the stack and the node to focus: the reference when there is
            // one, otherwise the group.
            GraphGroup search = Editor.AggregateViewModel.FocusStack(childrenParentStack, reference ?? (Templatization.Node) group);
            // UI work goes back through the dispatcher. The lock is released after BringIntoView's
            // callback has selected the item, or at once when no group view model was found.
            DispatchHelper.DispatcherQueueBackground(() =>
                                                         {
                                                             if (search != null)
                                                             {
                                                                 Editor.BringIntoView(search, () =>
                                                                                                  {
                                                                                                      if (reference != null)
                                                                                                      {
                                                                                                          search.Select(reference);
                                                                                                      }

                                                                                                      search.IsSelected = true;
                                                                                                      ViewFrame.LockUnlock(null);
                                                                                                  });    
                                                             }
                                                             else
                                                             {
                                                                 ViewFrame.LockUnlock(null);
                                                             }
                                                         });
        }

        public static void UpdateLayout()
        {
        }

        internal void OnDrop(DragDropInformation arguments)
        {
            // Set before the data is inspected, so the flag ends true even when the drop carries
            // neither toolbox items nor objects.
            IsCreatedInCurrentContext = true;
            var toolboxes = ((IEnumerable<ToolboxChildViewModel>) arguments.Data.GetData(typeof (IEnumerable<ToolboxChildViewModel>)));
            if (toolboxes != null && toolboxes.Any())
            {
                IsMoved = false;
                // Only the first toolbox item is created, and the full type name of its graphic
                // design chooses the template type.
                CreateTemplate(arguments.DropTarget, toolboxes.First().GraphicDesign.Type.FullName);
            }
            else if(((IEnumerable<object>)arguments.Data.GetData(typeof(IEnumerable<object>))) != null)
            {
                IsMoved = true;
                Move(arguments);
            }
        }

        /// <summary>
        /// Needs an IViewModel sender, whose Model is cast to an entity and becomes the command's
        /// Aggregate; any other sender returns without a command. A GraphGroup sender is also the
        /// folder that is marked busy and updated on success.
        /// </summary>
        internal void CreateTemplate(object sender, string type)
        {            
            IViewModel p = sender as IViewModel;
            GraphGroup updateFolder = sender as GraphGroup;
            if (p == null)
            {
                return;
            }
            if (updateFolder != null) 
            {
                updateFolder.IsBusy = true;
            }
            var command = new CreateTemplate()
            {                
                Aggregate = (Data.Entity)p.Model,
                Type = type
            };
            // The callback does nothing without a folder. On success it expands the folder, and
            // when the result carries a BaseTemplate it sets the creation flag and hands the new
            // template to Rename.
            Execute(command, (info, args) =>
                                                {
                                                    if (updateFolder == null)
                                                    {
                                                        return;
                                                    }

                                                    // A missing or failed result leaves the folder untouched.
                                                    if (info != null && info.Result != null && info.Result.IsSuccess)
                                                    {                                                      
                                                        updateFolder.ExpandInnerContent();
                                                        ResultObject<BaseTemplate> result = info.Result as ResultObject<BaseTemplate>;
                                                        if (result == null)
                                                        {
                                                            return;
                                                        }
                                                        IsCreatedInCurrentContext = true;
                                                        updateFolder.Rename(result.Result);
                                                    }
                                                });
            if (updateFolder != null) 
            {
                updateFolder.IsBusy = false;
            }
        }
    }
}
