/*
 * Emits one prepared CSV header line. The constructor stores the header text, and Write outputs it
 * unchanged as an independent value.
 */
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public partial class CsvHeaderWriter : IExternalizable
    {
        private string headerString;
        private OptionCollection optionCollection;

        public CsvHeaderWriter(string hearderString, OptionCollection optionCollection)
        {
            this.headerString = hearderString;
            this.optionCollection = optionCollection;
        }

        public void Write(IWriter writer)
        {
            // The value mode comes from a new option collection, not from the one passed to the
            // constructor.
            writer.Write("Placeholder", this.headerString, new OptionCollection { ValueMode = ValueMode.AsIndependentProperty });
        }
    }
}
