/*
 * Describes one object in a Graphics Builder library by its library and name, and reads it through
 * the shared automation object from VjcSession.Installed.Gba. GenieProperty is a read-only name
 * and value pair with value equality. EnumerateLibraryProperties produces these pairs lazily as
 * the automation walk advances. StoreThumbnail asks GetBitmap for the thumbnail bytes, turns them
 * into a bitmap, scales it with MaxThumbnailSize and writes it as PNG to the caller's stream. A
 * COM failure while the thumbnail is fetched comes out as InvalidOperationException, naming the
 * object's project, library and name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Media.Imaging;
using GraphicsBuilder;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Tools.Utilities;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public struct GenieProperty
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public GenieProperty(string name, string value) : this()
        {
            Name = name;
            Value = value;
        }

        #region Equality
        public override int GetHashCode()
        {
            // Null parts count as 0 and the two hashes are XORed. Swapping name and value
            // therefore gives the same hash, and a pair whose name equals its value hashes to 0.
            return (Name != null ? Name.GetHashCode() : 0) ^ (Value != null ? Value.GetHashCode() : 0);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // A boxed GenieProperty is unboxed and compared field by field; a value of any other
            // type gives false.
            return (obj is GenieProperty) && Equals((GenieProperty)obj);
        }

        public bool Equals(GenieProperty other)
        {
            // string.Equals here is ordinal and case-sensitive, and it treats two nulls as equal,
            // so two default pairs are equal.
            return string.Equals(Name, other.Name)
                && string.Equals(Value, other.Value);
        }

        public static bool operator ==(GenieProperty a, GenieProperty b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(GenieProperty a, GenieProperty b)
        {
            return !a.Equals(b);
        }
        #endregion

    }

    public class Genie
    {
        /// <summary>
        /// Size value passed to Graphics.ScaleImage for every stored thumbnail.
        /// </summary>
        private const int MaxThumbnailSize = 256;

        public Library Library { get; private set; }
        public string Name { get; private set; }

        public Genie(Library library, string name)
        {
            Library = library;
            Name = name;
        }

        public IEnumerable<GenieProperty> EnumerateLibraryProperties()
        {
            IGraphicsBuilder2 g = VjcSession.Installed.Gba;
            string propName = null;
            string propValue = null;
            // The lambdas assign the captured propName and propValue through out parameters.
            // Because the method is an iterator, this first call runs only when the caller starts
            // enumerating.
            bool more = GraphicsAutomation.IterateWrapper(g, gb => gb.LibraryObjectFirstPropertyEx(Library.Project.Name, Library.Name, Name, out propName, out propValue));
            while (more)
            {
                yield return new GenieProperty(propName, propValue);
                // The Next call names no object, so it continues the walk that the First call
                // started in the shared automation object. It depends on that walk not being
                // replaced between two steps.
                more = GraphicsAutomation.IterateWrapper(g, gb => gb.LibraryObjectNextPropertyEx(out propName, out propValue));
            }
        }

        // The stream will NOT be closed.
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public void StoreThumbnail(Stream stream)
        {
            BitmapSource bitmap = Graphics.ScaleImage(GetBitmap(), MaxThumbnailSize);
            BitmapFrame frame = BitmapFrame.Create(bitmap);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(frame);
            // The PNG is written at the stream's current position.
            encoder.Save(stream);
        }

        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        private BitmapSource GetBitmap()
        {
            byte[] data;

            try
            {
                IGraphicsBuilder2 g = VjcSession.Installed.Gba;
                long before = Stopwatch.GetTimestamp();
                Array array = g.PageGetThumbnailEx(Library.Project.Name, Library.Name, Name, 1);
                StopwatchLogger.LogTime(before, "Call:System.Array GraphicsBuilder.IGraphicsBuilder2::PageGetThumbnailEx(System.String,System.String,System.String,System.Int16)");

                // Only a COMException is translated below. If the returned array is not a byte
                // array, this cast fails with InvalidCastException, which propagates unchanged.
                data = (byte[])array;
                BitmapSource bitmap = Graphics.ToImageSource(data);
                return bitmap;
            }
            catch (COMException e)
            {
                // For project P, library L and genie G the message reads: Could not get bitmap for
                // Genie 'P.L.G'.
                string message =
                    string.Format(CultureInfo.InvariantCulture,
                                  "Could not get bitmap for {0} '{1}.{2}.{3}'",
                                  ObjectType.Genie,
                                  Library.Project.Name,
                                  Library.Name,
                                  Name);
                // The COM exception is kept as the inner exception.
                throw new InvalidOperationException(message, e);
            }
        }
    }
}
