using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.CanvasFoundation.Model
{
    /// <summary>
    /// The control of a port on a node: it shows a logical port, its PortContext (by default the
    /// port the control is bound to).
    /// </summary>
    public class PortEditor : BasePort
    {
        public virtual object PortContext
        {
            get { return DataContext; }
        }
    }
}
