/*
 * Answers server feedback requests in the topology explorer by showing modal dialogs and posting a
 * reply back. The template conflict, template browser and network selection handlers run
 * synchronously on the UI dispatcher. Each builds a reply carrying the feedback's RequestGuid and
 * shows a dialog that blocks all windows. The reply is marked confirmed only on OK, and it is
 * posted through the frame's DomainObjectService whether or not the user confirmed. Network
 * selection also asks the user to confirm when a changed network is still in use.
 * CreatePhysicalConnectionHelper runs a server command whose feedback flows back into the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using JaldeMex.ProcessExpert.Controls.PasswordBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Views;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Templatization.Queries;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    using TemplateSelection = JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Views.TemplateSelection;
    using Application = System.Windows.Application;

	public static class CommandProcessing
	{
		/// <summary>
		/// The view model must be an ExplorerNodeViewModel, because the cast throws
		/// InvalidCastException otherwise. The reply is posted inside the using block even on
		/// cancel, so the request identified by RequestGuid still gets an answer.
		/// </summary>
		public static void ConflictTemplateProcessing(IViewModel viewModel, TemplateSelectionFeedback selectionFeedback, string dialogFirstColumnHeader, string dialogSecondColumnHeader)
		{
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				ExplorerNodeViewModel explorerNodeViewModel = (ExplorerNodeViewModel)viewModel;

				TemplateSelectionReply selectionReply = new TemplateSelectionReply
				{
					RequestGuid = selectionFeedback.RequestGuid
				};
				using (var templateSelectionViewModel = new TemplateSelectionViewModel(new FeedbackRequestContext(viewModel.Frame, selectionFeedback.RequestGuid), dialogFirstColumnHeader, dialogSecondColumnHeader, selectionFeedback.SelectionItems))
				{
					var templateSelectionView = new TemplateSelection
					{
						DataContext = templateSelectionViewModel,
						Title = string.Format(CultureInfo.CurrentCulture, TextResources.TemplateSelectionTitle,
																	explorerNodeViewModel.Identifier),
						IconPath =
							new Path { Data = viewModel.Frame.GetNamedResource(explorerNodeViewModel.IconResourceKey) as Geometry }
					};

					// Any result other than OK leaves Confirmed and SelectedItems as the
					// initializer set them.
					if (viewModel.ShowDialogBlockingAll(templateSelectionView) == MessageBoxResult.OK)
					{
						selectionReply.Confirmed = true;
						// The DataContext is the same templateSelectionViewModel. ToList takes a
						// snapshot of the selections before the view model is disposed at the end
						// of the using block.
						selectionReply.SelectedItems =
							((TemplateSelectionViewModel)templateSelectionView.DataContext).Selections.ToList();
					}
					viewModel.Frame.DomainObjectService.PostFeedback(selectionReply);
				}
			}));
		}

		/// <summary>
		/// Unlike the other handlers, this one does not switch to the dispatcher itself. It maps
		/// each SafetyPasswordInfo, in order, to one EntityPasswordInfo and passes the list to the
		/// shared multi-password dialog helper.
		/// </summary>
		public static void ValidatePasswords(IViewModel viewModel, GetSafetyPasswordsFeedback verifyPasswordsFeedback)
		{
			ExplorerNodeViewModel explorerNodeViewModel = (ExplorerNodeViewModel)viewModel;
			List<EntityPasswordInfo> safetyEntitiesPasswordVerification = new List<EntityPasswordInfo>();
			foreach (SafetyPasswordInfo safetyEntityPasswordInfo in verifyPasswordsFeedback.SafetyProjectPasswordInfos)
			{
				EntityPasswordInfo entityPasswordInfo = new EntityPasswordInfo
				{
					Identifier = safetyEntityPasswordInfo.EntityIdentifier,
					IsPasswordVerified = safetyEntityPasswordInfo.IsPasswordVerificationSuccess
				};
				// A null or empty password is not copied, so that entry keeps its default
				// Password.
				if (!string.IsNullOrEmpty(safetyEntityPasswordInfo.EntityPassword))
				{
					entityPasswordInfo.Password = safetyEntityPasswordInfo.EntityPassword;
				}
				safetyEntitiesPasswordVerification.Add(entityPasswordInfo);
			}
			VerifyMultiplePasswordsHelper.ShowVerifyMultiplePasswordDialog(explorerNodeViewModel,
				new FeedbackRequestContext(explorerNodeViewModel.Frame, verifyPasswordsFeedback.RequestGuid), safetyEntitiesPasswordVerification, verifyPasswordsFeedback, explorerNodeViewModel.Identifier);
		}

		/// <summary>
		/// Works for any IViewModel with no cast; the icon key comes from FindiconResourceKey. The
		/// column headers are fixed literals rather than resources.
		/// </summary>
		public static void ProcessNetworkSelection(IViewModel viewModel, NetworkSelectionFeedback networkSelectionFeedback)
		{
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				NetworkSelectionReply selectionReply = new NetworkSelectionReply
				{
					RequestGuid = networkSelectionFeedback.RequestGuid
				};
				string iconResourceKey = FindiconResourceKey(viewModel); 
				var ethernetDeviceInfoList = new List<EthernetDeviceInfo>();
				// Each selection item gets its own NetworkSelectionViewModel. The reply is later
				// built from this list, not from the original items.
				var communicationModulesList = networkSelectionFeedback.SelectionItems.Select(item => new NetworkSelectionViewModel(item)).ToList();
				using (var networkSelectionViewModel =
					new NetworkSelectionsViewModel(new FeedbackRequestContext(viewModel.Frame, networkSelectionFeedback.RequestGuid), "Communication Module", "Allowed Network(s)", communicationModulesList))
				{
					// Grid entities store their icon resource as a ready Path. Other view models
					// store it as a Geometry, which is wrapped in a new Path. A resource of the
					// wrong type becomes null through "as".
					var networkSelectionView = new NetworkSelection
					{
						DataContext = networkSelectionViewModel,
						Title = string.Format(CultureInfo.CurrentCulture, TopologyTextResources.NetworkSelectTitle, networkSelectionFeedback.Identifier),
						IconPath = viewModel is GridEntityViewModel
											? viewModel.Frame.GetNamedResource(iconResourceKey) as Path
											: new Path {Data = viewModel.Frame.GetNamedResource(iconResourceKey) as Geometry}
					};

					// Confirmed is set only when three things hold: the dialog returned OK, the
					// user changed a network, and IsNetworkSelected did not reject the change. In
					// every other case the reply goes out unconfirmed.
					if (viewModel.ShowDialogBlockingAll(networkSelectionView) == MessageBoxResult.OK)
					{
						if (networkSelectionViewModel.IsNetworkSelectionChanged)
						{
							bool isNetworkSelected = IsNetworkSelected(viewModel, networkSelectionViewModel);
							if (isNetworkSelected)
							{
								selectionReply.Confirmed = true;
								// Every module in the list is included, not only the changed ones.
								// Each Model is cast to EthernetDeviceInfo, which throws if a
								// Model is another type.
								ethernetDeviceInfoList.AddRange(communicationModulesList.Select(networkSelectionViewModel1 => (EthernetDeviceInfo) networkSelectionViewModel1.Model));
								selectionReply.SelectedItems = ethernetDeviceInfoList;
							}
						}
					}
				}
				// Posted after the dialog view model is disposed, on every path that completes
				// normally.
				viewModel.Frame.DomainObjectService.PostFeedback(selectionReply);
			}));
		}

		/// <summary>
		/// Returns true unless a confirmation dialog was shown and ShowMessageDialog returned
		/// false. Device IO roots are checked before station nodes. Any other view model type
		/// returns true without building a message.
		/// </summary>
		private static bool IsNetworkSelected(IViewModel viewModel,NetworkSelectionsViewModel networkSelectionsViewModel)
		{
			bool returnValue = true;
			var deviceIoRootViewModel = viewModel as DeviceIoRootViewModel;
			var stationNodeViewModel = viewModel as StationNodeViewModel;
			var sb = new StringBuilder();
			if (deviceIoRootViewModel != null)
			{
				sb.Append(deviceIoRootViewModel.CommunicationMessageFormatter.GetDeviceIoCommunicationMappingUsageMessage(deviceIoRootViewModel));
				sb.Append(deviceIoRootViewModel.CommunicationMessageFormatter.GetDeviceIoHardwareMappingUsageMessage(deviceIoRootViewModel));
				deviceIoRootViewModel.CommunicationMessageFormatter.AppendPhysicalConnectionMessage(sb, deviceIoRootViewModel.Identifier);
				// The dialog appears only when at least one usage or connection message was built.
				// An empty builder means there is nothing to confirm, so the result stays true.
				if (!string.IsNullOrEmpty(sb.ToString()))
				{
					returnValue = deviceIoRootViewModel.CommunicationMessageFormatter.ShowMessageDialog(viewModel,
							string.Format(CultureInfo.CurrentCulture, TopologyTextResources.PhysicalConnectionConfirmationTitle, deviceIoRootViewModel.Identifier),
							string.Format(CultureInfo.CurrentCulture, TopologyTextResources.PhysicalConnectionConfirmationMessage, sb));
				}
			} 
			else if (stationNodeViewModel != null)
			{
				IEnumerable<NetworkSelectionViewModel> networkSelectionViewModelList = networkSelectionsViewModel.NetworkSelectionViewModelList;
				// Only the station branch uses the dialog's per-module NetworkChange flags. The
				// device IO branch builds its messages from the view model alone.
				sb.Append(GetStationNodeCommunicationMappingUsageMessage((StationNode)stationNodeViewModel.Model, stationNodeViewModel, networkSelectionViewModelList));
				stationNodeViewModel.CommunicationMessageFormatter.AppendPhysicalConnectionMessage(sb,stationNodeViewModel.Identifier);
				if (!string.IsNullOrEmpty(sb.ToString()))
				{
					returnValue = stationNodeViewModel.CommunicationMessageFormatter.ShowMessageDialog(viewModel,
							string.Format(CultureInfo.CurrentCulture, TopologyTextResources.PhysicalConnectionConfirmationTitle, stationNodeViewModel.Identifier),
							string.Format(CultureInfo.CurrentCulture, TopologyTextResources.PhysicalConnectionConfirmationMessage, sb));
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Grid entities are checked first. A view model that is neither a grid entity nor an
		/// explorer node yields an empty key.
		/// </summary>
		private static string FindiconResourceKey(IViewModel viewModel)
		{
			string iconResourceKey = string.Empty;

			var gridEntityViewModel = viewModel as GridEntityViewModel;
			if (gridEntityViewModel != null)
			{
				var gridEntityViewModelBase = gridEntityViewModel;
				iconResourceKey = gridEntityViewModelBase.IconResourceKey;
			}
			else
			{
				var explorerNodeViewModel = viewModel as ExplorerNodeViewModel;
				if (explorerNodeViewModel != null)
				{
					var nodeViewModel = explorerNodeViewModel;
					iconResourceKey = nodeViewModel.IconResourceKey;
				}
			}

			return iconResourceKey;
		}
		
		/// <summary>
		/// Only the first SelectionItems entry's Templates are offered, so an empty SelectionItems
		/// throws. Unlike ConflictTemplateProcessing, the icon is looked up in application
		/// resources rather than through the frame.
		/// </summary>
		public static void BrowserSelectTemplateProcessing(IViewModel viewModel, TemplateSelectionFeedback selectionFeedback, string hardwareFamily)
		{
			Application.Current.Dispatcher.Invoke(new Action(() =>
			{
				ExplorerNodeViewModel explorerNodeViewModel = (ExplorerNodeViewModel)viewModel;

				TemplateSelectionReply selectionReply = new TemplateSelectionReply
				{
					RequestGuid = selectionFeedback.RequestGuid
				};
				using (var modbusTemplateBrowserViewModel = new ModbusTemplateBrowserDialog(explorerNodeViewModel, selectionFeedback.RequestGuid, selectionFeedback.SelectionItems[0].Templates, hardwareFamily))
				{
					var templateBrowserView = new TemplateBrowser
					{
						DataContext = modbusTemplateBrowserViewModel,
						TitleIconVisibility = Visibility.Visible,
						IconPath =
							new Path { Data = Application.Current.TryFindResource(explorerNodeViewModel.IconResourceKey) as Geometry }
					};
					// The browser is filled with data from the root query before the dialog opens,
					// so the user sees content at once.
					modbusTemplateBrowserViewModel.ModbusTemplateBrowser.LoadData(new GetRoot(), "TopologyTemplateBrowser");

					if (viewModel.ShowDialogBlockingAll(templateBrowserView) == MessageBoxResult.OK)
					{
						selectionReply.Confirmed = true;
						// Unlike ConflictTemplateProcessing, this assigns the dialog's Selections
						// directly, without calling ToList.
						selectionReply.SelectedItems = modbusTemplateBrowserViewModel.Selections;
					}
					viewModel.Frame.DomainObjectService.PostFeedback(selectionReply);
				}
			}));
		}


		/// <summary>
		/// Starts the server command and routes its feedback to the view model's
		/// ProcessCommandFeedback. On a fault it shows the failure reason in a message box on the
		/// dispatcher. For example, with identifier "Eth1" the caption is "Eth1: " followed by the
		/// CreatePhysicalConnection text, formatted with the invariant culture.
		/// </summary>
		public static void CreatePhysicalConnectionHelper(InteractiveViewModelBase ethernetRootEntityViewModel,string identifier,UserCommand createPhysicalConnectionCommand)
		{
			CommandInvocation commandInvocation =
					ethernetRootEntityViewModel.ExecuteServerCommand(createPhysicalConnectionCommand);
			commandInvocation.Subscribe(ethernetRootEntityViewModel.ProcessCommandFeedback);
			commandInvocation.HandleFaults(commandResult =>
						Application.Current.Dispatcher.Invoke(new Action(() =>
							ethernetRootEntityViewModel.ShowMessageBlockingAll(commandResult.ReasonForFailure,
							string.Format(CultureInfo.InvariantCulture, "{0}: {1}", identifier, TopologyTextResources.CreatePhysicalConnection),
							"Topology",
							MessageBoxButton.OK,
							MessageBoxImage.Asterisk,
							MessageBoxResult.OK))));
		}

		/// <summary>
		/// This method will iterate the modules and check whether the device is used in any project
		/// <br/> This method will return message which will be displayed to the user to confirm if he really wants to make the change
		/// </summary>
		private static string GetStationNodeCommunicationMappingUsageMessage(StationNode stationNode,ExplorerNodeViewModel viewModel, IEnumerable<NetworkSelectionViewModel> communicationModulesList)
		{
			var sb = new StringBuilder();
			// Modules whose NetworkChange is false are skipped, so an unchanged selection yields
			// an empty string.
			foreach (NetworkSelectionViewModel communicationModule in communicationModulesList)
			{
				if (communicationModule.NetworkChange)
				{
					// First throws InvalidOperationException if no NetworkInterfaceCard in the
					// station has the module's identifier.
					NetworkInterfaceCard networkInterfaceCard = stationNode.Equipments.OfType<NetworkInterfaceCard>().First(e => e.Identifier.Equals(communicationModule.DeviceIdentifier)); 
					foreach (PhysicalResource physicalResource in networkInterfaceCard.PhysicalResources)
					{
						var physicalIoUsageResult = MessageFormatter.GetUsagesResult(viewModel, physicalResource);
						// If at least one PhysicalIO is used then it is applicable for all PhysicalIO
						if (physicalIoUsageResult.IsSuccess)
						{
							MessageFormatter.AppendMessage(physicalIoUsageResult, sb,communicationModule.DeviceIdentifier);
							// At most one message is appended per card, so each changed module
							// appears once in the text.
							break;
						}
					}
				}				
			}
			return sb.ToString();
		}

	}
}
