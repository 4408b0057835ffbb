// Where a tracked window sits in the display area, in percent of the area's width and height.
namespace JaldeMex.ProcessExpert.GuestAgent.WindowManagement
{
    public class PercentagePosition
    {
        public PercentagePosition(double left, double top, double width, double height)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public double Left { get; private set; }

        public double Top { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }
    }
}
