/*
 * Magnetic port subtype with no behaviour of its own.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class DeferredGraphPort : MagneticPort
    {
        #region constructor

        public DeferredGraphPort()
        {
        }

        #endregion
    }
}
