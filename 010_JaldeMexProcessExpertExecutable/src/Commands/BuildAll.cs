/*
 * Builds an executable together with everything it needs. The build runs under modification locks
 * on the executable and on its parent's target project. The result then becomes the executable's
 * validity status. A build or abort failure updates state and is rethrown to the caller.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class BuildAll : Command
	{
		/// <summary>
		/// Assumes Target is both an INotifier and an Executable. The message joins the display
		/// name and the entity, for example "BuildAll" and entity "X" give "BuildAll X".
		/// </summary>
		protected override TransientNotification Notification
		{
			get
			{
				INotifier notifier = (INotifier)Target;
				string notificationEntity = (Target as Executable).NotificationEntity;
				return new TransientNotification(
					this.DisplayName,
					notifier.EntityFullPath,
					string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.DisplayName, notificationEntity),
					notifier.EntityType,
					true);
			}
		}

		/// <summary>
		/// The executable is locked before the project, then BuildAll runs. A successful result is
		/// stored with SetValidityStatus. Any exception type other than the two caught below leaves
		/// the validity status untouched.
		/// </summary>
		protected override FoundationEssentials.DataContracts.Result ExecuteResult()
		{
			Executable executable = Target as Executable;
			BuildResult result = new BuildResult();

			try
			{
				executable.LockForModification(executable.Identifier);
				executable.Parent.TargetProject.LockForModification(executable.Parent.TargetProject.Identifier);
				result = executable.BuildAll();
				executable.SetValidityStatus(result);
			}
			catch (BuildException)
			{
				// Records the failed build as an error state before the exception goes on to the
				// caller.
				executable.SetErrorValidity();
				throw;
			}
			catch (AbortException)
			{
				// Generated files are removed on abort only for the lite product. Other products
				// keep them.
				if(BrandingResourceMapper.IsInstalledProductLite)
				{
					executable?.CleanupGeneratedFilesOnAbort();
				}
				throw;
			}

			return result;
		}

		public override bool CanExecute()
		{
			string reason;
			bool canBuildAll = ((IBuildable)Target).CanBuildAll(out reason);
			// Copies the reason so a disabled command can tell the user why.
			ReasonIfDisabled = reason;
			return canBuildAll;
		}

		public override void Initialize()
		{
			this.DisplayName = "BuildAll";
		}
	}
}
