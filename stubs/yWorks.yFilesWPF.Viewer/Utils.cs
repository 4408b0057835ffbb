// Stands in for the outside graph library (yWorks.Utils, yWorks.Canvas.Utils), written from the project's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Imaging;
using yWorks.Geometry;
using yWorks.Graph;

namespace yWorks.Utils
{
    public static class EdgePaths
    {
        /// <summary>The points an edge runs through: source port, bends, target port.</summary>
        public static IEnumerable<PointD> GetPathPoints(this IEdge edge)
        {
            return new[] { edge.SourcePort.Location }.Concat(edge.Bends.Select(b => b.Location)).Concat(new[] { edge.TargetPort.Location });
        }
    }
}

namespace yWorks.Canvas.Utils
{
    public static class BitmapEncoders
    {
        /// <summary>The encoder for a MIME type such as "image/png".</summary>
        public static BitmapEncoder ForMimeType(string mimeType)
        {
            switch ((mimeType ?? string.Empty).ToLowerInvariant().Replace("image/", string.Empty))
            {
                case "png":
                    return new PngBitmapEncoder();
                case "jpg":
                case "jpeg":
                    return new JpegBitmapEncoder();
                case "bmp":
                    return new BmpBitmapEncoder();
                case "gif":
                    return new GifBitmapEncoder();
                case "tif":
                case "tiff":
                    return new TiffBitmapEncoder();
                default:
                    throw new ArgumentException("Unsupported image type: " + mimeType);
            }
        }
    }
}
