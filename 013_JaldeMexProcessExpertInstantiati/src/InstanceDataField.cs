/*
 * Serializable container of per-instance state: element and interface state flags, parameter
 * values, states, validation messages and paths, plus external link information. The constructor
 * creates every collection, so a new object has no null members.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [System.Serializable]
    internal class InstanceDataField
    {

        public InstanceDataField()
        {
            LinkData = new ExternalLinkInfo();
            ElementStates = new List<Boolean>();            
            InterfaceInternalStates = new List<Boolean>();
            ParameterValues = new List<string>();
            ParameterStates = new List<bool>();
            ParameterValidationMessages = new List<string>();
            // HashSet keeps each parameter path once; adding a duplicate is ignored.
            ParameterPath = new HashSet<string>();
        }

        public List<Boolean> ElementStates { get; set; }

        public List<Boolean> InterfaceInternalStates { get; set; }

        public ExternalLinkInfo LinkData { get; set; }

        public List<Boolean> ParameterStates { get; set; }

        public List<string> ParameterValidationMessages { get; set; }

        public List<string> ParameterValues { get; set; }
        
        public HashSet<string> ParameterPath { get; set; }

    }
}
