namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;

    /// <summary>
    /// BufferedLineReader provides ability to read a single line or read all available lines in buffered reader.
    /// </summary>
    /// <remarks>
    /// This is used by diag client to query remote agents.
    /// </remarks>
    public class BufferedLineReader : BinaryReader
    {
        private readonly NetworkStream stream;
        private readonly Encoding encoding;
        private readonly Queue<string> buffered = new Queue<string>();
        private string partialLastLine;

        /// <summary>
        /// Initializes a new instance of the BufferedLineReader class.
        /// </summary>
        /// <param name="stream">The underlying NetworkStream representation.</param>
        public BufferedLineReader(NetworkStream stream) : base(stream, Encoding.UTF8)
        {
            this.stream = stream;
            // The same encoding as the base reader, used to decode raw bytes read directly from
            // the stream.
            this.encoding = Encoding.UTF8;
        }

        /// <summary>
        /// Gets a value indicating whether Data is available for reading.
        /// </summary>
        public bool DataAvailable
        {
            get
            {
                // Lines already queued count as available even when the socket has nothing
                // pending.
                return this.stream.DataAvailable || this.buffered.Count > 0;
            }
        }

        /// <summary>
        /// Reads a signle line from the buffer in network stream.
        /// </summary>
        /// <returns>The read line</returns>
        public string ReadFirstLine()
        {
            // The lock serialises readers, so the queue and the partial line are not changed by
            // two callers at once.
            lock (this)
            {
                if (this.buffered.Count > 0)
                {
                    return this.buffered.Dequeue();
                }

                // This may block in stream.Read until data arrives or the remote end closes.
                this.ReadAllLines();

                if (this.buffered.Count > 0)
                {
                    return this.buffered.Dequeue();
                }

                return null;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK here")]
        private void ReadAllLines()
        {
            var buffer = new byte[1024];

            var sb = new StringBuilder();
            // The tail left incomplete by the previous read is put back in front, so a line split
            // across reads is joined again.
            if (!string.IsNullOrWhiteSpace(this.partialLastLine))
            {
                sb.Append(this.partialLastLine);
                this.partialLastLine = string.Empty;
            }

            bool networkChecked = false;
            while (!networkChecked)
            {
                try
                {
                    // Reads stop at the first chunk that contains a newline. Any bytes after that
                    // line stay in the partial tail.
                    var readbytes = this.stream.Read(buffer, 0, buffer.Length);
                    if (readbytes > 0)
                    {
                        var result = this.encoding.GetString(buffer, 0, readbytes);
                        if (result.Contains("\n"))
                        {
                            sb.Append(result);
                            break; // Oprimization: If buffer is filled with complete one or more lines, don't need to read stream again
                        }

                        sb.Append(result);
                    }
                    else
                    {
                        // Remote end closed the connection, no more data will arrive
                        networkChecked = true;
                    }
                }
                catch (Exception ex)
                {
                    // On a read error, all text gathered in this call is dropped, including the
                    // restored partial line.
                    sb.Clear();
                    networkChecked = true;

                    // Client might be disconnected, but responding remaining server. So handle exception and continue reading other sockets
                    ConsoleManager.WriteToConsole(ex, Loggers.Infrastructure);
                }
            }

            if (sb.Length == 0)
            {
                return;
            }

            // Split all lines recovered from network stream
            var startIndex = 0;
            for (int i = 0; i < sb.Length; i++)
            {
                if (sb[i] == '\n')
                {
                    // Both '\r' and '\n' are trimmed, so "a\r\nb\n" gives "a" and "b". An empty
                    // line is queued as an empty string.
                    this.buffered.Enqueue(sb.ToString(startIndex, i - startIndex).TrimEnd('\r', '\n'));
                    startIndex = i + 1;
                }
            }

            // Text after the last newline is kept for the next call, unless the remote end has
            // closed, in which case it is queued as the final line. For "a\nb", "a" is queued and
            // "b" is held back.
            if (startIndex < sb.Length)
            {
                if (networkChecked)
                {
                    this.buffered.Enqueue(sb.ToString(startIndex, sb.Length - startIndex).TrimEnd('\r', '\n'));
                }
                else
                {
                    this.partialLastLine = sb.ToString(startIndex, sb.Length - startIndex);
                }
            }
        }
    }
}
