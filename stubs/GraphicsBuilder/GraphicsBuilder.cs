// Stand-in for the supervision tool's graphics automation API: its base automation interface and
// the automation object. The callers reach every member through part 045's IGraphicsBuilder2,
// which only the tool's own automation server implements, so casting this object to it fails
// as it does where the tool is not installed.
namespace GraphicsBuilder
{
    public interface IGraphicsBuilder
    {
    }

    public class GraphicsBuilder : IGraphicsBuilder
    {
    }
}
