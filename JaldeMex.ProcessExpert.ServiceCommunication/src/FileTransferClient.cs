/*
 * Lets the client read, write, test and delete files in the server's known folders by calling
 * IFileTransferService through the communication service's proxy, moving one whole file per call
 * as a byte array. Every call fetches a proxy from GetService with no system and no editing
 * session, so all calls share one cached channel and its error translation. A completed transfer
 * raises FileTransferEvent once, reporting the whole length as transferred. The BackgroundWorker
 * overloads check for cancellation only before they start.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.ServiceModel;

namespace JaldeMex.ProcessExpert.ServiceCommunication
{
    /// <summary>
    /// The server's files, under its known folders ("$Temp", "$Log", "$ContentRepository", ...;
    /// "$Absolute" for a full path on the server).
    /// </summary>
    [ServiceContract]
    public interface IFileTransferService
    {
        /// <summary>
        /// Served at the port that the hosting section's FileTransferServicePort gives, by default
        /// the base port plus two, because AddressOf has no fixed offset for this contract.
        /// </summary>
        [OperationContract]
        byte[] ReadFile(string knownFolder, string relativePath);

        [OperationContract]
        void WriteFile(string knownFolder, string relativePath, byte[] content);

        [OperationContract]
        bool FileExists(string knownFolder, string relativePath);

        [OperationContract]
        void DeleteFile(string knownFolder, string relativePath);
    }

    public class FileTransferEventArgs : EventArgs
    {
        public string File { get; set; }

        public long Transferred { get; set; }

        public long Length { get; set; }

        /// <summary>How much of the file was transferred, in percent.</summary>
        public int Percent
        {
            // An empty file counts as complete. Example: 512 of 2048 bytes gives 51200 / 2048 =
            // 25; the multiplication is done in long, so large files don't overflow before the
            // division.
            get { return this.Length == 0 ? 100 : (int)(this.Transferred * 100 / this.Length); }
        }
    }

    public interface IFileTransferClient
    {
        event EventHandler<FileTransferEventArgs> FileTransferEvent;

        void GetFile(string clientFilePath, string knownFolder, string relativePath);

        Stream GetStream(string knownFolder, string relativePath);

        string PutFile(string clientFilePath, string knownFolder, string relativePath);

        string PutFileNewName(string clientFilePath, string knownFolder, string relativeFolder, string extension);

        bool FileExists(string knownFolder, string relativePath);

        void DeleteFile(string knownFolder, string relativePath);
    }

    /// <summary>
    /// Copies files between the client and the server's known folders through the server's
    /// file transfer service.
    /// </summary>
    public class FileTransferClient : IFileTransferClient
    {
        private readonly ICommunicationService communication;

        public FileTransferClient(ICommunicationService communication, string certificateSerialNumber, string certificateSubjectName)
        {
            this.communication = communication;
            this.CertificateSerialNumber = certificateSerialNumber;
            this.CertificateSubjectName = certificateSubjectName;
        }

        public event EventHandler<FileTransferEventArgs> FileTransferEvent;

        public string CertificateSerialNumber { get; private set; }

        public string CertificateSubjectName { get; private set; }

        private IFileTransferService Service
        {
            // Each access returns a new proxy, but the channel behind it is the communication
            // service's cached one, and a replaced channel is picked up automatically.
            get { return this.communication.GetService<IFileTransferService>(null, null, Guid.Empty); }
        }

        public void GetFile(string clientFilePath, string knownFolder, string relativePath)
        {
            // The whole file arrives in memory before anything is written, and an existing file at
            // the client path is overwritten.
            byte[] content = this.Service.ReadFile(knownFolder, relativePath);
            File.WriteAllBytes(clientFilePath, content);
            // Raised only after the write, and only once, with Transferred equal to Length, so
            // subscribers see 100 percent.
            this.Raise(clientFilePath, content.Length);
        }

        /// <summary>
        /// As GetFile, unless the worker was asked to stop.
        /// </summary>
        public void GetFile(string clientFilePath, string knownFolder, string relativePath, BackgroundWorker worker)
        {
            // A null worker means no cancellation check; cancellation is checked only before the
            // transfer, never during it.
            if (worker == null || !worker.CancellationPending)
            {
                this.GetFile(clientFilePath, knownFolder, relativePath);
            }
        }

        public Stream GetStream(string knownFolder, string relativePath)
        {
            // Read-only; the whole file is already in memory, so the stream holds nothing open on
            // the server.
            return new MemoryStream(this.Service.ReadFile(knownFolder, relativePath), false);
        }

        /// <summary>
        /// Sends the file; returns its path on the server (under the known folder).
        /// </summary>
        public string PutFile(string clientFilePath, string knownFolder, string relativePath)
        {
            byte[] content = File.ReadAllBytes(clientFilePath);
            this.Service.WriteFile(knownFolder, relativePath, content);
            this.Raise(clientFilePath, content.Length);
            // Returns the relative path as it was given; the server is not asked where it stored
            // the file.
            return relativePath;
        }

        /// <summary>
        /// Sends the file under a new unique name with <paramref name="extension"/>.
        /// </summary>
        public string PutFileNewName(string clientFilePath, string knownFolder, string relativeFolder, string extension)
        {
            return this.PutFileNewName(clientFilePath, knownFolder, relativeFolder, extension, null);
        }

        public string PutFileNewName(string clientFilePath, string knownFolder, string relativeFolder, string extension, BackgroundWorker worker)
        {
            if (worker != null && worker.CancellationPending)
            {
                // Cancelled before starting: nothing is sent, and null is returned in place of a
                // path.
                return null;
            }
            // Example: an extension of "pdf" or ".pdf" gives a 32-hex-digit name ending in ".pdf";
            // a null or empty extension leaves the bare GUID.
            string name = Guid.NewGuid().ToString("N") + (string.IsNullOrEmpty(extension) || extension.StartsWith(".", StringComparison.Ordinal) ? extension : "." + extension);
            // Without a folder the name goes straight under the known folder; Path.Combine joins a
            // folder with the client's directory separator.
            return this.PutFile(clientFilePath, knownFolder, string.IsNullOrEmpty(relativeFolder) ? name : Path.Combine(relativeFolder, name));
        }

        public bool FileExists(string knownFolder, string relativePath)
        {
            return this.Service.FileExists(knownFolder, relativePath);
        }

        public void DeleteFile(string knownFolder, string relativePath)
        {
            this.Service.DeleteFile(knownFolder, relativePath);
        }

        private void Raise(string path, long length)
        {
            // The null-conditional invoke reads the event once, so a handler unsubscribing on
            // another thread cannot cause a null reference between the check and the call.
            this.FileTransferEvent?.Invoke(this, new FileTransferEventArgs { File = path, Transferred = length, Length = length });
        }
    }
}
