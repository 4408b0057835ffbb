/*
 * Node control that adds nothing to YNodeControlBase; its constructor only passes the graph to the
 * base class.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class ElementNode : YNodeControlBase
    {

        public ElementNode(YBaseGraph graph)
            : base(graph)
        {

        }
    }
}
