using System.Xml;

namespace JaldeMex.ProcessExpert.FoundationUtils.Configuration
{
    /// <summary>
    /// Read access to the program's XML configuration (see <see cref="ConfigurationFile"/>).
    /// </summary>
    public interface IConfiguration
    {
        string XmlConfigFile { get; }
        void Reset();
        XmlNode GetNode(string path);
        string GetAttributeValue(string path, string attribute);
        string GetParameterValue(string path, string name);
        string GetParameterValue(string path, string name, string defaultValue);
        string GetParameterValuePath(string path, string name);
        string GetParameterValuePath(string path, string name, string defaultValue);
        int GetParameterValueInt(string path, string name);
        int GetParameterValueInt(string path, string name, int defaultValue);
        bool TryGetParameterValue(string path, string name, out string value);
        string Evaluate(string value);
    }

    /// <summary>
    /// The program's configuration read as it is, without making it the process's active
    /// configuration.
    /// </summary>
    public class ReadOnlyConfiguration : ConfigurationFile
    {
        public ReadOnlyConfiguration()
            : base(false)
        {
        }
    }
}
