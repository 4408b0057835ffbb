namespace JaldeMex.ProcessExpert.Project.Queries
{
    using System.Runtime.Serialization;
    using ProcessExpert.FoundationEssentials.DataContracts;
    using ProcessExpert.FoundationEssentials.Queries;
    using ProcessExpert.ExecutableBaseContract;

    /// <summary>
    /// GetAllBackupDataInfo class of project query
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetAllBackupDataInfo : QueryInfo
    {
        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>Returns result of command execution.</returns>
        public override Result Execute()
        {
            // IsSuccess is left at its default; the payload is the list of backup data found on
            // the project Target.
            return new ResultObjectList<BackupEngineDataInfo>
            {
                Result = new System.Collections.Generic.List<BackupEngineDataInfo>(((Project)this.Target).FindAllBackupDataInfo())
            };
        }
    }
}
