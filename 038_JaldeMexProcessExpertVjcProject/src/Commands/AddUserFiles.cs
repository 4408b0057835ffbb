using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.Helper;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command for adding link for user specified data.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class AddUserFiles : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the identifier of the file
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        [DataMember]
        public string Filepath { get; set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>Result object of the execute</returns>
        public override Result Execute()
        {
            VjcProject target = (VjcProject)this.Target;

            // The transaction records the creation against the project path, and only the Complete
            // flag set below marks it as finished when it is disposed.
            using (TransactionRecord transaction = new TransactionRecord("Create", target.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "User Files"), target.EntityType))
            {
                // If AddUserFiles throws, Complete stays false, so the transaction is disposed
                // without being marked complete.
                target.AddUserFiles(Identifier, Filepath);
                transaction.Complete = true;
                return new Result { IsSuccess = true };
            }
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            this.IsEnabled = true;
        }
    }
}
