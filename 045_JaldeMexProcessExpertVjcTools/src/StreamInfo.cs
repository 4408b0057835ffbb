/*
 * Pairs a name with a stream so both travel together; disposing the pair disposes the stream
 * itself.
 */
using System;
using System.IO;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public struct StreamInfo : IDisposable
    {
        #region Public Properties

        public string Name { get; set; }
        public Stream Stream { get; set; }
        #endregion Public Properties
        public void Dispose()
        {
            Stream.Dispose();
        }
    }
}
