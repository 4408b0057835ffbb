namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// A point of the tool's display as the server sends it in a command (the fields a
    /// System.Windows.Point serializes), converted to a System.Windows.Point where the tool takes one.
    /// </summary>
    public struct Point
    {
        public double _x;

        public double _y;

        public Point(double x, double y)
        {
            _x = x;
            _y = y;
        }

        public double X
        {
            get { return _x; }
        }

        public double Y
        {
            get { return _y; }
        }

        public static implicit operator System.Windows.Point(Point point)
        {
            return new System.Windows.Point(point._x, point._y);
        }
    }
}
