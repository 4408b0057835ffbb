/*
 * Event data carrying an enumerable and a flag marking whether it is a preview.
 */
using System;
using System.Collections;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public class CollectionGeneratedEventArgs : EventArgs
    {
        public IEnumerable Enumerable { get; set; }
        public bool IsPreview { get; set; }
    }
}
