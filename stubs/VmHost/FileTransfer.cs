// Stand-in for the file transfer between a virtual machine and the server: both are this machine
// here, so files are copied. A "$Absolute" path is the server's own path; any other known folder is
// a folder of that name under the temporary folder, but "$ContentRepository", the server's content repository.
using System;
using System.IO;
using JaldeMex.ProcessExpert.ServiceCommunication;

namespace JaldeMex.VmHost
{
    public class FileTransfer : IFileTransferClient
    {
        public event EventHandler<FileTransferEventArgs> FileTransferEvent;

        private static string ServerPath(string knownFolder, string relativePath)
        {
            if (knownFolder == "$ContentRepository")
            {
                // system\key\file: the file as the content repository keeps it, under its file id (Content.FileId) in the system's data folder.
                var parts = relativePath.Split('\\', '/');
                var id = new Guid(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(parts[2].ToUpperInvariant())));
                return Path.Combine(JaldeMex.ProcessExpert.Data.Context.DataDirectory, JaldeMex.ProcessExpert.Data.Naming.SqlNames.Sanitize(parts[0]), "Repository", parts[1], id.ToString());
            }

            return knownFolder == "$Absolute" ? relativePath : Path.Combine(Path.GetTempPath(), knownFolder ?? string.Empty, relativePath ?? string.Empty);
        }

        public void GetFile(string clientFilePath, string knownFolder, string relativePath)
        {
            File.Copy(ServerPath(knownFolder, relativePath), clientFilePath, true);
        }

        public Stream GetStream(string knownFolder, string relativePath) => File.OpenRead(ServerPath(knownFolder, relativePath));

        public string PutFile(string clientFilePath, string knownFolder, string relativePath)
        {
            var target = ServerPath(knownFolder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(clientFilePath, target, true);
            return target;
        }

        public string PutFileNewName(string clientFilePath, string knownFolder, string relativeFolder, string extension)
        {
            return PutFile(clientFilePath, knownFolder, Path.Combine(relativeFolder ?? string.Empty, Guid.NewGuid() + extension));
        }

        public bool FileExists(string knownFolder, string relativePath) => File.Exists(ServerPath(knownFolder, relativePath));

        public void DeleteFile(string knownFolder, string relativePath) => File.Delete(ServerPath(knownFolder, relativePath));
    }
}
