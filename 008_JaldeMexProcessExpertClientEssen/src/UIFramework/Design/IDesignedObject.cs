/*
 * Exposes a settable GraphicDesign and a read-only IViewFrame for a designed object.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design
{
    public interface IDesignedObject
    {
        GraphicDesign GraphicDesign { get; set; }
        IViewFrame Frame { get; }
    }
}
