/*
 * Externalizable record of one generated element that holds its path, its class name and its key
 * as text.
 */
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    /// ExportImport record representing Base record in DIN part 6
    /// </summary>
    public class ParticipantElementRecord : IExternalizable
    {
        #region [Properties]
        public string Path { get; set; }

        public string ClassName { get; set; }

        /// <summary>
        /// This is the Variable Identifier in DIN part 6
        /// </summary>
        public string Key { get; set; }
        #endregion

        #region [Constructors]
        public ParticipantElementRecord(ElementData generateData)
        {
            Path = generateData.Path;
            ClassName = generateData.ClassName;
            // The key is written as invariant-culture text, so the stored value does not depend on
            // the current culture. The hash code keeps the key cast to int.
            Key = generateData.Key.ToString(CultureInfo.InvariantCulture);
            hashCode = (int)generateData.Key;
        }
        #endregion

        public void Write(IWriter writer)
        {
            writer.Write("Path", Path);
            writer.Write("ClassName", ClassName);
            writer.Write("Key", Key);
        }

        /// <summary>
        /// Read restores the three text fields under the keys that Write uses.
        /// </summary>
        public void Read(IReader reader)
        {
            Path = reader.Read<string>("Path");
            ClassName = reader.Read<string>("ClassName");
            Key = reader.Read<string>("Key");
        }

        /// <summary>
        /// The hash code is set only by the constructor, so Read leaves it at the value taken from
        /// the source element.
        /// </summary>
        private readonly int hashCode;
        public override int GetHashCode()
        {
	        return hashCode;
        }
    }
}
