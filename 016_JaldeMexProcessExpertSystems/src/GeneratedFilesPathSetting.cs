using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// System Settings required to save the path where the generated system files should be stored.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    [Persistible]
    public class GeneratedFilesPathSetting : SystemSettings
    {
        /// <summary>
        /// Persistent object for storing the export path to Data Base.
        /// </summary>
        [Persistent]
        private string exportPath;

        /// <summary>
        /// Gets the Export Path of the system files.
        /// </summary>
        [DataMember]
        [Persistent]
        public string ExportPath
        {
            get { return this.exportPath; }
            // The setter is private; callers change the path through CalculatedExportPath.
            private set
            {
                if (this.exportPath != value)
                {
                    var oldValue = this.exportPath;
                    this.exportPath = value;
                    this.OnModified("ExportPath", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the calculated export path based default parameters.
        /// </summary>
        /// <value>The calculated export path.</value>
        [DataMember]
        public string CalculatedExportPath
        {
            // Reading this can change the entity, because an empty path is replaced with a default
            // and OnModified is raised.
            get
            {
                // If the export path is not configured then get the default Export Path.
                if (string.IsNullOrEmpty(this.ExportPath))
                {
                    ConfigurationFile config = new ConfigurationFile();
                    // The default is the machine name, one space, then the directory of the "db"
                    // cache configuration path.
                    this.ExportPath = Helper.GetCurrentMachineName() + " " + System.IO.Path.GetDirectoryName(config.GetParameterValuePath(BrandingResourceMapper.CacheConfigSection, "db"));
                }
                return this.ExportPath;
            }
            set
            {
                // Setting null or empty here means the next read rebuilds the default path.
                this.ExportPath = value;
            }
        }
    }
}
