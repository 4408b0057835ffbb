/*
 * Holds an identifier, version, signature and a list of long usages, all set once in the
 * constructor behind private setters.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Systems
{
    public class XRef
    {
        private string identifier;
        private List<long> usages;

        public XRef(String identifier, String version, String signature, IEnumerable<long> usages)
        {
            this.identifier = identifier;
            this.Version = version;
            this.Signature = signature;
            // A null usages sequence becomes an empty list and any other is copied, so later
            // changes to the caller's sequence do not show here; the Usages getter returns this
            // internal list itself.
            this.usages = usages == null ? new List<long>() : new List<long>(usages);
        }
        public String Identifier
        {
            get { return identifier; }
            private set { identifier = value; }
        }
        public String Version { get; private set; }
        public String Signature { get; private set; }
        public List<long> Usages { get { return usages; } private set { usages = value; } }

    }
}
