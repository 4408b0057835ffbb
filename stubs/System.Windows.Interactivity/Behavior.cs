// Stand-in for the Blend SDK's System.Windows.Interactivity: a behaviour attached to an element of type T.
namespace System.Windows.Interactivity
{
    /// <summary>A behaviour attached to an element of type T.</summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
    }
}
