// CsvHeaderWriter is written only: like CSvHeaderWriter, it can't be read back.
using System;

using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public partial class CsvHeaderWriter
    {
        public void Read(IReader reader)
        {
            throw new NotSupportedException();
        }
    }
}
