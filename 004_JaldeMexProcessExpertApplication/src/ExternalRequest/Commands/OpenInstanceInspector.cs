#region Using

using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.ExternalRequest.ViewModels;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using Result = JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Inspector;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Resources;

#endregion

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.ExternalRequest.Commands
{
	/// <summary>
	/// This class is the command to open instance inspector.
	/// </summary>
	[CommandBinding(typeof(ExternalReferencesApplicationItemViewModel), CommandTriggers.Click, CommandInvokingEnvironments.Context, null, DisplayOrder = 2, DisplayCategory = 1)]
	public class OpenInstanceInspector : StaticTargetCommand
	{
		#region Public Methods

		/// <summary>
		/// This method returns a boolean value indicating if the command can execute or not.
		/// </summary>
		/// <returns>
		/// The value.
		/// </returns>
		public override bool CanExecute()
		{
			return true;
		}

		/// <summary>
		/// This method executes the command.
		/// </summary>
		/// <returns>
		/// The value.
		/// </returns> 
		public override Result Execute()
		{
			// The binding attribute ties this command to application items, so the cast matches
			// the target.
			var viewModel = (ExternalReferencesApplicationItemViewModel)Target;
			try
			{
				// The lock is taken before the dialog opens so the instance cannot change while
				// inspected.
				viewModel.Frame.DomainObjectService.ExecuteCommand(new SetViewFrameLock
				{
					Target = viewModel.Model,
					Purpose = InstantiationTextResources.InstanceInspectorLock,
					IsLockIconRequired = true
				});

				// Disposing the inspector view model when the dialog closes frees what it holds
				// before the lock is released.
				using (var inspectorViewModel = new InspectorViewModel(viewModel))
				{
					var dlg = new InspectorDialog
					{
						DataContext = inspectorViewModel,
						IconPath = (UIElement)new GraphicDesignConverter().Convert(viewModel, null, null, null),
						Title = viewModel.NameToShow + ": " + InstantiationTextResources.InstanceInspector,
						AllowDrop = false
					};

					// The dialog blocks all windows until closed, so the lock covers the whole
					// inspection.
					ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(viewModel.Frame, dlg, false);
				}
			}
			finally
			{
				// Released in finally so the lock is dropped even if opening the dialog throws.
				viewModel.Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock
				{
					Target = viewModel.Model
				});
			}

			// Success is reported whenever no exception escapes.
			return new ResultValue<bool>()
			{
				IsSuccess = true
			};
		}

		/// <summary>
		/// This method performs initialization actions requierd for the command.
		/// </summary>
		public override void Initialize()
		{
			base.DisplayName = InstantiationTextResources.InstanceInspector;
		}

		#endregion
	}
}
