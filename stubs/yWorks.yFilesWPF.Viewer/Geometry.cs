// Stands in for the outside graph library (yWorks.Geometry), written from the project's callers.
using System;
using System.Windows;

namespace yWorks.Geometry
{
    public interface IRectangle
    {
        double X { get; }
        double Y { get; }
        double Width { get; }
        double Height { get; }
    }

    public struct PointD
    {
        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }
        public double Y { get; }
        public double VectorLength => Math.Sqrt(X * X + Y * Y);

        public double DistanceTo(PointD other) => (this - other).VectorLength;
        public Point ToPoint() => new Point(X, Y);

        /// <summary>Distance from this point to the segment a-b.</summary>
        public double DistanceToSegment(PointD a, PointD b)
        {
            var d = b - a;
            var len2 = d.X * d.X + d.Y * d.Y;
            var t = len2 <= 0 ? 0 : Math.Max(0, Math.Min(1, ((X - a.X) * d.X + (Y - a.Y) * d.Y) / len2));
            return DistanceTo(new PointD(a.X + t * d.X, a.Y + t * d.Y));
        }

        public static PointD operator +(PointD a, PointD b) => new PointD(a.X + b.X, a.Y + b.Y);
        public static PointD operator -(PointD a, PointD b) => new PointD(a.X - b.X, a.Y - b.Y);
        public static PointD operator *(PointD a, double f) => new PointD(a.X * f, a.Y * f);
        public static bool operator ==(PointD a, PointD b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(PointD a, PointD b) => !(a == b);
        public static implicit operator PointD(Point p) => new PointD(p.X, p.Y);
        public static implicit operator Point(PointD p) => new Point(p.X, p.Y);
        public override bool Equals(object obj) => obj is PointD p && p == this;
        public override int GetHashCode() => X.GetHashCode() * 31 + Y.GetHashCode();
        public override string ToString() => X + ", " + Y;
    }

    public struct SizeD
    {
        public SizeD(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    public struct InsetsD
    {
        public InsetsD(double all) : this(all, all, all, all)
        {
        }

        public InsetsD(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }

    public struct RectD : IRectangle
    {
        public static readonly RectD Empty = new RectD(0, 0, -1, -1);

        public RectD(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
        public double MaxX => X + Width;
        public double MaxY => Y + Height;
        public bool IsEmpty => Width < 0 || Height < 0;
        public PointD TopLeft => new PointD(X, Y);
        public PointD Center => new PointD(X + Width / 2, Y + Height / 2);
        public SizeD Size => new SizeD(Width, Height);

        public bool Contains(PointD p) => !IsEmpty && p.X >= X && p.X <= MaxX && p.Y >= Y && p.Y <= MaxY;
        public bool Contains(RectD r) => !IsEmpty && !r.IsEmpty && r.X >= X && r.MaxX <= MaxX && r.Y >= Y && r.MaxY <= MaxY;
        public RectD GetTranslated(PointD delta) => new RectD(X + delta.X, Y + delta.Y, Width, Height);
        public RectD GetEnlarged(InsetsD i) => IsEmpty ? this : new RectD(X - i.Left, Y - i.Top, Width + i.Left + i.Right, Height + i.Top + i.Bottom);
        public Rect ToRect() => IsEmpty ? Rect.Empty : new Rect(X, Y, Width, Height);

        public static RectD FromCenter(PointD center, SizeD size) => new RectD(center.X - size.Width / 2, center.Y - size.Height / 2, size.Width, size.Height);

        public static RectD Add(RectD a, RectD b)
        {
            if (a.IsEmpty) return b;
            if (b.IsEmpty) return a;
            double x = Math.Min(a.X, b.X), y = Math.Min(a.Y, b.Y);
            return new RectD(x, y, Math.Max(a.MaxX, b.MaxX) - x, Math.Max(a.MaxY, b.MaxY) - y);
        }

        public static RectD Add(RectD a, PointD p) => Add(a, new RectD(p.X, p.Y, 0, 0));
        public static implicit operator RectD(Rect r) => r.IsEmpty ? Empty : new RectD(r.X, r.Y, r.Width, r.Height);
        public override string ToString() => X + ", " + Y + ", " + Width + ", " + Height;
    }

    public static class GeometryExtensions
    {
        public static RectD ToRectD(this IRectangle r) => new RectD(r.X, r.Y, r.Width, r.Height);
        public static PointD ToPointD(this IRectangle r) => new PointD(r.X, r.Y);
        public static PointD GetCenter(this IRectangle r) => new PointD(r.X + r.Width / 2, r.Y + r.Height / 2);
    }
}
