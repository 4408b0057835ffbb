/*
 * Turns one ImportSummary into a row of display strings. The constructor stores the entity label
 * and formats each of the six counts as text, and the properties can then only be read from
 * outside the class.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.Instantiation.Transient;


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    public class ImportSummaryViewModel
    {
        public string ApplicationEntity 
        {
            get;
            private set;
        }

        public string Created
        {
            get;
            private set;
        }
        
        public string Updated
        {
            get;
            private set;
        }

        public string Deleted
        {
            get;
            private set;
        }

        public string Skipped
        {
            get;
            private set;
        }

        public string Warnings
        {
            get;
            private set;
        }

        public string Failed
        {
            get;
            private set;
        }

        

        /// <summary>
        /// A null summary throws at the first count read. The entity name is stored as given,
        /// including null.
        /// </summary>
        public ImportSummaryViewModel(ImportSummary summary, string applicationEntityName )
        {
            ApplicationEntity = applicationEntityName; 
            // Counts are formatted with the culture active when the row is built, so a later
            // culture change does not alter these strings.
            Created = summary.Created.ToString(CultureInfo.CurrentCulture);
            Deleted = summary.Deleted.ToString(CultureInfo.CurrentCulture);
            Updated = summary.Updated.ToString(CultureInfo.CurrentCulture);
            Skipped = summary.Skipped.ToString(CultureInfo.CurrentCulture);
            Warnings = summary.Warnings.ToString(CultureInfo.CurrentCulture);
            Failed = summary.Failed.ToString(CultureInfo.CurrentCulture);
        }


    }
}
