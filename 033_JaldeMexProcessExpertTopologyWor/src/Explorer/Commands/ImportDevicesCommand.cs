using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;
using JaldeMex.ProcessExpert.TopologyWorkArea.Pe;
using JaldeMex.ProcessExpert.TopologyWorkArea.Repository;
using JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.Configuration;
using JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.ObjectChangeObserver;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
	/// <summary>
	/// Bound to topology folders in the TopologyExplorer context menu, grouped under import with
	/// display order 2.
	/// </summary>
	[CommandBindingAttribute(typeof(TopologyFolderViewModel), CommandTriggers.Default, CommandInvokingEnvironments.UserInterface, "TopologyExplorer", true, DisplayOrder = 2, GroupType = typeof(ImportCommandGroup))]
	public class ImportDevicesCommand : StaticTargetCommand
	{
		#region IUserCommand members

		/// <summary>
		/// The servicable context depends on the target
		/// </summary>
		public TopologyContext Context
		{
			get
			{
				// Resolution order: a contextualized target supplies its own context, a view model
				// uses its frame's context, anything else is cast to FrameContent and uses its
				// owner's. A target of none of these kinds fails the cast.
				IContextualizedObject contextualizandObject = Target as IContextualizedObject;

				if (contextualizandObject == null)
				{
					if (Target is IViewModel)
					{
						return (TopologyContext)((IViewModel)Target).Frame.ContextInfo;
					}

					return (TopologyContext)((FrameContent)Target).Owner.ContextInfo;
				}

				return contextualizandObject.Context;
			}
		}

        /// <summary>
        /// Initializes the console command attributes
        /// </summary>
        public override void Initialize()
        {
            DisplayName = TextResources.Devices;
            AdditionalInfo = TextResources.ImportDevicesToolTip;
        }

        /// <summary>
        /// Validates the console command visibility
        /// This command is always visible
        /// </summary>
        public override void ValidateVisibility()
        {
            IsVisible = true;
        }

        /// <summary>
        /// Executes the command service to import devices.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
		{
			// Target is cast to TopologyFolderViewModel, the type the command is bound to; the
			// flag passed is false.
			Context.Import((TopologyFolderViewModel)Target, false);
			return new Result
			{
				IsSuccess = true
			};
		}

		/// <summary>
		/// Gets a value indicating whether devices can be imported
		/// </summary>
		/// <returns>true if devices can be imported,false otherwise</returns>
		public override bool CanExecute()
		{
			// With more than one item selected in the frame the import is refused, so it only acts
			// on a single target.
			var frameViewModel = ((IViewModel)Target).Frame.Content as FrameViewModel;
			if (frameViewModel != null && frameViewModel.SelectedItems.Count > 1)
			{
				return false;
			}

			var viewModel = Target as IViewModel;
			// A target that is not a view model is allowed; a view model is allowed only when its
			// model is the DomainRoot.
			return viewModel == null || viewModel.Model is DomainRoot;
		}

		#endregion
	}
}
