/*
 * Acts as both the drag source and the drop target for the list of genie nodes shown in a detail
 * pane. A drag starts only when the selected node is a WizardTemplatizerNodeViewModel flagged
 * IsSymbol, which TemplatizerNodeViewModel sets when a thumbnail was loaded for it. GetData then
 * packages that node, and drops are accepted only when IsForWizard is set. During drag-over, a
 * DragStatus already carried in the data object wins. Otherwise the same symbol test decides
 * between a move that shows the node's identifier and the shared no-drop status.
 */
using System.Collections.ObjectModel;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
	public class TemplatizerDetailCollectionViewModel : InteractiveViewModelBase, IDragHandler, IDragSource, IFeedbackProvider
	{
		private bool isIconView;
		private TemplatizerNodeViewModel selectedGenie;
		private ObservableCollection<TemplatizerNodeViewModel> detailCollection;

		public bool IsForWizard { get; set; }

		[RaisePropertyChanged]
		public bool IsIconView
		{
			get
			{
				return this.isIconView;
			}

			set
			{
				if (this.isIconView != value)
				{
					this.isIconView = value;
					this.RaiseViewModelPropertyChanged("IsIconView");
				}
			}
		}

		[RaisePropertyChanged]
		public ObservableCollection<TemplatizerNodeViewModel> DetailCollection
		{
			get
			{
				return this.detailCollection;
			}

			set
			{
				if (detailCollection != value)
				{
					detailCollection = value;
					this.RaiseViewModelPropertyChanged("DetailCollection");
				}
			}
		}
		/// <summary>
		/// Shared rejected status returned by GetDragOverInformation for every unsuitable drag;
		/// being static, the one instance is handed to all callers.
		/// </summary>
		private static readonly DragStatus DragStatusNone = new DragStatus { DragDropValid = false, Effects = DragDropEffects.None, Information = string.Empty, Data = new DataObject() };

		public TemplatizerNodeViewModel SelectedGenie
		{
			get
			{
				return this.selectedGenie;
			}

			set
			{
				this.selectedGenie = value;
				this.RaiseViewModelPropertyChanged("SelectedGenie");
			}
		}

		public TemplatizerDetailCollectionViewModel(IViewFrame frame)
			: base(frame)
		{
		}

		#region IDragHandler Members

		/// <summary>
		/// Starts as invalid with no effect and becomes a move only when the source is a view model
		/// of this type whose selected genie is a symbol wizard node. The identifier then becomes
		/// tooltip text, so a plain node still shows information but cannot be moved.
		/// </summary>
		public DragStatus CanDrag(DragDropInformation dragDropInformation)
		{
			var dragStatus = new DragStatus
								   {
										DragDropValid = false,
										Effects = DragDropEffects.None,
										ShowInformation = true
								   };

			var templatizerVm = dragDropInformation.DragSource as TemplatizerDetailCollectionViewModel;
			if (templatizerVm != null)
			{
				var wizardVm = templatizerVm.SelectedGenie as WizardTemplatizerNodeViewModel;
				if (wizardVm != null && wizardVm.IsSymbol)
				{
					dragStatus.DragDropValid = true;
					dragStatus.Effects = DragDropEffects.Move;
					dragStatus.Information = templatizerVm.SelectedGenie.Identifier;
					dragStatus.ShowInformationAsTooltip = true;
				}
			}

			return dragStatus;
		}

		/// <summary>
		/// Checks if an interactive area can accept a particular interactive element
		/// </summary>
		/// <param name="dragSource">object to be dragged</param>
		/// <returns>bool</returns>
		public bool CanHandle(IDragSource dragSource)
		{
			// Acceptance ignores the source entirely and depends only on IsForWizard, so a
			// non-wizard instance accepts no drops.
			return this.IsForWizard;
		}

		#endregion

		public IDataObject GetData(DragDropInformation dragDropInformation)
		{
			// The payload is keyed by the wizard node type, so a receiver reads it back with that
			// type rather than with this view model's type.
			return new DataObject(typeof(WizardTemplatizerNodeViewModel), this.SelectedGenie);
		}

		#region IFeedbackProvider Members

		/// <summary>
		/// Returns the drag status of the dragged object
		/// </summary>
		/// <param name="feedback">Feedback event arguments</param>
		/// <param name="dragDropInformation">Drag-drop information contains the source and destination details</param>
		/// <returns>Status of the drag operation</returns>
		public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
		{
			// A status placed in the data object by the source takes precedence and is returned
			// unchanged.
			var dragStatus = (DragStatus)dragDropInformation.Data.GetData(typeof(DragStatus));
			if (dragStatus != null)
			{
				return dragStatus;
			}
			var templatizerVm = (TemplatizerDetailCollectionViewModel)dragDropInformation.Data.GetData(typeof(TemplatizerDetailCollectionViewModel));

			// Any missing link yields the shared rejection: no source view model, a selection that
			// is not a wizard node, or a wizard node not yet marked as a symbol.
			if (templatizerVm == null || (templatizerVm.SelectedGenie as WizardTemplatizerNodeViewModel) == null || (templatizerVm.SelectedGenie as WizardTemplatizerNodeViewModel).IsSymbol == false)
			{
				dragStatus = DragStatusNone;
			}
			else
			{
				dragStatus = new DragStatus
				{
					DragDropValid = true,
					ShowInformation = true,
					Information = templatizerVm.SelectedGenie.Identifier,
					Effects = DragDropEffects.Move,
					Data = new DataObject(),
				};
			}

			return dragStatus;
		}

		#endregion
	}
}
