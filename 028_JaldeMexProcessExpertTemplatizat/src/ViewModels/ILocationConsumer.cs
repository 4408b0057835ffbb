/*
 * Consumer with an identifier and version that holds a List of Group locations and updates them
 * from any enumerable of groups.
 */
using JaldeMex.ProcessExpert.Templatization;
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface ILocationConsumer
    {
        string Identifier { get; }
        string Version { get; }
        List<Group> Locations { get; }

        void UpdateLocation(IEnumerable<Group> group);
    }
}
