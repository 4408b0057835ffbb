// One message between the server's console and a server running as a service, over their
// (TLS) connection: what it asks or answers, and its data.
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace JaldeMex.ProcessExpert.Source.FoundationEssentials
{
    [Serializable]
    public class DataExchange
    {
        public enum ExchangeType
        {
            DataExchangeTransfer,
            ServerStatus,
            ExecuteCommand,
            ExecuteBlockingCommand,
            RequestCompletion,
            SetBusyExecuted,
            SetMaintenanceUser,
            ReadLine,
            ReadPassword,
            ReadStrings,
            WriteColor,
            WriteColorLine,
            GetAuthenticateUser,
            LastAuthenticateUser,
            TriggerAuthenticateForClient,
            GetSessionInfo,
            GetPlatformServiceHubServerStartCount,
            GetApplicationLicenseData,
            GetSystemInstanceCountDetails,
            GetAutoBackupDetails,
            UpdateBackupInformation
        }

        public ExchangeType Type { get; set; }

        public object Data { get; set; }

        /// <summary>
        /// Writes the message: its length, then the message serialized.
        /// </summary>
        public static void Write(Stream stream, DataExchange exchange)
        {
            using (var buffer = new MemoryStream())
            {
                new BinaryFormatter().Serialize(buffer, exchange);
                var length = BitConverter.GetBytes((int)buffer.Length);
                stream.Write(length, 0, length.Length);
                buffer.Position = 0;
                buffer.CopyTo(stream);
                stream.Flush();
            }
        }

        /// <summary>
        /// Reads the next message; fails with an <see cref="EndOfStreamException"/> when the
        /// connection closes.
        /// </summary>
        public static DataExchange Read(Stream stream)
        {
            var length = BitConverter.ToInt32(ReadExactly(stream, sizeof(int)), 0);
            using (var buffer = new MemoryStream(ReadExactly(stream, length)))
            {
                return (DataExchange)new BinaryFormatter().Deserialize(buffer);
            }
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var bytes = new byte[count];
            for (int read = 0, n; read < count; read += n)
            {
                n = stream.Read(bytes, read, count - read);
                if (n == 0)
                {
                    throw new EndOfStreamException();
                }
            }

            return bytes;
        }
    }
}
