/*
 * Works out which template bindings a delete request covers and asks the user to confirm the
 * deletion. Handle reads the targets in AllTargets, the connector groups selected on the editor's
 * selection stack and the edges selected in the base graph. It then calls one of the two
 * ShowConfirmation overloads, and HandleConfirmationInEditMode finishes the request or asks the
 * user itself. Confirmed bindings are collected as models in SelectedBindingsModel, and
 * DeleteConfirmed is set. Only the interface path removes anything from the graph. The private
 * selectedConnectorGroups list is filled by Handle and trimmed by later helpers, so those helpers
 * rely on Handle running first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using yWorks.Controls;
using yWorks.Graph;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	public class GraphBindingViewModelDelete
	{
		/// <summary>
		/// Selected connector groups captured by Handle. Groups that
		/// IsConnectorsOfSingleBindingSelected or RemoveExcludedConnectorGroup take out of this
		/// list are no longer collected by DeleteConnectorGroupsAndEdges.
		/// </summary>
		private List<GraphConnectorGroupViewModel> selectedConnectorGroups;

		public BaseTemplateEditorContext Context
		{
			get;
			set;
		}

		/// <summary>
		/// Objects the command was invoked on. Handle uses only the first connector and the first
		/// connector group in it, and the list must not be null when Handle runs.
		/// </summary>
		public List<object> AllTargets
		{
			get;
			set;
		}

		public List<JaldeMex.ProcessExpert.Templatization.Binding> SelectedBindingsModel
		{
			get;
			set;
		}

		/// <summary>
		/// When true, every confirmation dialog is bypassed and the selection is treated as
		/// confirmed.
		/// </summary>
		public bool SkipConfirmation
		{
			get;
			set;
		}

		/// <summary>
		/// Set to true after a Yes answer or when SkipConfirmation applies. Handle never resets it,
		/// so it stays true if the same instance is handled again.
		/// </summary>
		public bool DeleteConfirmed
		{
			get;
			private set;
		}

		public GraphBindingViewModelDelete()
		{
		}

		/// <summary>
		/// Entry point. The ShowConfirmation branches run whether or not the editor is read-only;
		/// only the later HandleConfirmationInEditMode step checks IsReadOnly.
		/// </summary>
		public void Handle()
		{
			YBaseGraph baseGraph = ((YDefaultGraphBinder)this.Context.Editor.Graph.Binder).BaseGraph;
			// Does nothing while the simplified view is shown or while there is no base graph.
			if (baseGraph != null && !baseGraph.ContentManager.IsViewSimplified)
			{
				// For an interface template, the base graph's own edge deletion handles the
				// request. SelectedBindingsModel and DeleteConfirmed are left untouched on this
				// path.
				if (this.Context.BaseTemplate is JaldeMex.ProcessExpert.Templatization.Interface)
				{
					((YDefaultGraphBinder)this.Context.Editor.Graph.Binder).BaseGraph.TryToDeleteSelectedEdges();
					return;
				}
				// A fresh list on every non-interface run, so bindings from an earlier run are not
				// carried over.
				this.SelectedBindingsModel = new List<JaldeMex.ProcessExpert.Templatization.Binding>();
				// Either of these two may be null; any further connectors or groups in AllTargets
				// are ignored here.
				GraphConnectorViewModel connector = this.GetTargetConnector();
				GraphConnectorGroupViewModel connectorGroup = this.GetTargetConnectorGroup();
				// Must be captured before the ShowConfirmation calls, because they read this list
				// and shrink it.
				this.selectedConnectorGroups = this.GetSelectedConnectorGroups();
				ISelectionModel<IEdge> selectedEdges = ((GraphControl)((YDefaultGraphBinder)this.Context.Editor.Graph.Binder).BaseGraph).Selection.SelectedEdges;
				YBaseGraphEditor baseEditor = (YBaseGraphEditor)((YDefaultGraphBinder)this.Context.Editor.Graph.Binder).BaseGraph;
				// Once any dialog has been answered, HandleConfirmationInEditMode does not ask
				// again and deletes only when the answer was Yes.
				bool confirmationShown = false;
				// Default text for the multi-item dialog. The single-binding path may replace both
				// the message and the title with binding-specific text.
				string confirmationMessage = string.Format(CultureInfo.CurrentCulture, Strings.DeleteMultipleItem, new object[0]);
				string confirmationTitle = TextResources.ActionDelete;
				// Example: three connector targets take this branch, as does one connector whose
				// parent has two selected connector items. A lone connector or a group takes the
				// next branch.
				if (this.IsMultipleConnectorsSelected(connector))
				{
					confirmationShown = this.ShowConfirmation(connector, confirmationMessage, confirmationTitle, confirmationShown);
				}
				else if (connector != null || connectorGroup != null)
				{
					confirmationShown = this.ShowConfirmation(connector, connectorGroup, confirmationMessage, confirmationTitle, confirmationShown);
				}
				// Edit mode means the base editor is not read-only. In read-only mode this step
				// adds nothing, but bindings already added by the branch above stay in the list.
				this.HandleConfirmationInEditMode(!baseEditor.IsReadOnly, confirmationMessage, confirmationTitle, confirmationShown);
			}
		}

		private GraphConnectorViewModel GetTargetConnector()
		{
			return this.AllTargets.FirstOrDefault((object t) => t is GraphConnectorViewModel) as GraphConnectorViewModel;
		}

		private GraphConnectorGroupViewModel GetTargetConnectorGroup()
		{
			return this.AllTargets.FirstOrDefault((object t) => t is GraphConnectorGroupViewModel) as GraphConnectorGroupViewModel;
		}

		/// <summary>
		/// Reads the editor's selection stack rather than AllTargets, so selected groups count even
		/// when they are not among the targets.
		/// </summary>
		private List<GraphConnectorGroupViewModel> GetSelectedConnectorGroups()
		{
			return (from x in this.Context.Editor.SelectionStack.OfType<GraphConnectorGroupViewModel>()
			where x.IsSelected
			select x).ToList<GraphConnectorGroupViewModel>();
		}

		/// <summary>
		/// Finishes the request after the ShowConfirmation branches. When confirmationShown is
		/// true, the user has already answered or confirmation was skipped, so no second dialog
		/// appears. When it is false, a dialog is shown here: a detailed one for a single selected
		/// edge, otherwise the generic multi-item one.
		/// </summary>
		private void HandleConfirmationInEditMode(bool isEditMode, string confirmationMessage, string confirmationTitle, bool confirmationShown)
		{
			if (isEditMode)
			{
				// A dialog was shown and answered No, so the method stops without collecting
				// anything.
				if (confirmationShown && !this.SkipConfirmation && !this.DeleteConfirmed)
				{
					return;
				}
				// Reached with SkipConfirmation or after a Yes. The remaining selected groups and
				// the selected edges are added to the list.
				if (this.SkipConfirmation || confirmationShown)
				{
					this.DeleteConfirmed = true;
					this.DeleteConnectorGroupsAndEdges();
					return;
				}
				// If the single edge's Tag is not a GraphBindingViewModel, no dialog appears and
				// nothing is collected.
				if (this.IsSingleGraphicalLineSelected())
				{
					if (this.ShowConfirmationDialogForSingleGraphicalLineSelected(confirmationTitle))
					{
						this.DeleteConfirmed = true;
						this.DeleteConnectorGroupsAndEdges();
						return;
					}
				}
				else if (this.GetUserConfirmation(false, confirmationMessage, confirmationTitle, null))
				{
					this.DeleteConfirmed = true;
					this.DeleteConnectorGroupsAndEdges();
				}
			}
		}

		/// <summary>
		/// Acts only when exactly one connector is effectively selected. That means one of three
		/// cases: a connector target with no selected groups, one selected group holding one
		/// connector, or two single-connector groups sharing one binding. In any other case it
		/// shows nothing and returns the incoming flag unchanged.
		/// </summary>
		private bool ShowConfirmation(GraphConnectorViewModel targetConnector, GraphConnectorGroupViewModel targetConnectorGroup, string confirmationMessage, string confirmationTitle, bool confirmationShownDefault)
		{
			bool isSingleConnectorSelected = this.IsSingleConnectorSelected(targetConnector) || this.IsConnectorsOfSingleBindingSelected();
			bool confirmationShown = confirmationShownDefault;
			if (isSingleConnectorSelected)
			{
				// A group holding exactly one connector replaces the target connector with that
				// connector.
				if (targetConnectorGroup != null && targetConnectorGroup.ConnectorGroupBindings.Count == 1)
				{
					targetConnector = targetConnectorGroup.ConnectorGroupBindings[0];
				}
				targetConnector.Parent.ConnectorExpandChecked = false;
				// Drops the selected group that contains this connector, so
				// DeleteConnectorGroupsAndEdges does not add the same binding again through the
				// group.
				this.RemoveExcludedConnectorGroup(targetConnector);
				string selectedPath = this.GetSelectedPath(targetConnector);
				// With no edges selected, the dialog names the binding and the selected path and
				// carries a detail box. With edges selected, the generic multi-item text is kept
				// and no detail is passed.
				bool emptySelection = ((GraphControl)((YDefaultGraphBinder)this.Context.Editor.Graph.Binder).BaseGraph).Selection.SelectedEdges.Count == 0;
				if (emptySelection)
				{
					confirmationMessage = string.Format(CultureInfo.CurrentCulture, TextResources.DeleteConfirmationMessage, new object[]
					{
						Strings.Binding.ToLower(CultureInfo.CurrentUICulture)
					});
					// Example: a selected path P gives a title of P, a colon, then the delete
					// action text.
					confirmationTitle = string.Format(CultureInfo.CurrentCulture, "{0}: {1}", new object[]
					{
						selectedPath,
						TextResources.ActionDelete
					});
				}
				string sourcePath = string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, new object[]
				{
					Strings.SourcePath,
					targetConnector.DestinationFullPath
				});
				string destinationPath = string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, new object[]
				{
					Strings.DestinationPath,
					targetConnector.SourceFullPath
				});
				MessageBoxDetail detailInfo = new MessageBoxDetail(new List<string>
				{
					sourcePath,
					destinationPath
				}, "IxGoToDestination", this.Context.ViewFrame);
				// Marked as shown before asking. HandleConfirmationInEditMode then treats the
				// answer as final and tells Yes from No only by DeleteConfirmed.
				confirmationShown = true;
				if (this.SkipConfirmation || this.GetUserConfirmation(emptySelection, confirmationMessage, confirmationTitle, emptySelection ? detailInfo : null))
				{
					this.DeleteConfirmed = true;
					this.SelectedBindingsModel.Add((JaldeMex.ProcessExpert.Templatization.Binding)targetConnector.BindingViewModel.Model);
				}
			}
			return confirmationShown;
		}

		/// <summary>
		/// Removes only the first selected group whose bindings contain the connector. Nothing
		/// happens when the list is null or no group matches.
		/// </summary>
		private void RemoveExcludedConnectorGroup(GraphConnectorViewModel targetConnector)
		{
			GraphConnectorGroupViewModel connectorGroup = (this.selectedConnectorGroups != null) ? this.selectedConnectorGroups.FirstOrDefault((GraphConnectorGroupViewModel group) => group.ConnectorGroupBindings.Contains(targetConnector)) : null;
			if (connectorGroup != null)
			{
				this.selectedConnectorGroups.Remove(connectorGroup);
			}
		}

		/// <summary>
		/// Returns the destination path for a destination connector and the source path otherwise.
		/// </summary>
		private string GetSelectedPath(GraphConnectorViewModel targetConnector)
		{
			if (!targetConnector.IsDestinationConnector)
			{
				return targetConnector.SourceFullPath;
			}
			return targetConnector.DestinationFullPath;
		}

		/// <summary>
		/// Handles several connectors. When AllTargets holds at most one item, the target
		/// connector's parent's selected connector items are used instead. After a Yes, or with
		/// SkipConfirmation, each connector among them has its binding model added, and
		/// non-connector items are skipped.
		/// </summary>
		private bool ShowConfirmation(GraphConnectorViewModel targetConnector, string confirmationMessage, string confirmationTitle, bool confirmationShownDefault)
		{
			bool confirmationShown = confirmationShownDefault;
			List<object> selectedConnectors = this.AllTargets;
			if (selectedConnectors.Count <= 1 && targetConnector != null)
			{
				selectedConnectors = targetConnector.Parent.SelectedConnectorItems.ToList<object>();
			}
			// Only the first item's parent has ConnectorExpandChecked cleared. An empty list skips
			// this step, but the dialog is still shown.
			if (selectedConnectors.Any<object>())
			{
				((GraphConnectorViewModel)selectedConnectors[0]).Parent.ConnectorExpandChecked = false;
			}
			confirmationShown = true;
			if (this.SkipConfirmation || this.GetUserConfirmation(false, confirmationMessage, confirmationTitle, null))
			{
				this.DeleteConfirmed = true;
				foreach (object con in selectedConnectors)
				{
					GraphConnectorViewModel connectorVm = con as GraphConnectorViewModel;
					if (connectorVm != null)
					{
						this.SelectedBindingsModel.Add((JaldeMex.ProcessExpert.Templatization.Binding)connectorVm.BindingViewModel.Model);
					}
				}
			}
			return confirmationShown;
		}

		private bool IsMultipleConnectorsSelected(GraphConnectorViewModel targetConnector)
		{
			return (this.AllTargets.Count > 1 && this.AllTargets.All((object x) => x is GraphConnectorViewModel)) || (targetConnector != null && targetConnector.Parent.SelectedConnectorItems.Count > 1);
		}

		/// <summary>
		/// Adds the binding model of every connector in each remaining selected group, then of
		/// every selected edge whose Tag is a GraphBindingViewModel. Relies on Handle having set
		/// selectedConnectorGroups.
		/// </summary>
		private void DeleteConnectorGroupsAndEdges()
		{
			foreach (GraphConnectorGroupViewModel group in this.selectedConnectorGroups)
			{
				foreach (GraphConnectorViewModel conn in group.ConnectorGroupBindings.ToList<GraphConnectorViewModel>())
				{
					this.SelectedBindingsModel.Add((JaldeMex.ProcessExpert.Templatization.Binding)conn.BindingViewModel.Model);
				}
			}
			foreach (IEdge edge in ((GraphControl)((YDefaultGraphBinder)this.Context.Editor.Graph.Binder).BaseGraph).Selection.SelectedEdges)
			{
				GraphBindingViewModel bindingViewModel = edge.Tag as GraphBindingViewModel;
				if (bindingViewModel != null)
				{
					this.SelectedBindingsModel.Add((JaldeMex.ProcessExpert.Templatization.Binding)bindingViewModel.Model);
				}
			}
		}

		private bool IsSingleConnectorSelected(GraphConnectorViewModel connectorVm)
		{
			bool isSingleConnectorSelected = false;
			// A null group list makes the nullable counts fail both tests. Example: a connector
			// with zero selected groups gives true, and one group holding two connectors gives
			// false.
			if ((connectorVm != null && ((this.selectedConnectorGroups != null) ? new int?(this.selectedConnectorGroups.Count) : null) == 0) || (((this.selectedConnectorGroups != null) ? new int?(this.selectedConnectorGroups.Count) : null) == 1 && this.selectedConnectorGroups[0].ConnectorGroupBindings.Count == 1))
			{
				isSingleConnectorSelected = true;
			}
			return isSingleConnectorSelected;
		}

		/// <summary>
		/// True only for exactly two selected groups that each hold one connector bound to the same
		/// binding view model. In that case the first group is removed from
		/// selectedConnectorGroups, so this call changes state; it runs only when
		/// IsSingleConnectorSelected is false.
		/// </summary>
		private bool IsConnectorsOfSingleBindingSelected()
		{
			bool connectorOfSingleBindingSelected = false;
			if (((this.selectedConnectorGroups != null) ? new int?(this.selectedConnectorGroups.Count) : null) == 2 && this.selectedConnectorGroups[0].ConnectorGroupBindings.Count == 1 && this.selectedConnectorGroups[1].ConnectorGroupBindings.Count == 1 && this.selectedConnectorGroups[0].ConnectorGroupBindings[0].BindingViewModel == this.selectedConnectorGroups[1].ConnectorGroupBindings[0].BindingViewModel)
			{
				connectorOfSingleBindingSelected = true;
				this.selectedConnectorGroups.RemoveAt(0);
			}
			return connectorOfSingleBindingSelected;
		}

		/// <summary>
		/// True when exactly one edge and no connector groups are selected. A null edge collection
		/// or a null group list gives false.
		/// </summary>
		private bool IsSingleGraphicalLineSelected()
		{
			bool singleGraphicalLineSelected = false;
			ISelectionModel<IEdge> selectedEdgesCollection = ((GraphControl)((YDefaultGraphBinder)this.Context.Editor.Graph.Binder).BaseGraph).Selection.SelectedEdges;
			if (((selectedEdgesCollection != null) ? new int?(selectedEdgesCollection.Count) : null) == 1)
			{
				if (((this.selectedConnectorGroups != null) ? new int?(this.selectedConnectorGroups.Count) : null) == 0)
				{
					singleGraphicalLineSelected = true;
				}
			}
			return singleGraphicalLineSelected;
		}

		/// <summary>
		/// Builds the detailed dialog for one selected edge, taking the two paths from the models
		/// behind the binding's source and destination view models. Returns false without a dialog
		/// when the edge count is not one or the Tag is not a GraphBindingViewModel.
		/// </summary>
		private bool ShowConfirmationDialogForSingleGraphicalLineSelected(string confirmationTitle)
		{
			bool userConfirmation = false;
			ISelectionModel<IEdge> selectedEdgesCollection = ((GraphControl)((YDefaultGraphBinder)this.Context.Editor.Graph.Binder).BaseGraph).Selection.SelectedEdges;
			if (selectedEdgesCollection.Count != 1)
			{
				userConfirmation = false;
			}
			else
			{
				GraphBindingViewModel bindingViewModel = selectedEdgesCollection.First<IEdge>().Tag as GraphBindingViewModel;
				if (bindingViewModel != null)
				{
					object sourceModel = (bindingViewModel.SourceViewModel as ViewModelBase).Model;
					string sourceFullPath = Helper.GetFullIdentifier(sourceModel, (JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable)sourceModel);
					object destinationModel = (bindingViewModel.DestinationViewModel as ViewModelBase).Model;
					string destinationFullPath = Helper.GetFullIdentifier(destinationModel, (JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable)destinationModel);
					string sourcePath = string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, new object[]
					{
						Strings.SourcePath,
						sourceFullPath
					});
					string destinationPath = string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, new object[]
					{
						Strings.DestinationPath,
						destinationFullPath
					});
					MessageBoxDetail detailInfo = new MessageBoxDetail(new List<string>
					{
						sourcePath,
						destinationPath
					}, "IxGoToDestination", this.Context.ViewFrame);
					string confirmationMessage = string.Format(CultureInfo.CurrentCulture, TextResources.DeleteConfirmationMessage, new object[]
					{
						Strings.Binding.ToLower(CultureInfo.CurrentUICulture)
					});
					userConfirmation = this.GetUserConfirmation(true, confirmationMessage, confirmationTitle, detailInfo);
				}
			}
			return userConfirmation;
		}

		/// <summary>
		/// Shows a blocking Yes/No question with No as the default and returns true only for Yes.
		/// singleItem picks the IxGoToDestination help topic; otherwise IxLibrary is used.
		/// </summary>
		private bool GetUserConfirmation(bool singleItem, string confirmationMessage, string confirmationTitle, object detail)
		{
			string helpTopic = "IxLibrary";
			if (singleItem)
			{
				helpTopic = "IxGoToDestination";
			}
			MessageBoxResult result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Context.ViewFrame, confirmationMessage, confirmationTitle, helpTopic, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, detail, (ResourceDictionary)null, false, double.NaN, double.NaN, false);
			return result == MessageBoxResult.Yes;
		}
	}
}
