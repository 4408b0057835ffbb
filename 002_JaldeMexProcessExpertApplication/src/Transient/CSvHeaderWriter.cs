/*
 * Wraps a ready-made text block so it can be handed to a formatter like any externalizable item;
 * writing passes the stored text to the writer under a fixed name, and reading throws
 * NotSupportedException.
 */
using System;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public class CSvHeaderWriter : IExternalizable
    {
        private string hearderString;

        private OptionCollection optionCollection;

        public CSvHeaderWriter(string hearderString, OptionCollection optionCollection)
        {
            this.hearderString = hearderString;
            this.optionCollection = optionCollection;
        }

        public void Read(IReader reader)
        {
            throw new NotSupportedException();
        }

        public void Write(IWriter writer)
        {
            writer.Write("Placeholder", hearderString, new OptionCollection { ValueMode = ValueMode.WriteNamedSettings });
        }
    }
}
