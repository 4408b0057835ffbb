/*
 * Carries one compile error as serializable properties: its location, error text, context,
 * severity and PesMessage.
 */
using System;
using System.Xml.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    [Serializable]
    public class CompileErrorRecord
    {
        public string Location { get; set; }

        public string Error { get; set; }

        public string Context { get; set; }

        public SeverityType SeverityType { get; set; }

        public string PesMessage { get; set; }
    }
}
