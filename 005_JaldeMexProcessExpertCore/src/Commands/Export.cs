/*
 * Writes the command's Target and each item of AllTargets into one XML file in the temporary
 * folder and returns that file's name. Execute opens a SimpleFormatter carrying an Attributes
 * option, writes an Operation value, then lets each object write itself through IExportable.
 * CanExecute checks only Target.
 */
namespace JaldeMex.ProcessExpert.Core.Commands
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
    #endregion

    /// <summary>
    /// Provide a command to create a xml file to export certain objects.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1724:TypeNamesShouldNotMatchNamespaces",
        Justification = "To reduce the conflicts between namespace and Type Export.")]
    public class Export : StaticMultitargetCommand
    {
        public override Result Execute()
        {
            // A random name plus ".xml" keeps parallel exports apart; only the name, not the full
            // path, goes back to the caller.
            string fileName = string.Format(CultureInfo.InvariantCulture, "{0}.xml", Path.GetRandomFileName());
            string filePath = Path.Combine(Folders.Temporary, fileName);

            // A dictionary is created that will be an attribute at the begining of the xml file.
            var attributes = new Dictionary<string, string>{ { "Version", "4.1.something" } };
            var options = new OptionCollection
            {
                { "Attributes", attributes }
            };

            // Disposing the formatter closes the file before its name is returned.
            using (var formatter = SimpleFormatter.OpenWrite(filePath, options))
            {
                formatter.SetValue("Operation", "Export");

                // A null Target is skipped; a non-null one that is not IExportable makes the cast
                // throw.
                if (this.Target != null)
                {
                    ((IExportable)this.Target).Export(formatter);
                }

                // A null AllTargets gives an empty loop, but a non-null value that is not a
                // List<object> makes the cast throw.
                foreach (var target in (List<object>)this.AllTargets ?? Enumerable.Empty<object>())
                {
                    ((IExportable)target).Export(formatter);
                }
            }

            return new ResultObject<string>
            {
                Result = fileName,
                IsSuccess = true
            };
        }

        public override bool CanExecute()
        {
            string cannotReason;
            var exportable = this.Target as IExportable;
            if (exportable == null)
            {
                this.ReasonIfDisabled = "The target cannot be exported.";
                return false;
            }

            // ReasonIfDisabled takes whatever CanExport sets, even when the result is true.
            bool isEnabled = exportable.CanExport(out cannotReason);
            this.ReasonIfDisabled = cannotReason;

            return isEnabled;
        }

        public override void Initialize()
        {
        }
    }
}
