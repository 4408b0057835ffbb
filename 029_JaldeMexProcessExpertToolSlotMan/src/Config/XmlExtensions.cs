/*
 * Reads an attribute value from an XML node, returning null instead of throwing when the node has
 * no attribute collection or lacks the named attribute.
 */
using System.Xml;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Config
{
    internal static class XmlExtensions
    {
        public static string AttributeValue(this XmlNode node, string attributeName)
        {
            XmlAttributeCollection attributes = node.Attributes;
            // Nodes other than elements, such as text nodes, have no attribute collection.
            if (attributes == null)
            {
                return null;
            }

            XmlAttribute forProjectAttribute = attributes[attributeName];
            return forProjectAttribute == null ? null : forProjectAttribute.Value;
        }
    }
}
