/*
 * Returns what deserialization produced: a summary XML element and the folders reported as locked
 * targets.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public class DeserializeResult
    {
        public DeserializeResult(XElement element, List<Folder> lockedTargets)
        {
            SummaryElement = element;
            LockedTargets = lockedTargets;
        }

        /// <summary>
        /// Leaves both properties null; they have private setters, so only the other constructor
        /// can fill them.
        /// </summary>
        public DeserializeResult()
        {
        }

        /// <summary>
        /// Gets the locked targets.
        /// </summary>
        public List<Folder> LockedTargets { get; private set; }

        public XElement SummaryElement { get; private set; }
    }
}
