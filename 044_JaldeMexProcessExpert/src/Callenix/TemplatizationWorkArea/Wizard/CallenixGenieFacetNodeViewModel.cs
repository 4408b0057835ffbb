/*
 * Represents one node of the facet tree, either the root that holds the children or a child tied
 * to a dragged symbol node, its name and its parent path. Renaming follows IRenamable. Rename
 * turns IsEditing on, and while editing the Identifier setter checks uniqueness through the
 * parent, then the format, then records errors or clears them. lastValidIdentifier remembers the
 * last accepted non-blank name so CancelRename can restore it. Changes to the children collection,
 * and each validation result, tell the parent whether Next may be on. Delete asks for confirmation
 * and removes through the parent.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using TemplatizationHelper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
	public class VjcGenieFacetNodeViewModel : InteractiveViewModelBase, IRenamable, IDropTarget
    {
        private IViewFrame frame;
        /// <summary>
        /// Owning page view model; it checks uniqueness, switches Next and removes deleted nodes.
        /// </summary>
        private VjcGenieCompositesViewModel parentViewModel;
        /// <summary>
        /// Children of this node. VjcGenieCompositesViewModel adds children only to the root.
        /// </summary>
        private ObservableCollection<VjcGenieFacetNodeViewModel> genieFacetsCollection;
        private bool isSelected;
        private bool canDeleteGenie;
        private RelayCommand deleteGenieFacetCommand;
        private string identifier;
        private bool isEditing;
        private bool cancelEditing;
        private string selectedGenie;
        private string path;
        private bool isTreeViewExpanded;

		[RaisePropertyChanged]
		public ObservableCollection<VjcGenieFacetNodeViewModel> GenieFacetsCollection
		{
			get
			{
				return this.genieFacetsCollection;
			}
			private set
			{
				if (this.genieFacetsCollection != value)
				{
					this.genieFacetsCollection = value;
					base.RaiseViewModelPropertyChanged("GenieFacetsCollection");
				}
			}
		}

		[RaisePropertyChanged]
		public bool IsSelected
		{
			get
			{
				return this.isSelected;
			}
			set
			{
				if (this.isSelected != value)
				{
					this.isSelected = value;
					base.RaiseViewModelPropertyChanged("IsSelected");
				}
			}
		}

        /// <summary>
        /// Validation runs only while IsEditing; otherwise the value is just recorded as last
        /// valid. PropertyChanged is raised on every set, even when the value is equal.
        /// </summary>
        public string Identifier
		{
			get
			{
				return this.identifier;
			}
			set
			{
                if (this.identifier != value)
                {
                    this.identifier = value;
                    if (this.IsEditing)
                    {
                        // Uniqueness is checked before format, so only the first failing check is
                        // reported.
                        var validateUnique = this.parentViewModel.IsIdentifierUnique(this.identifier);
                        if (!string.IsNullOrWhiteSpace(validateUnique))
                        {
                            this.ShowError(validateUnique);
                        }
                        else
                        {
                            var validateIdentifierFormat = TemplatizationHelper.ValidateIdentifierFormat(value);
                            if (!string.IsNullOrWhiteSpace(validateIdentifierFormat))
                            {
                                this.ShowError(validateIdentifierFormat);
                            }
                            else
                            {
                                // The existing error is cleared and edit mode ended only when an
                                // error was present; a valid name without a prior error leaves
                                // IsEditing as it was.
                                if (this.HasErrors)
                                {
                                    this.RemoveValidationErrors("Identifier");
                                    this.IsEditing = false;
                                }

                                this.SetLastValidIdentifier(value);
                                // The parent still turns Next on only if every sibling is
                                // error-free.
                                this.parentViewModel.EnableNext(true);
                            }
                        }
                    }
                    else
                    {
                        this.SetLastValidIdentifier(value);
                    }
                }

                base.RaiseViewModelPropertyChanged("Identifier");
            }
        }

        /// <summary>
        /// Starts empty. SetLastValidIdentifier stores only non-blank names, while
        /// ValidateIdentifier and CancelRename write it directly.
        /// </summary>
        private string lastValidIdentifier = string.Empty;

        /// <summary>
        /// Ignores blank values, so a cleared name never becomes the restore target.
        /// </summary>
        private void SetLastValidIdentifier(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                this.lastValidIdentifier = value;
            }
        }

        /// <summary>
        /// Turns the parent's Next off first, then registers a failed Result against Identifier
        /// through the base ValidateObject.
        /// </summary>
        private void ShowError(string errorMessage)
		{
            this.parentViewModel.EnableNext(false);
            var result = new Result()
            {
                IsSuccess = false,
                ReasonForFailure = errorMessage,
            };
			base.ValidateObject(result, "Identifier");
		}

		[RaisePropertyChanged]
		public virtual bool CanDeleteGenie
		{
			get
			{
                return this.canDeleteGenie;
			}
			set
			{
                if (this.canDeleteGenie != value)
                {
                    this.canDeleteGenie = value;
                    base.RaiseViewModelPropertyChanged("CanDeleteGenie");
                }
            }
        }

		public RelayCommand DeleteGenieFacetCommand
		{
			get
			{
				// Created on first access and reused afterwards.
				this.deleteGenieFacetCommand = this.deleteGenieFacetCommand ?? new RelayCommand(new Action(this.DeleteGenie));
				return this.deleteGenieFacetCommand;
			}
		}

		[RaisePropertyChanged]
		public bool IsEditing
		{
			get
			{
				return this.isEditing;
			}
			set
			{
				if (this.isEditing != value)
				{
					this.isEditing = value;
					base.RaiseViewModelPropertyChanged("IsEditing");
				}
			}
		}

		[RaisePropertyChanged]
		public bool CancelEditing
		{
			get
			{
				return this.cancelEditing;
			}
			set
			{
				if (this.cancelEditing != value)
				{
					this.cancelEditing = value;
					base.RaiseViewModelPropertyChanged("CancelEditing");
				}
			}
		}

		/// <summary>
		/// Plain property with no change notification; the drop and create code sets it together
		/// with SelectedGenie and Path.
		/// </summary>
		public WizardTemplatizerNodeViewModel AssociatedGenie
		{
			get;
			set;
		}

		[RaisePropertyChanged]
		public string SelectedGenie
		{
			get
			{
				return this.selectedGenie;
			}
			set
			{
                // Compares with string equality and raises the change only when the value differs.
                if (!(this.selectedGenie == value))
                {
                    this.selectedGenie = value;
                    base.RaiseViewModelPropertyChanged("SelectedGenie");
                }
            }
        }

		[RaisePropertyChanged]
		public string Path
		{
			get
			{
				return this.path;
			}
			set
			{
                if (!(this.path == value))
                {
                    this.path = value;
                    base.RaiseViewModelPropertyChanged("Path");
                }
            }
        }

		/// <summary>
		/// Plain property set in an object initializer, so it is still false while the constructor
		/// runs.
		/// </summary>
		public bool IsRoot
		{
			get;
			set;
		}

		[RaisePropertyChanged]
		public bool IsTreeViewExpanded
		{
			get
			{
				return this.isTreeViewExpanded;
			}
			set
			{
                if (this.isTreeViewExpanded != value)
                {
                    this.isTreeViewExpanded = value;
                    base.RaiseViewModelPropertyChanged("IsTreeViewExpanded");
                }
            }
        }

		/// <summary>
		/// Identifier is assigned while IsEditing is false, so it is only recorded as last valid if
		/// non-blank. The collection must exist before the handler is attached to it.
		/// </summary>
		public VjcGenieFacetNodeViewModel(string name, VjcGenieCompositesViewModel callenixGenieFacetsViewModel, IViewFrame frame) : base(frame)
        {
            this.GenieFacetsCollection = new ObservableCollection<VjcGenieFacetNodeViewModel>();
            this.parentViewModel = callenixGenieFacetsViewModel;
            this.frame = frame;
            this.Identifier = name;
            this.GenieFacetsCollection.CollectionChanged += this.OnGenieFacetsCollectionChanged;
		}

        /// <summary>
        /// Checks format only, not uniqueness. On failure the node goes back into edit mode so the
        /// name can be retyped, and the error turns Next off.
        /// </summary>
        public void ValidateIdentifier()
        {
            var validate = TemplatizationHelper.ValidateIdentifierFormat(this.Identifier);
            if (!string.IsNullOrWhiteSpace(validate))
            {
                this.IsEditing = true;// Allow again to changes in the name        
                this.ShowError(validate);
                return;
            }

            this.lastValidIdentifier = this.Identifier;
        }

        /// <summary>
        /// The handler is attached to every node's collection, but it always inspects the first
        /// entry of the parent's GenieComposites, which is the root.
        /// </summary>
        private void OnGenieFacetsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e != null)
            {
                // When item is added check if all are valid can enable next button
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    // An add turns Next on when no child of the root has errors; otherwise Next is
                    // left as it was.
                    if (this.parentViewModel.GenieComposites.Any())
                    {
                        if (this.parentViewModel.GenieComposites.First().GenieFacetsCollection.All(x=> !x.HasErrors))
                        {
                            this.parentViewModel.EnableNext(true);
                            return;
                        }
                    }
                    
                }

                // If item is removed from Genie's collection and there are no items left, disable next button
                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    // A remove turns Next off only when the root has no children left. For
                    // example, deleting the last child leaves a count of zero and disables Next.
                    if (this.parentViewModel.GenieComposites.Any())
                    {
                        var firstItem = this.parentViewModel.GenieComposites.First();
                        if (!firstItem.GenieFacetsCollection.Any())
                        {
                            this.parentViewModel.EnableNext(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the handler before clearing, so the clear does not reach
        /// OnGenieFacetsCollectionChanged.
        /// </summary>
        protected override void CleanUpmanagedResources()
		{
            if (this.GenieFacetsCollection != null)
            {
                this.GenieFacetsCollection.CollectionChanged -= this.OnGenieFacetsCollectionChanged;
                this.GenieFacetsCollection.Clear();
                this.GenieFacetsCollection = null;
            }

            base.CleanUpmanagedResources();
		}

        /// <summary>
        /// Does nothing while the node has errors. The confirmation defaults to No, and only Yes
        /// removes the node through the parent.
        /// </summary>
        protected virtual void DeleteGenie()
        {
            if (!HasErrors)
            {
                string icon;
                Helper.TypeNameToIconResourceKey.TryGetValue(VjcTemplatizationTexts.Genie, out icon);

                var messageBoxDetail = new MessageBoxDetail(
                    details: new List<string>()
                    {
                        this.Identifier,
                        string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.SWType, "Application")
                    },
                    representation: icon,
                    frame: this.Frame);

                string deleteComposite = string.Format(CultureInfo.CurrentUICulture, TextResources.DeleteConfirmationMessage, "template");
                var title = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", this.Identifier, TextResources.ActionDelete);
                var messageBoxResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    this.Frame,
                    deleteComposite,
                    title,
                    icon,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question,
                    MessageBoxResult.No,
                    messageBoxDetail);

                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    this.parentViewModel.RemoveGenie(this);
                }
            }
        }

        /// <summary>
        /// With errors, the recovery is queued on the background dispatcher. With no valid name
        /// saved, the node stays in edit mode with its error. Otherwise the error is cleared, the
        /// last valid name is restored through the Identifier setter, which validates again if
        /// still editing, and Next is requested. Without errors, the current name becomes the last
        /// valid one.
        /// </summary>
        public virtual void CancelRename(string propertyName)
        {
            if (this.HasErrors)
            {
                DispatchHelper.DispatcherQueueBackground(() =>
                    {
                        if (string.IsNullOrWhiteSpace(this.lastValidIdentifier))
                        {
                            this.IsEditing = true;// Allow again to changes in the name
                            return;
                        }

                        this.RemoveValidationErrors(propertyName);

                        // Recover last valid identifier
                        if (!string.IsNullOrWhiteSpace(this.lastValidIdentifier) && !this.Identifier.Equals(this.lastValidIdentifier))
                        {
                            this.Identifier = this.lastValidIdentifier;
                        }

                        this.parentViewModel.EnableNext(true);
                    });
                return;
            }

            this.lastValidIdentifier = this.Identifier;
            this.parentViewModel.EnableNext(true);
        }

        public virtual Tuple<bool, bool> CanRename()
        {
            // Both tuple values are the same flag, so the root is never renamable and every child
            // is.
            var canRename = !this.IsRoot;
            return new Tuple<bool, bool>(canRename, canRename);
        }

        public void Rename()
        {
            // Only turns edit mode on; the Identifier setter validates each new name while it
            // stays on.
            this.IsEditing = true;
        }
    }
}
