/*
 * Drives a wizard page whose tree has one root node that collects composite facet nodes built from
 * symbol nodes dragged onto it. The constructor builds that root from the owner's facet identifier
 * and turns the owner's Next off. A drop on the root queries the domain service for an identifier
 * and then adds a child. A drop on a child asks for confirmation, then repoints that child to the
 * dropped symbol. Child nodes call back into IsIdentifierUnique, EnableNext and RemoveGenie, and
 * this class only turns Next on when no child has errors.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Entities;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    public class VjcGenieCompositesViewModel : InteractiveViewModelBase, IDropHandler, IDropTarget
    {
        /// <summary>
        /// Kept so the identifier query can run through its DomainObjectService and so each created
        /// node gets the same frame.
        /// </summary>
        private IViewFrame frame;
        /// <summary>
        /// The single entry of GenieComposites. Every created facet is added to its
        /// GenieFacetsCollection, so the tree is only one level deep below it.
        /// </summary>
        private VjcGenieFacetNodeViewModel rootComposite;
        /// <summary>
        /// Set to each newly created facet once the identifier query completes.
        /// </summary>
        private VjcGenieFacetNodeViewModel selectedGenieFacet;
		public ObservableCollection<VjcGenieFacetNodeViewModel> GenieComposites
		{
			get;
			private set;
		}

		[RaisePropertyChanged]
		public VjcGenieFacetNodeViewModel SelectedGenieFacet
		{
			get
			{
				return this.selectedGenieFacet;
			}
			set
			{
                // Raises the change only when a different node is assigned.
                if (this.selectedGenieFacet != value)
                {
                    this.selectedGenieFacet = value;
                    base.RaiseViewModelPropertyChanged("SelectedGenieFacet");
                }
            }
        }

		public GenieFacetWizardPageViewModel Owner
		{
			get;
			private set;
		}

		/// <summary>
		/// The root's identifier comes from owner.FacetItemViewModel.Identifier, so owner and its
		/// FacetItemViewModel must be non-null.
		/// </summary>
		public VjcGenieCompositesViewModel(GenieFacetWizardPageViewModel owner, IViewFrame frame) : base(frame)
		{
            this.frame = frame;
            this.Owner = owner;
            this.GenieComposites = new ObservableCollection<VjcGenieFacetNodeViewModel>();
            // IsRoot makes the root refuse renaming (CanRename) and makes drops on it create
            // children instead of updating.
            this.rootComposite = new VjcGenieFacetNodeViewModel(owner.FacetItemViewModel.Identifier, this, frame)
            {
                IsRoot = true,
                IsTreeViewExpanded = true,
            };
            this.GenieComposites.Add(this.rootComposite);

            // Next starts off because the root has no children yet.
            this.Owner.EnableNext = false;
        }

        /// <summary>
        /// Returns an empty string when the name is free, otherwise a message. The check is
        /// case-insensitive and skips children whose IsEditing is true. Without that skip, the node
        /// being renamed would match itself, because its Identifier setter has already stored the
        /// new name when it calls here. Example: a child "Pump_CG" not editing, and another child
        /// typing "pump_cg", gives the message.
        /// </summary>
        public string IsIdentifierUnique(string name)
        {
            var validations = string.Empty;

            if (this.rootComposite != null && this.rootComposite.GenieFacetsCollection.Any(x=> !x.IsEditing && x.Identifier.Equals(name, StringComparison.OrdinalIgnoreCase)))
            {
                // Identifier is not unique
                validations = "Identifier is not unique";
                return validations;
            }

            return validations;
        }

        /// <summary>
        /// false always turns Next off. true turns it on only when the root exists and no child
        /// HasErrors. All returns true for an empty collection, so true with no children also
        /// enables Next.
        /// </summary>
        public void EnableNext(bool enableNext)
        {
            if (enableNext)
            {
                if (this.rootComposite != null)
                {
                    // Check children are valid
                    if (this.rootComposite.GenieFacetsCollection.All(x => !x.HasErrors))
                    {
                        this.Owner.EnableNext = true;
                        return;
                    }
                }
            }

            
            this.Owner.EnableNext = false;
        }

        /// <summary>
        /// The removal raises the root's CollectionChanged. The root's handler then turns Next off
        /// if no children remain.
        /// </summary>
        public void RemoveGenie(VjcGenieFacetNodeViewModel genieFacet)
        {
            this.rootComposite.GenieFacetsCollection.Remove(genieFacet);
        }

        private string GenerateUniqueIdentifier(string etymon, List<string> inputList)
        {
            // Used only when the default name is already taken; the current child identifiers are
            // passed in as the names to avoid.
            return Domain.GenerateIdentifier(etymon, inputList, false);
        }

        /// <summary>
        /// Snapshot of the children's identifiers, used for the collision check in
        /// CreateGenieFacet.
        /// </summary>
        private List<string> GetAllIdentifiers()
        {
            var identifiers = new List<string>();
            foreach (var geniefacet in this.rootComposite.GenieFacetsCollection)
            {
                identifiers.Add(geniefacet.Identifier);
            }

            return identifiers;
        }

        private string GetGenieFacetIdentifier(string genieName)
        {
            // Default facet name, e.g. symbol "Valve1" becomes "Valve1_CG".
            return genieName + "_CG";
        }

        public void OnDrop(DragDropInformation dragDropInformation)
        {
            this.HandleDrop(dragDropInformation);
        }
        /// <summary>
        /// Does nothing unless all of these hold: the data carries a symbol node, the drag handler
        /// and drag source are both TemplatizerDetailCollectionViewModel, and the drop target is a
        /// facet node.
        /// </summary>
        public void HandleDrop(DragDropInformation dragDropInformation)
        {
            var viewModel = (WizardTemplatizerNodeViewModel)dragDropInformation.Data.GetData(typeof(WizardTemplatizerNodeViewModel));
            if (viewModel != null && viewModel.IsSymbol)
            {
                var templatizerDetailCollectionViewModel = dragDropInformation.DragHandler as TemplatizerDetailCollectionViewModel;
                var parentCabinetTemplatizerDetailCollectionViewModel = dragDropInformation.DragSource as TemplatizerDetailCollectionViewModel;
                if (templatizerDetailCollectionViewModel != null && parentCabinetTemplatizerDetailCollectionViewModel != null)
                {
                    var target = dragDropInformation.DropTarget as VjcGenieFacetNodeViewModel;
                    if (target != null)
                    {
                        // Check target is root, if it is root create else ask for update
                        if (target.IsRoot)
                        {
                            this.CreateGenieFacet(viewModel);
                        }
                        else
                        {
                            // Show Genie icon
                            string icon;
                            // If the key is missing, icon stays null and the dialog gets no icon.
                            Helper.TypeNameToIconResourceKey.TryGetValue(VjcTemplatizationTexts.Genie, out icon);

                            var messageBoxDetail = new MessageBoxDetail(
                                details: new List<string>()
                                {
                                    target.Identifier,
                                    string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.SWType, TextResources.SWTemplate)
                                },
                                representation: icon,
                                frame: this.Frame);

                            string updateAssociatedSymbol = string.Format(
                                                CultureInfo.CurrentUICulture,
                                                VjcTemplatizationTexts.UpdateAssociatedSymbolConfirmation,
                                                target.SelectedGenie,
                                                viewModel.Identifier);
                            var title = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", target.Identifier, TextResources.Update);

                            // Forces the arrow cursor before the blocking dialog, so the dialog is
                            // not shown with the cursor set during the drag.
                            Mouse.OverrideCursor = Cursors.Arrow;
                            // Blocks until answered; No is the default button.
                            var messageBoxResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                 this.Frame,
                                 updateAssociatedSymbol,
                                 title,
                                 icon,
                                 MessageBoxButton.YesNo,
                                 MessageBoxImage.Question,
                                 MessageBoxResult.No,
                                 messageBoxDetail); 
                            // Only Yes changes the target. Its symbol name, path and associated
                            // node are all replaced together, so the three stay consistent.
                            if (messageBoxResult == MessageBoxResult.Yes)
                            {
                                target.SelectedGenie = viewModel.Identifier;
                                target.Path = this.GetGeniePath(viewModel);
                                target.AssociatedGenie = viewModel;
                            }                            
                        }
                    }                    
                }
            }
        }

        /// <summary>
        /// Does nothing without a root. Any identifier collision is settled locally first, then
        /// sent to the GenerateTemplateIdentifier query.
        /// </summary>
        private void CreateGenieFacet(WizardTemplatizerNodeViewModel viewModel)
        {
            if (this.rootComposite != null)
            {
                // Expands the root so the new child is visible.
                this.rootComposite.IsTreeViewExpanded = true;
                
                var identifier = this.GetGenieFacetIdentifier(viewModel.Identifier);

                // Verify that the default identifier is not used
                var identifiers = this.GetAllIdentifiers();
                // Example: if "Valve1_CG" is already a child's name, GenerateUniqueIdentifier
                // picks another name, with the current list as the names to avoid.
                if (identifiers.Contains(identifier))
                {
                    identifier = this.GenerateUniqueIdentifier(identifier, identifiers);
                }

                var query = new GenerateTemplateIdentifier()
                {
                    Identifier = identifier,
                    keepEtymon = true,
                };

                // The string returned by this query, read as ResultObject<string>, becomes the
                // node's final identifier, and it may differ from the one sent.
                var invocation = this.frame.DomainObjectService.ExecuteQuery(query);
                // The node is built only in this continuation, so nothing is added until the query
                // has finished.
                invocation.ProceedWith(() =>
                {
                    // The new node is not editing, so its Identifier setter only records the name
                    // as last valid, with no validation.
                    var item = new VjcGenieFacetNodeViewModel(((ResultObject<string>)invocation.Result).Result, this, this.frame)
                    {
                        AssociatedGenie = viewModel,      
                        CanDeleteGenie = true,
                    };

                    // Assign Genie and Path
                    item.SelectedGenie = viewModel.Identifier;
                    item.Path = this.GetGeniePath(viewModel);

                    // Adding raises the root's CollectionChanged, which turns Next on if every
                    // child is error-free. That happens before ValidateIdentifier runs on the new
                    // node.
                    this.rootComposite.GenieFacetsCollection.Add(item);
                    this.SelectedGenieFacet = item;
                    // Runs after the add. A badly formatted identifier puts the node into edit
                    // mode and shows the error, and that turns Next back off.
                    item.ValidateIdentifier();
                });
            }
        }

        /// <summary>
        /// Walks up ParentNode recursively and prefixes each ancestor's identifier with a backslash
        /// separator; the node's own identifier is left out. Trace for Valve1 under Area under
        /// Plant: "" becomes "Area", then "Plant\Area"; Plant has no parent, so "Plant\Area" is
        /// returned. A node without a parent gives "".
        /// </summary>
        private string GetGeniePath(TemplatizerNodeViewModel viewModel, string path = "")
        {
            if (viewModel.ParentNode != null)
            {
                if (string.IsNullOrWhiteSpace(path))
                {
                    path = viewModel.ParentNode.Identifier;
                }
                else
                {
                    path = viewModel.ParentNode.Identifier + "\\" + path;
                }

                return GetGeniePath(viewModel.ParentNode, path);
            }

            return path;
        }

        /// <summary>
        /// Starts invalid and returns the first verdict that applies. A drag not from a
        /// TemplatizerDetailCollectionViewModel handler and source, or not onto a facet node, stays
        /// invalid.
        /// </summary>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            var viewModel = (WizardTemplatizerNodeViewModel)dragDropInformation.Data.GetData(typeof(WizardTemplatizerNodeViewModel));
            var result = new DragStatus()
            {
                DragDropValid = false
            };
            if (dragDropInformation.DragHandler is TemplatizerDetailCollectionViewModel)
            {
                var source = dragDropInformation.DragSource as TemplatizerDetailCollectionViewModel;
                if (source != null)
                {
                    var target = dragDropInformation.DropTarget as VjcGenieFacetNodeViewModel;
                    if (target != null)
                    {
                        // Check if any of the items has errors
                        if (!this.Owner.EnableNext && this.rootComposite != null)
                        {
                            // While Next is off and any child has errors, every drop is refused so
                            // the error is fixed first.
                            if (this.rootComposite.GenieFacetsCollection.Any(x=>x.HasErrors))
                            {
                                result.ShowInformation = true;
                                result.DragDropValid = false;
                               result.Effects = DragDropEffects.None;
                                return result;
                            }
                        }                        

                        // Dropping the symbol a target is already associated with is refused, with
                        // a message naming both.
                        if (target.AssociatedGenie == source.SelectedGenie)
                        {
                            result.Information = string.Format(
                                CultureInfo.CurrentUICulture,
                                VjcTemplatizationTexts.DropTargetExists,
                                source.SelectedGenie.Identifier,
                                target.Identifier);
                            result.ShowInformation = true;
                            result.DragDropValid = false;
                            result.Effects = DragDropEffects.None; // Show None Cursor
                            return result;
                        }
                        
                        // The root accepts a drop as a create.
                        if (target.IsRoot)
                        {
                            AllowDrop(result, source);
                            return result;
                        }

                        // Any other facet node accepts the drop as an update, which HandleDrop
                        // confirms with the user.
                        result.Information = string.Format(
                                CultureInfo.CurrentUICulture,
                                VjcTemplatizationTexts.DropToUpdateGenieFacet,
                                source.SelectedGenie.Identifier,
                                target.Identifier);
                        result.ShowInformation = true;
                        result.DragDropValid = true;
                        result.Effects = DragDropEffects.Move; // Show Add Icon
                        return result;

                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fills the create message for a drop on the root and marks it valid.
        /// </summary>
        private void AllowDrop(DragStatus result, TemplatizerDetailCollectionViewModel templatizerDetailCollectionViewModel)
        {
            result.Information = string.Format(
                                CultureInfo.CurrentUICulture,
                                VjcTemplatizationTexts.DropToCreateGenieFacet,
                                templatizerDetailCollectionViewModel.SelectedGenie.Identifier);
            result.ShowInformation = true;
            result.DragDropValid = true;
            result.Effects = DragDropEffects.Move; // Show Add Icon
        }

        /// <summary>
        /// Shared instance returned for every drag whose data is not a symbol node.
        /// </summary>
        private static readonly DragStatus DragStatusNone = new DragStatus { DragDropValid = false, Effects = DragDropEffects.None, Information = string.Empty, Data = new DataObject() };
        /// <summary>
        /// If the dragged data already carries a DragStatus, that status is returned as is.
        /// Otherwise the feedback depends only on whether a symbol node is being dragged.
        /// </summary>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            var status = (DragStatus)dragDropInformation.Data.GetData(typeof(DragStatus));
            if (status != null)
            {
                return status;
            }

            var node = (WizardTemplatizerNodeViewModel)dragDropInformation.Data.GetData(typeof(WizardTemplatizerNodeViewModel));
            if (node == null || !node.IsSymbol)
            {
                status = DragStatusNone;
                return status;
            }

            // A fresh status for each call, showing the dragged node's identifier.
            status = new DragStatus
            {
                DragDropValid = true,
                ShowInformation = true,
                Information = node.Identifier,
                Effects = DragDropEffects.Move,
                Data = new DataObject()
            };

            return status;
        }
    }
}
