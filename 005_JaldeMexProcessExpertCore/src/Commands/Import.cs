/*
 * Imports a file into the target object. CanExecute asks the target, as IImportable, whether
 * import is allowed and stores its reason for the disabled state. Execute opens the file at
 * Filepath for reading, passes the resulting formatter to the target's Import and returns that
 * Result unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and Type Import.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class Import : StaticTargetCommand
    {
        [DataMember]
        public string Filepath { get; set; }

        public override Result Execute()
        {
            // The using block disposes the reader whether Import returns or throws.
            using (SimpleFormatter writer = SimpleFormatter.OpenRead(Filepath))
            {
                return ((IImportable)Target).Import(writer);
            }
        }

        public override bool CanExecute()
        {
            string reason;
            bool canExecute = ((IImportable)Target).CanImport(out reason);
            ReasonIfDisabled = reason;
            return canExecute;
        }

        public override void Initialize()
        {
        }
    }
}
