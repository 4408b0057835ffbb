/*
 * Manages a dialog's selection of expression items: one focused expression and a collection of
 * selected ones, plus an abstract base for the items that links back to the dialog. Assigning
 * either selection clears IsSelectedToken, either on the assigned item or on each
 * ContainerPreferenceViewModel in the assigned collection, before raising the change notice. The
 * Commands getter reads both selections to choose which context menu the frame's domain object
 * service supplies.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
	using ClientEssentials.UIFramework;

	using System.Collections.ObjectModel;

	using Project;

	public abstract class ContainerPreferenceDialogViewModel : ProjectSettingsViewModel
	{
		#region Fields
		/// <summary>
		/// The single focused item; it may be null, and Commands consults it only when fewer than
		/// two view models are in the selection collection.
		/// </summary>
		private ContainerPreferenceViewModel selectedExpression;
		private ObservableCollection<object> selectedExpressions;
		private bool clearSelectedItems;

		#endregion Fields

		#region Properties

		public ContainerPreferenceViewModel SelectedExpression
		{
			get
			{
				return selectedExpression;
			}

			set
			{
				selectedExpression = value;
				if (selectedExpression != null)
				{
					selectedExpression.IsSelectedToken = false;
				}

				RaiseViewModelPropertyChanged("SelectedExpression");
			}
		}

		public ContainerPreferenceDialogViewModel SelectedExpressionType { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "This collection is binded with xaml.")]
		public ObservableCollection<object> SelectedExpressions
		{
			get
			{
				return selectedExpressions;
			}

			set
			{
				selectedExpressions = value;
				// The new collection must not be null, because it is enumerated right away.
				foreach (var item in selectedExpressions)
				{
					// The collection is typed as object, so entries that are not
					// ContainerPreferenceViewModel are skipped.
					var expressionItemsAsViewModel = item as ContainerPreferenceViewModel;
					if (expressionItemsAsViewModel != null)
					{
						expressionItemsAsViewModel.IsSelectedToken = false;
					}
				}

				RaiseViewModelPropertyChanged("SelectedExpressions");
			}
		}

		[RaisePropertyChanged]
		public bool ClearSelectedItems
		{
			get
			{
				return clearSelectedItems;
			}

			set
			{
				if (clearSelectedItems != value)
				{
					clearSelectedItems = value;
					RaiseViewModelPropertyChanged("ClearSelectedItems");
				}
			}
		}

		public int ExpressionItemsCount { get; set; }

		#endregion Properties

		#region Constructors
		public ContainerPreferenceDialogViewModel(object model, IViewFrame frame)
			: base(model, frame)
		{
			new ContainerNamePreference();

			// Starting with an empty collection gives Commands a list to enumerate from
			// construction on.
			SelectedExpressions = new ObservableCollection<object>();
		}

		#endregion Constructors

		#region Overrides

		/// <summary>
		/// Gets the context menu commands for the current selection
		/// </summary>
		public override System.Collections.Generic.IEnumerable<System.Windows.Input.ICommand> Commands
		{
			get
			{
				var selectedExpressionItems =
					System.Linq.Enumerable.ToList(System.Linq.Enumerable.OfType<IViewModel>(SelectedExpressions));

				// With two or more selected view models, the menu is built for the whole
				// selection. The first item supplies the model and view model, and the selection
				// map is passed as a list of pairs. For example, three selected items take this
				// branch, while one selected item falls through to SelectedExpression.
				if (selectedExpressionItems.Count > 1)
				{
					var viewModel = System.Linq.Enumerable.FirstOrDefault(selectedExpressionItems) as IViewModel;
					var model = viewModel != null ? viewModel.Model : null;

					return Frame.DomainObjectService.GetContextMenuCommandsForSelection(
						model,
						viewModel,
						(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<object, object>>)
						ObservableViewModelBase.SelectedModelToViewModelMap(
							System.Linq.Enumerable.OfType<IViewModel>(SelectedExpressions)));
				}

				// With zero or one selected item, the focused expression decides the menu. If
				// there is none, the dialog's own model and this view model are used.
				var expressionItem = SelectedExpression;
				if (expressionItem != null)
				{
					return Frame.DomainObjectService.GetContextMenuCommands(expressionItem.Model, expressionItem);
				}

				return Frame.DomainObjectService.GetContextMenuCommands(Model, this);
			}
		}

		#endregion Overrides

	}

	public abstract class ContainerPreferenceViewModel : InteractiveViewModelBase
	{
		/// <summary>
		/// Set to false by the dialog whenever this item becomes the focused expression or appears
		/// in a newly assigned selection collection.
		/// </summary>
		public bool IsSelectedToken { get; set; }
		public ContainerPreferenceDialogViewModel ParentViewModel { get; set; }

		protected ContainerPreferenceViewModel(object model, IViewFrame frame)
			: base(model, frame)
		{
		}
	}
}
