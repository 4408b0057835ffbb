using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
	public abstract class MultiCommand : StaticMultitargetCommand
	{
		/// <summary>
		/// The servicable context depends on the target
		/// </summary>
		public TopologyContext Context
		{
			get
			{
				// Same resolution order as in ImportDevicesCommand: contextualized object, then
				// view model frame, then FrameContent owner.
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
		/// IsSuccess is true when Handle completes and false when it throws, and the exception's
		/// message is then the reason for failure.
		/// </summary>
		public override Result Execute()
		{
			try
			{
				Handle();
			}
			catch (System.Exception ex)
			{
				return new Result { IsSuccess = false, ReasonForFailure = ex.Message };
			}
			return new Result { IsSuccess = true };
		}

		protected virtual void Handle()
		{
		}

		public override bool CanExecute()
		{
			return true;
		}

		public override void ValidateVisibility()
		{
			IsVisible = IsVisibleCommand();
		}

		/// <summary>
		/// Subclasses override this to hide the command; the default shows it.
		/// </summary>
		protected virtual bool IsVisibleCommand()
		{
			return true;
		}
	}
}
