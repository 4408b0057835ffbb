using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    /// <summary>
    /// Gets the system settings for the system GetSystemSettings query
    /// </summary>
    public class GetSystemSettings : QueryInfo
    {
        /// <summary>
        /// Performs the actual legwork of the query.
        /// </summary>
        /// <returns>
        /// ResultObject with SystemSettingData.
        /// </returns>
        public override Result Execute()
        {
            // Target is used as a database name, so it must be a string; the view lock is taken
            // before the settings are read.
            Domain.ViewLockForSystemSettings(Target);
            var result = new ResultObject<SystemSettings>();
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope((string)Target, SvcExecutionContext.Current.Info).ExecuteRequest(
                () =>
                {
                    SystemSettings ss = SvcExecutionContext.Current.DataProvider.First<SystemSettings>();
                    // With no settings row, IsSuccess stays false and Result stays null.
                    if (ss != null)
                    {
                        result.IsSuccess = true;
                        result.Result = ss;
                    }
                });
            return result;
        }
    }
}
