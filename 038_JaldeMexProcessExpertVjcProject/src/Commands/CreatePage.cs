using System.Globalization;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create Page command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreatePage : CreateTransientBase<VjcProject, Page>
    {
        /// <summary>
        /// Determines whether this instance can the command or not
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            bool canExecute = true;
            // With a VjcProject target the base check is skipped and the command can always run;
            // any other target defers to the base check.
            if (!(Target is VjcProject))
            {
                canExecute = base.CanExecute();
            }

            return canExecute;
        }

        /// <summary>
        /// When overridden in a derived class, this method should contain
        /// logic that performs this object's function.
        /// </summary>
        /// <returns>
        /// Result of the command
        /// </returns>
        public override Result Execute()
        {
            var operationResult = new ResultObject<Page>();
            var target = Target as VjcProject;
            if (target != null)
            {
                // The project is locked before the page is created so that no other edit can
                // interleave with the creation.
                target.LockForModification(target.Identifier, string.Format(CultureInfo.InvariantCulture, "creating {0}", "Page"), true);
                VjcProject project = Target as VjcProject;
                var page = project.CreatePage();
                // CreatePage returning null is reported as a failure with no page attached to the
                // result.
                if (page == null)
                {
                    operationResult.IsSuccess = false;
                    return operationResult;
                }

                operationResult.Result = page;
                operationResult.IsSuccess = true;
            }

            // A target that is not a VjcProject returns a result with IsSuccess left at its
            // default and no page.
            return operationResult;
        }
    }
}
