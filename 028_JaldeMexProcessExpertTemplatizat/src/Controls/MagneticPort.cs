/*
 * Port that can move its own node so that its connector lines up with an opposite port. Changing
 * IsMagnetic asks the owning BaseGraphEditor to update the port's magnetic behaviour.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class MagneticPort : GraphPort
    {
        public static readonly DependencyProperty IsMagneticProperty =
             DependencyProperty.Register("IsMagnetic", typeof(bool), typeof(MagneticPort),
                 new FrameworkPropertyMetadata(false, IsMagneticChange));

        public bool IsMagnetic
        {
            get { return (bool)GetValue(IsMagneticProperty); }
            set { SetValue(IsMagneticProperty, value); }
        }

        private static void IsMagneticChange(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var port = (MagneticPort)o;
            // A change made before the port belongs to a graph is only stored.
            if (port.BaseGraph != null)
                ((BaseGraphEditor)port.BaseGraph).UpdateSourcePortMagneticBehavior(port);
        }

        public override void MagneticAlignment(PortMoveEventArgs opposite)
        {
            var node = GetNode();
            var localConnector = SimplePort.GetAbsoluteConnector(node, this, true);

            // The node shifts by the gap between its connector and the opposite point. For
            // example, node X 100, connector X 140 and target 200 give 160; the margin is then
            // subtracted for West alignment and added otherwise.
            var x = node.Position.X + (opposite.NewPoint.X - localConnector.X);
            if (opposite.MagneticAlignment == JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.Events.MagneticAlignment.West)
                x -= opposite.Margin;
            else
                x += opposite.Margin;

            var y = node.Position.Y + (opposite.NewPoint.Y - localConnector.Y);

            node.Position = new Point(x, y);
        }
    }
}
