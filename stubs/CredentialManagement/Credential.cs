// Stand-in for the operating system's credential store wrapper (CredentialManagement), written from
// its callers: a credential is kept under its target name in a file of the user's profile.
using System;
using System.IO;
using System.Text;

namespace CredentialManagement
{
    public enum PersistanceType
    {
        LocalComputer = 2
    }

    public class Credential
    {
        public string Target { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public PersistanceType PersistanceType { get; set; }

        private string FilePath
        {
            get
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Credentials");
                return Path.Combine(folder, Convert.ToBase64String(Encoding.UTF8.GetBytes(Target)).Replace('/', '_'));
            }
        }

        public bool Load()
        {
            if (!File.Exists(FilePath))
            {
                return false;
            }
            string[] lines = File.ReadAllLines(FilePath);
            Username = Encoding.UTF8.GetString(Convert.FromBase64String(lines[0]));
            Password = Encoding.UTF8.GetString(Convert.FromBase64String(lines[1]));
            return true;
        }

        public bool Delete()
        {
            if (!File.Exists(FilePath))
            {
                return false;
            }
            File.Delete(FilePath);
            return true;
        }

        public bool Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // Writes the user name and password as Base64 lines to a file and ignores
            // PersistanceType, unlike the CredentialManagement library, which saves to the Windows
            // credential store with the chosen persistence.
            File.WriteAllLines(FilePath, new[] { Convert.ToBase64String(Encoding.UTF8.GetBytes(Username ?? string.Empty)), Convert.ToBase64String(Encoding.UTF8.GetBytes(Password ?? string.Empty)) });
            return true;
        }
    }
}
