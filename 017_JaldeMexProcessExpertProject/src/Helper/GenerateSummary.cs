/*
 * Counts generate outcomes per GenerateResult value. It reports the sum as Total and formats all
 * four counts in a fixed order for audit messages.
 */
namespace JaldeMex.ProcessExpert.Project.Helper
{
    using System;
    using System.Globalization;

    public class GenerateSummary
    {
        public int Successful { get; set; }

        public int Failed { get; set; }

        public int UpToDate { get; set; }

        public int Skipped { get; set; }

        /// <summary>
        /// Computed on each read, so it also reflects counters that were assigned directly.
        /// </summary>
        public int Total
        {
            get { return Successful + Failed + UpToDate + Skipped; }
        }

        /// <summary>
        /// Adds one to the matching counter. A value outside the four known results throws
        /// ArgumentOutOfRangeException naming "result".
        /// </summary>
        public void AddResult(GenerateResult result)
        {
            switch (result)
            {
                case GenerateResult.Successful:
                    Successful++;
                    break;
                case GenerateResult.Failed:
                    Failed++;
                    break;
                case GenerateResult.UpToDate:
                    UpToDate++;
                    break;
                case GenerateResult.Skipped:
                    Skipped++;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("result");
            }
        }

        /// <summary>
        /// Example: "2 successful, 1 failed, 0 up-to-date, 0 skipped".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "{0} successful, {1} failed, {2} up-to-date, {3} skipped",
                Successful, Failed, UpToDate, Skipped);
        }
    }
}
