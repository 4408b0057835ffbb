// Stand-in for the ini-parser library (namespace IniParser): reads INI text into sections of keys,
// keeping the comments before each section and key, and writes it back. Section and key names
// compare without regard to case, as INI files are read by the system's profile functions.
namespace IniParser
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    [Flags]
    public enum IniCompatability
    {
        None = 0,

        /// <summary>
        /// Lines starting with ';' are comments (otherwise '#').
        /// </summary>
        SemiColonComments = 1
    }

    public class StreamIniDataParser
    {
        private char commentChar = '#';

        public void LoadCompatability(IniCompatability compatability)
        {
            commentChar = (compatability & IniCompatability.SemiColonComments) != 0 ? ';' : '#';
        }

        public IniData ReadData(StreamReader reader)
        {
            var data = new IniData();
            var comments = new List<string>();
            KeyDataCollection keys = null;
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }

                if (line[0] == commentChar)
                {
                    comments.Add(line.Substring(1));
                }
                else if (line[0] == '[' && line.IndexOf(']') > 0)
                {
                    string name = line.Substring(1, line.IndexOf(']') - 1).Trim();
                    data.Sections.AddSection(name);
                    var section = data.Sections.GetSectionData(name);
                    section.Comments.AddRange(comments);
                    comments.Clear();
                    keys = section.Keys;
                }
                else
                {
                    if (keys == null)
                    {
                        // Keys before any section go into a section with an empty name in this
                        // stub, unlike ini-parser, which keeps them in IniData.Global.
                        data.Sections.AddSection(string.Empty);
                        keys = data[string.Empty];
                    }

                    int equals = line.IndexOf('=');
                    string name = (equals < 0 ? line : line.Substring(0, equals)).Trim();
                    keys.AddKey(name);
                    var key = keys.GetKeyData(name);
                    // A repeated key overwrites the earlier value in this stub, whereas ini-parser
                    // with its default configuration throws a parsing exception for a duplicate
                    // key.
                    key.Value = equals < 0 ? string.Empty : line.Substring(equals + 1).Trim();
                    key.Comments.AddRange(comments);
                    comments.Clear();
                }
            }

            return data;
        }

        public void WriteData(StreamWriter writer, IniData data)
        {
            foreach (var section in data.Sections)
            {
                WriteComments(writer, section.Comments);
                if (section.SectionName.Length > 0)
                {
                    writer.WriteLine("[" + section.SectionName + "]");
                }

                foreach (var key in section.Keys)
                {
                    WriteComments(writer, key.Comments);
                    writer.WriteLine(key.KeyName + "=" + key.Value);
                }

                writer.WriteLine();
            }

            writer.Flush();
        }

        private void WriteComments(StreamWriter writer, IEnumerable<string> comments)
        {
            foreach (var comment in comments)
            {
                writer.WriteLine(commentChar + comment);
            }
        }
    }

    public class IniData
    {
        public IniData()
        {
            Sections = new SectionDataCollection();
        }

        public SectionDataCollection Sections { get; private set; }

        /// <summary>
        /// The keys of a section; null when there is no such section.
        /// </summary>
        public KeyDataCollection this[string sectionName]
        {
            get
            {
                var section = Sections.GetSectionData(sectionName);
                return section == null ? null : section.Keys;
            }
        }
    }

    public class SectionDataCollection : IEnumerable<SectionData>
    {
        private readonly List<SectionData> sections = new List<SectionData>();

        /// <summary>
        /// Adds an empty section; an existing section of that name is left as it is.
        /// </summary>
        public void AddSection(string sectionName)
        {
            if (GetSectionData(sectionName) == null)
            {
                sections.Add(new SectionData(sectionName));
            }
        }

        public SectionData GetSectionData(string sectionName)
        {
            return sections.Find(s => string.Equals(s.SectionName, sectionName, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<SectionData> GetEnumerator()
        {
            return sections.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SectionData
    {
        public SectionData(string sectionName)
        {
            SectionName = sectionName;
            Comments = new List<string>();
            Keys = new KeyDataCollection();
        }

        public string SectionName { get; private set; }

        public List<string> Comments { get; private set; }

        public KeyDataCollection Keys { get; private set; }
    }

    public class KeyDataCollection : IEnumerable<KeyData>
    {
        private readonly List<KeyData> keys = new List<KeyData>();

        /// <summary>
        /// The value of a key; null when there is no such key. Setting adds the key if needed.
        /// </summary>
        public string this[string keyName]
        {
            get
            {
                var key = GetKeyData(keyName);
                return key == null ? null : key.Value;
            }

            set
            {
                AddKey(keyName);
                GetKeyData(keyName).Value = value;
            }
        }

        public bool ContainsKey(string keyName)
        {
            return GetKeyData(keyName) != null;
        }

        /// <summary>
        /// Adds a key with an empty value; false when the key exists already.
        /// </summary>
        public bool AddKey(string keyName)
        {
            if (ContainsKey(keyName))
            {
                return false;
            }

            keys.Add(new KeyData(keyName));
            return true;
        }

        public bool AddKey(string keyName, string value)
        {
            bool added = AddKey(keyName);
            if (added)
            {
                GetKeyData(keyName).Value = value;
            }

            return added;
        }

        public KeyData GetKeyData(string keyName)
        {
            return keys.Find(k => string.Equals(k.KeyName, keyName, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<KeyData> GetEnumerator()
        {
            return keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class KeyData
    {
        public KeyData(string keyName)
        {
            KeyName = keyName;
            Value = string.Empty;
            Comments = new List<string>();
        }

        public string KeyName { get; private set; }

        public string Value { get; set; }

        public List<string> Comments { get; private set; }
    }
}
