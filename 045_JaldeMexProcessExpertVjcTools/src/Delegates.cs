using GraphicsBuilder;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Takes in a graphics builder instance and returns nothing.
    /// </summary>
    /// <param name="gba">An instance of an IGraphicsBuilder2 interface.</param>
    internal delegate void IterateFunction(IGraphicsBuilder2 gba);

}
