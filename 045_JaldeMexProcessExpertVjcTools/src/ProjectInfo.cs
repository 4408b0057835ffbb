/*
 * Holds descriptive data for a project as a value type whose properties only its constructors can
 * set. Each constructor fills a different subset of the properties and leaves the rest null.
 */
namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public struct ProjectInfo
    {
        public string Name { get; private set; }

        public string Version { get; private set; }

        public string ProjectOID { get; private set; }

        public string Description { get; private set; }

        public string Date { get; private set; }

        public string Time { get; private set; }

        /// <summary>
        /// Each constructor chains to this() so every auto-property backing field is assigned
        /// before any property is set, as struct constructors require.
        /// </summary>
        public ProjectInfo(string name) : this()
        {
            Name = name;
        }

        public ProjectInfo(string name, string description) : this()
        {
            Name = name;
            Description = description;
        }

        /// <summary>
        /// An include project's data: its version (the include's number) is kept as its ProjectOID.
        /// </summary>
        public ProjectInfo(string identifier, string description, string version) : this()
        {
            Name = identifier;
            Description = description;
            ProjectOID = version;
        }

        public ProjectInfo(string name, string version, string description, string date, string time) : this()
        {
            Name = name;
            Version = version;
            Description = description;
            Date = date;
            Time = time;
        }
    }
}
