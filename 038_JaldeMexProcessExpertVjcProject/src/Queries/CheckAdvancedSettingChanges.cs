namespace JaldeMex.ProcessExpert.Vjc.Project.Queries
{
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;

    /// <summary>
    /// Class for changed settings consts.
    /// </summary>
    public class CheckAdvancedSettingChanges : QueryInfo
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>returns execution result</returns>
        public override Result Execute()
        {
            // A target not implementing ISettings throws InvalidCastException.
            ISettings consts = (ISettings)this.Target;

            return new ResultValue<bool> { Result = consts.IsProjectSettingsModified(), IsSuccess = true };
        }
    }
}
