/*
 * Helpers for linking two instances: one finds a pair of exposed interfaces that share template
 * identifier and version but differ in role, and the other derives a physical link identifier from
 * both instances' existing links.
 */
#define CODE_ANALYSIS


using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Topology
{
    using System.Collections.Generic;

    using JaldeMex.ProcessExpert.Instantiation;

    public static class InterfaceLinkHelper
    {
         public static void GetMatchingInterfaceConnectors(Instance firstInstance, Instance secondInstance, out InstanceInterface firstInterface, out InstanceInterface secondInterface)
        {
            // Both outs stay null when no pair matches; otherwise the first match wins, scanning
            // the first instance's interfaces in order and, for each, the second instance's
            // interfaces.
            firstInterface = null;
            secondInterface = null;
            foreach (var item in firstInstance.ExposedInterfaces)
            {
                foreach (var itemSecondInstance in secondInstance.ExposedInterfaces)
                {
                    if (itemSecondInstance.TemplateIdentifier == item.TemplateIdentifier &&
                        itemSecondInstance.TemplateVersion == item.TemplateVersion &&
                       itemSecondInstance.Role != item.Role)
                    {
                        firstInterface = item;
                        secondInterface = itemSecondInstance;
                        return;
                    }
                }
            }
        }

        public static string CreatePhysicalLinkIdentifier(Instance firstInstanceInstance, Instance secondInstance)
        {
            var linksCombined = new List<InterfaceLink>();
            linksCombined.AddRange(firstInstanceInstance.InterfaceLinks);
            linksCombined.AddRange(secondInstance.InterfaceLinks);
            // Link identifiers from both instances are passed to UniqueString with the base name
            // PhysicalInterfaceLink.
            return linksCombined.UniqueString("PhysicalInterfaceLink", lnk => lnk.Identifier);
        }
     }
}
