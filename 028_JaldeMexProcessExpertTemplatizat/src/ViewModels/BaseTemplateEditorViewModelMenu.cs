namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Linq;
	using System.Windows;

	using ClientEssentials.Commands;
	using ClientEssentials.UIFramework;
	using ClientEssentials.UIFramework.Design;
	using ClientEssentials.UIFramework.MessageBox;

	using CommonResources.Resources;

	using Contracts.Templatization;

	using CanvasFoundation.Core.Binder;
	using CanvasFoundation.Interfaces;

	using Contract.Utils;

	using Core.Enums;
	using Data;

	using FoundationEssentials;
	using FoundationEssentials.ClientNotification;
	using FoundationEssentials.DataContracts;
	using FoundationUtils;

	using Resources.Base;
	using Resources.Views;
	using Components;
	using Resources.Converters;

	using Templatization;
	using Templatization.Commands;
	using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.IgParsing;

	using TemplatizationWorkArea.Context;

	using Utilities;
	using Utilities.MVVM;
	using Utilities.WPF;
	using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
	using EditorGraphChangeEvent = JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder.EditorGraphChangeEvent;

    /// <summary>
    /// Menu commands functions
    /// </summary>
    public abstract partial class BaseTemplateEditorViewModel
	{
        #region MENU ACTIONS

        /// <summary>
		/// Undo an action.
		/// 1) Execute auto undo in domain.
		/// </summary>
		public void Undo()
		{

			BaseTemplateEditorContext.Execute(new Undo());
		}

		/// <summary>
		/// Redo an action.
		/// </summary>
		public void Redo()
		{
			BaseTemplateEditorContext.Execute(new Redo());
		}

		/// <summary>
		/// Saves the template.
		/// 1) Save as template.
		/// 2) Invokes a save dialog. 
		/// </summary>
		/// <param name="isSaveAs">boolean variable to identify whether the task is for save or save as.</param>
		/// <returns>Result of the message box.</returns>
		public MessageBoxResult Save(bool isSaveAs)
		{
			// This value is overwritten on each save but is not read by the close logic, which
			// uses templateBeforeSaveBackup instead.
			templateBeforeSave = Original;
			var dialog = new SaveDialog(BaseTemplateEditorContext, Aggregate) { CommandHeader = isSaveAs ? TextResources.ToolTipSaveAs : TextResources.ToolTipSave, AssociatedTargets = new List<object> { Original } };
			var viewModel = new SaveDialogViewModel(Aggregate, Owner, isSaveAs, dialog);
			dialog.DataContext = viewModel;
			var cd = Context.ShowDialogBlockingAll(dialog);
			viewModel.Dispose();
			viewModel = null;
			if (cd.Equals(MessageBoxResult.OK))
			{
				// Once any save succeeds, the flag stays set, and OnClose will then offer to
				// update the parent.
				isSaved = true;
			}

			return cd;
		}

		/// <summary>
		/// Called when Aggregate model is saved.
		/// Updates the viewmodel with new aggregate.
		/// </summary>
		/// <param name="args">aggregate model base template</param>
		internal void OnSave(SaveTemplateResult args)
		{
			// Original now points to the saved version. templateBeforeSaveBackup still holds the
			// version that was opened.
			Original = args.BaseTemplate;
			
			Helper.UpdateFrameSignature(this.Owner, this.Original);

			Tools.Collection.OfType<IEditorTool>().ToList().ForEach(t => t.OnAggregateUpdated());
		}

		public void RaiseTemplateSave(bool IsSave, Action callbackAction)
		{
			if (TemplateEditorClosingHandler != null)
			{
				TemplateEditorClosingHandler(null, new TemplateClosingEventArgs { IsSave = IsSave, CallbackAction = callbackAction });
			}
			else
			{
				// With no subscriber, the callback runs immediately so callers never wait on it.
				if (TemplateEditorClosingHandler == null && callbackAction != null)
				{
					callbackAction();
				}
			}
		}

		/// <summary>
		/// User wants to exit the editor. Handle unsaved changes and releases the locks.
		/// </summary>
		/// <param name="sender">Source of an event.</param>
		/// <param name="e">Cancellable event args.</param>
		private void Closing(object sender, CancellableEventArgs e)
		{
			if (CanCloseTemplateHandler != null)
			{
				CanCloseTemplateHandler(sender, e);

				// A subscriber can veto closing before the unsaved-changes prompt appears.
				if (e.Cancel)
				{
					return;
				}
			}

			if ((FrameContentRoot != null) && (Mode == EditorMode.Edit) && Aggregate.IsModified)
			{
				var result = Context.ShowMessageBlockingAll(
					string.Format(CultureInfo.CurrentCulture, Strings.SaveTemplateQuestion, string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Original.Identifier, Original.Version)),
					new MessageDialog { CommandHeader = TextResources.ToolTipSave, AssociatedTargets = new List<object> { Original } },
					MessageBoxButton.YesNoCancel,
					MessageBoxImage.Question,
					MessageBoxResult.Yes);

				switch (result)
				{
					case MessageBoxResult.Yes:
						// Cancelling the save dialog also cancels closing. Any other dialog result
						// lets closing continue.
						if (Save(false) == MessageBoxResult.Cancel)
						{
							e.Cancel = true;
							return;
						}

						break;

					case MessageBoxResult.No:
						RaiseTemplateSave(false, null);
						break;

					case MessageBoxResult.Cancel:
						e.Cancel = true;
						return;
				}
			}

			// Required, so not to make the last save dialog show up
			LoadingIndicatorInformation = Strings.LxClosing;
			IsBusy = true;
			// The lock is released even when the editor was read-only.
			BaseTemplateEditorContext.Execute(new UnlockTemplate { Target = Original });

			OnClose();
		}

		protected virtual void OnClose()
		{
			if (isSaved)
			{
				// The parent is updated only when it is open in edit mode and the saved child is
				// Released.
				if (ParentTemplateEditor != null && ParentTemplateEditor.Mode == EditorMode.Edit && Aggregate.State == StateType.Released)
				{
					var templateBeforeSaveIdentifier = templateBeforeSaveBackup.Identifier;
					var templateBeforeSaveVersion = templateBeforeSaveBackup.Version;

					var parentTemplateIdentifier = ParentTemplateEditor.Original.Identifier;
					var parentTemplateVersion = ParentTemplateEditor.Original.Version.ToString();

					var templateBeforeSaveDesignName = Context.GetGraphicDesign(templateBeforeSaveBackup);
					var templateAfterSaveDesignName = Context.GetGraphicDesign(Original);

					//TEMPLATE CONTAINING THE OLD VERSION will be updated to new version only if the templates are in memory around when child is saved

					IEnumerable<IViewModel> elementsToBeUpdatedList = Enumerable.Empty<IViewModel>();

					// Finds parent elements still referencing the child's identifier and version
					// from when it was opened. The result can be null for extended ports.
					ParentTemplateEditor.UpdateElementsForChildTemplateUpdate(templateBeforeSaveIdentifier,
													templateBeforeSaveVersion,
													Original,
													out elementsToBeUpdatedList);

					if (elementsToBeUpdatedList != null && elementsToBeUpdatedList.Any())
					{
						#region Question to user for update the older template in Parent

						var summaryEditorOldTemplate = new MessageBoxDetail(
							 ((System.Collections.IEnumerable)ModelToDetailConverter.Instance.Convert(templateBeforeSaveBackup, null, templateBeforeSaveDesignName.Name, null)).Cast<string>().ToList(),
							 templateBeforeSaveDesignName.GraphicResourceKey,
							 Context.ViewFrame);
						var summaryEditorNewTemplate = new MessageBoxDetail(
							 ((System.Collections.IEnumerable)ModelToDetailConverter.Instance.Convert(Original, null, templateAfterSaveDesignName.Name, null)).Cast<string>().ToList(),
							templateAfterSaveDesignName.GraphicResourceKey,
							Context.ViewFrame);

						var viewModel = new DialogDetailSelectorViewModel(summaryEditorOldTemplate, summaryEditorNewTemplate);

						string textToBeUsed = string.Empty;
						string msgId = string.Empty;

						// (if that is not already opened) and replace the old version by the new one
						if (Original.Identifier.Equals(templateBeforeSaveIdentifier, StringComparison.OrdinalIgnoreCase))
						{
							textToBeUsed = Strings.UpdateTemplateInParent;
							msgId = Strings.MsgxUpdateInParent;
						}
						else
						{
							textToBeUsed = Strings.ReplaceTemplateInParent;
							msgId = Strings.MsgxReplaceInParent;
						}

						var result = this.Context.ShowMessageBlockingAll(
							string.Format(CultureInfo.CurrentCulture, textToBeUsed, string.Format(CultureInfo.InvariantCulture, "{0} ({1})", parentTemplateIdentifier, parentTemplateVersion)),
							new MessageDialog { CommandHeader = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", parentTemplateIdentifier, msgId), AssociatedTargets = new List<object> { this } },
							MessageBoxButton.YesNo,
							MessageBoxImage.Question,
							MessageBoxResult.Yes, viewModel);

						if (result == MessageBoxResult.Yes)
						{
							if (elementsToBeUpdatedList.Any())
							{
								ParentTemplateEditor.SendElementsForUpdate(Original, elementsToBeUpdatedList);
							}

							ParentTemplateEditor.Owner.IsSelected = true;
						}

						#endregion Question to user for update the older template in Parent
					}
				}
			}
			// Tools is null if loading never reached Registry, and then Closed is not raised
			// either.
			if (Tools == null)
			{
				return;
			}

			Tools.Collection.OfType<IEditorTool>().ToList().ForEach(t => t.OnEditorClose());

			if (Closed != null)
			{
				Closed(this, new EventArgs());
			}
		}

		/// <summary>
		/// Replaces the target previous version in GraphIncludeViewModel,GraphNestedViewModel and GraphInterface with latest version
		/// </summary>
		/// <param name="templateBeforeSaveIdentifier">Older template identifier</param>
		/// <param name="templateBeforeSaveVersion">Older template version</param>
		/// <param name="original">New template saved</param>
		/// <param name="elementsToBeUpdatedList">Elements to be updated</param>
		public void UpdateElementsForChildTemplateUpdate(string templateBeforeSaveIdentifier, System.Version templateBeforeSaveVersion, BaseTemplate original, out IEnumerable<IViewModel> elementsToBeUpdatedList)
		{
			// Which parent elements are matched depends on whether the saved child is an Interface
			// and whether this parent itself is one.
			bool isTemplateInterface = original is Interface;
			elementsToBeUpdatedList = Enumerable.Empty<IViewModel>();

			#region CASE: NON -INTERFACE TYPE TARGETTTEMPLATE
			if (!isTemplateInterface)
			{
				//CASE 1.1 => GraphIncludeViewModel AND GraphBaseViewModel
				IEnumerable<GraphIncludeViewModel> allIncludedViewModels
					= Graph.Elements.OfType<GraphIncludeViewModel>().Where(e => e.Target.Identifier == templateBeforeSaveIdentifier
																				&& e.Target.Version == templateBeforeSaveVersion);

				elementsToBeUpdatedList = allIncludedViewModels;
			}
			#endregion CASE: NON -INTERFACE TYPE TARGETTTEMPLATE

			#region CASE: INTERFACE TYPE TARGETTTEMPLATE		

			else
			{
				//Case 1= Interface IN A Composite Template
				if (Original is Interface)
				{
					//CASE 2.1 => GraphNestedte VIEW_MODEL (Abstract class for GraphIncludeViewModel and Interface) => Only Consumers
					var allNestedViewModels = Graph.Factories
												.GetEntitiesViewModel()
												.OfType<GraphNestedViewModel>();

					List<IViewModel> tempListNestedViewModels = new List<IViewModel>();
					foreach (var singleIncludedViewModelItem in allNestedViewModels.Where(e => e.Model.Target.Role == RoleType.Consumer
																							&& e.Model.Target.Interface.Identifier == templateBeforeSaveIdentifier
																							&& e.Model.Target.Interface.Version	== templateBeforeSaveVersion))
					{
						tempListNestedViewModels.Add(singleIncludedViewModelItem);
					}
					elementsToBeUpdatedList = tempListNestedViewModels;
				}

				//Case 2= Interface In A NONCompositeTemplate 
				else
				{
					//CASE 3.1 => GraphIncludePortViewModel with     
					var allIncludedPortViewModel = Graph.Elements.OfType<GraphIncludedPortViewModel>().Where(e => e.Model.Interface.Identifier == templateBeforeSaveIdentifier
																													&& e.Model.Interface.Version == templateBeforeSaveVersion);

					elementsToBeUpdatedList = allIncludedPortViewModel;

					#region extra logic for port
					var includePortViewModel = elementsToBeUpdatedList.FirstOrDefault();

					// Only the first match is checked. If it is an extended port, the whole list
					// is cleared to null, so no update is offered.
					if (includePortViewModel is GraphExtendedPortViewModel)
					{
						// filter IncludePorts added
						elementsToBeUpdatedList = null;
					}
					#endregion extra logic for port

				}
			}
			#endregion CASE: INTERFACE TYPE TARGETTTEMPLATE
		}

		/// <summary>
		/// Helper method to send the elements for an update the Port
		/// </summary>
		/// <param name="original">Latest aggregate version</param>
		/// <param name="elementsToBeUpdatedList">targetTemplate's previous aggregate model's edges with Port.</param>
		private void SendElementsForUpdate(BaseTemplate original, IEnumerable<IViewModel> elementsToBeUpdatedList)
		{
			// only for target templates having previous version
			if (elementsToBeUpdatedList != null && elementsToBeUpdatedList.Any())
			{
				(this.Context as BaseTemplateEditorContext)?.UpdateElements(elementsToBeUpdatedList.Select(item => item).ToList(), original, RoleType.Consumer, true);
			}
		}

		#endregion MENU ACTIONS

		#region __EXTENSIONS__

		/// <summary>
		/// Adds the template editor extensions to the static extension set.
		/// </summary>
		/// <returns>List of all the editor template type extensions.</returns>
		public override IEnumerable<IClientExtension> Extensions()
		{
			var specials = new List<IClientExtension>();

			specials.AddRange(base.Extensions());
			specials.AddRange(TemplatizationContext.SharedExtensions);

			return specials;
		}

		#endregion __EXTENSIONS__

		#region CleanUp
		protected override void CleanUpmanagedResources()
		{
			Helper.CleanCommands(MenuCommands.ToList());
			Helper.CleanCommands(InspectMenuCommands.ToList());

			if (Tools != null)
			{
				Tools.Dispose();
			}

			if (Graph != null)
			{
				Graph.Dispose();
			}

			if (SearchTool != null)
			{
				SearchTool.Dispose();
			}

			MouseBindingCommand = null;

			if (AggregateViewModel != null)
			{
				AggregateViewModel.Dispose();
			}

			if (Aggregate != null)
			{
				Aggregate.PropertyChanged -= AggregatePropertyChanged;
			}

			if (Owner != null)
			{
				Owner.Closing -= Closing;
				Owner.Activated -= Activated;

				// We do not complain about garbage being left behind
				FrameClosing = true;
			}

			// The context is disposed after the Owner handlers are removed, then base cleanup
			// runs. The work frame count is decremented last, matching the AddWorkFrame call in
			// the constructor.
			BaseTemplateEditorContext.Dispose();

			base.CleanUpmanagedResources();

			GarbageCollectionHelper.RemoveWorkFrame();
		}

		#endregion
		/// <summary>
		/// When the owner frame is activated and not selected, the graph gets the focus
		/// </summary>
		private void Activated(object sender, EventArgs e)
		{
			if (!Owner.IsSelected)
			{
				if (Graph != null)
				{
					// Focus is queued at background priority so it runs after the activation has
					// been processed.
					DispatchHelper.DispatcherQueueBackground(new Action(() => Graph.Binder.Focus()));
				}
			}

			OnActivatedHandler?.Invoke(this, new EventArgs());
		}

		public void Focus(params object[] parameters)
		{
			object target = parameters.FirstOrDefault(v => v is EditorMode);

			if (target == null)
			{
				return;
			}

			var mode = (EditorMode)target;

			// Focus can only switch the editor into edit mode; it never switches it back to
			// read-only.
			if ((Mode != mode) && (mode == EditorMode.Edit))
			{
				ChangeEditorMode(mode);
			}
		}

		/// <summary>
		///  Called after first layout happectually if you need to do something outside of the constructor, 
		/// this event is thrown after the layout is over when the objects have their sizes defined<para/>
		/// Check BaseDisplayEditor for a usage.<para>Override this method if you need to do something else after the layout is over</para>
		/// </summary>
		protected internal virtual void FirstLayoutExecuted()
		{
		}

		/// <summary>
		/// Used to print the editor view/graph.
		/// </summary>
		/// <param name="action"> Specifies the action as Preview or Print</param>
		public void Print(string action)
		{
			EditorModePrintHandler?.Invoke(this, new PrintEventArgs { Action = action });
		}

		public bool CanUndo()
		{
			// Probably undoable. Checks with domain. "() as" Is required by the layered architecture
            var result = (Owner.DomainObjectService.ExecuteQuery(new CanUndo()).Result as ResultObject<object>);

			// A missing or non-object result counts as "cannot undo".
			return (result != null) && ((bool)result.Result);
		}

		public bool CanRedo()
		{
            // Probably redoable. Checks with domain. "() as" Is required by the layered architecture
            var result = (Owner.DomainObjectService.ExecuteQuery(new CanRedo()).Result as ResultObject<object>);

			return (result != null) && ((bool)result.Result);
		}

		public IList<Type> KnownInputCommandEventSourcesToIgnore()
		{
			return new List<Type> { typeof(System.Windows.Controls.TextBox) };
		}

		/// <summary>
		/// Refreshes the undo/redo menu commands when the undo/redo state of this frame changes.
		/// </summary>
		/// <param name="message">provides the type of action</param>
		public override void Notify(NotificationItemBase message)
		{
			// Ignores undo/redo notifications from other frames. The notification can arrive off
			// the UI thread.
			if (message is UndoRedoChanged undoRedoChanged && undoRedoChanged.FrameId == Owner.FrameId)
			{
				// Category 36 marks the undo/redo entries. They are rebuilt so their can-execute
				// and visibility states are re-evaluated.
				var itemstobeRemoved = MenuCommands.Where(item => (item as ClientCommand).UserCommand.DisplayCategory == 36).ToList();

				Application.Current.Dispatcher.Invoke((Action)(() =>
				{
					var itemsToBeAdded = new List<IContextMenuCommand> { };
					// Example: two rebuilt entries are inserted at indexes 2 and 3 with
					// DisplayOrder 31 and 32, below the two fixed items.
					var displayOrderIndex = 2; // starting from 2 as Undo and Redo at the top of those items which are fixed
					var sortingOrder = 31; // Undo/redo should be after the normal items

					foreach (var item in itemstobeRemoved)
					{
						var graphContextMenuCommand = new ClientCommand((item as ClientCommand).UserCommand, this);
						graphContextMenuCommand.UserCommand.ValidateCanExecute();
						graphContextMenuCommand.UserCommand.ValidateVisibility();
						graphContextMenuCommand.UserCommand.DisplayCategory = 36;
						graphContextMenuCommand.UserCommand.DisplayOrder = sortingOrder;
						graphContextMenuCommand.ToolTip = graphContextMenuCommand.UserCommand.AdditionalInfo;
						sortingOrder += 1;
						itemsToBeAdded.Add(graphContextMenuCommand);
					}
					MenuCommands.RemoveRange(itemstobeRemoved);
					Helper.CleanCommands(itemstobeRemoved);
					
					itemsToBeAdded.Where(item => (item as ClientCommand).UserCommand.DisplayName == TextResources.Redo).ToList().ForEach(item =>  item.HasSeparator = true);

					foreach (var item in itemsToBeAdded)
					{
						MenuCommands.Insert(displayOrderIndex, item);
						displayOrderIndex++;
					}
				}));
			}
		}

		public void ClearGraphBindingSelections()
		{
			if (traversedSelections == null)
			{
				traversedSelections = new List<IGraphicalSelection>();
			}

			ClearSelectionFromStack();

			if (traversedSelections != null)
			{
				traversedSelections.Clear();
			}
		}

		private void ClearSelectionFromStack()
		{
			// Deselects the first graphical selection, then recurses. Deselecting is assumed to
			// remove it from SelectionStack. If it does not, the traversed list stops the
			// recursion.
			if(SelectionStack.OfType<IGraphicalSelection>().Any())
			{ 
				var selection = SelectionStack.OfType<IGraphicalSelection>().First();
			
				if (!traversedSelections.Contains(selection))
				{
					traversedSelections.Add(selection);
					selection.IsSelected = false;
					ClearSelectionFromStack();
				}
			}
		}

		/// <summary>
		/// Initiate the navigation to parent template
		/// </summary>
		public void NavigateToParent()
		{
			ParentTemplateEditor.Owner.IsSelected = true;
			var templateView = ParentTemplateEditor.Graph.Elements.OfType<GraphIncludeViewModel>()
													 .FirstOrDefault(e => e.Target.Identifier.Equals(Original.Identifier));
			// Nothing is searched if the parent graph has no include of this template.
			if (templateView != null)
			{
				ParentTemplateEditor.Context.Search(templateView.Model);
			}
		}
	}
}
