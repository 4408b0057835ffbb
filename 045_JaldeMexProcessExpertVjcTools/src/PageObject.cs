/*
 * Wraps one object on the page open in Graphics Builder, identified by its animation number, and
 * reads or changes it through the shared automation object from VjcSession.Installed.Gba. Most
 * automation calls used here take no animation number and act on the current object. So most
 * members first read AttributeAN and assume it equals AnimationNumber, and callers must make this
 * object current before using them; Select asks the page to select it by number. Every automation
 * call is bracketed by a timestamp and logged through StopwatchLogger. ReplaceGenie swaps the
 * object for a newly placed one and takes over that object's animation number.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using GraphicsBuilder;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Tools.Utilities;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public class PageObject
    {
        /// <summary>
        /// Gets the animation number of this object.
        /// </summary>
        public short AnimationNumber { get; private set; }

        /// <summary>
        /// Gets the object type of this page object.
        /// </summary>
        public ObjectType ObjectType
        {
            // Reads the class name of the current object and parses it case-insensitively into
            // ObjectType; a name with no matching member gives ObjectType.Unknown. Enum.TryParse
            // also accepts numeric text, so "7" yields the value 7 even if no member has it.
            get
            {
                IGraphicsBuilder2 gba = VjcSession.Installed.Gba;
                long before = Stopwatch.GetTimestamp();
                short an = gba.AttributeAN();
                StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeAN()");
                Contract.Assume(an == AnimationNumber);

                IGraphicsBuilder2 g = VjcSession.Installed.Gba;
                before = Stopwatch.GetTimestamp();
                string memberName = g.AttributeClass();
                StopwatchLogger.LogTime(before, "Call:System.String GraphicsBuilder.IGraphicsBuilder2::AttributeClass()");
                ObjectType type;
                return Enum.TryParse(memberName, true, out type) ? type : ObjectType.Unknown;
            }
        }

        /// <summary>
        /// Gets the area the object is rendering on the page.
        /// </summary>
        public Rect Area
        {
            // Uses WPF's two-point Rect constructor, so the Extent point is the opposite corner.
            // Position (10, 20) and extent (110, 70) give X 10, Y 20, width 100 and height 50;
            // swapped corners are normalized to the same rectangle.
            get
            {
                IGraphicsBuilder2 gba = VjcSession.Installed.Gba;
                IGraphicsBuilder2 g = gba;
                long before = Stopwatch.GetTimestamp();
                short an = g.AttributeAN();
                StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeAN()");
                Contract.Assume(an == AnimationNumber);

                return new Rect(Position(gba), Extent(gba));
            }
        }

        /// <summary>
        /// Creates a new page object from an animation number
        /// obtained by e.g. calling <see cref="Page.AddObject"/>.
        /// </summary>
        /// <param name="an">Animation number of the page object.
        /// Can be obtained from either <see cref="Page.AddObject"/> or
        /// <see cref="GraphicsBuilder.IGraphicsBuilder2.AttributeAN"/>.</param>
        public PageObject(short an)
        {
            // The precondition is a positive number. The check names InvalidOperationException as
            // its failure type and puts the rejected value in the message.
            Contract.Requires<InvalidOperationException>(an > 0, "Animation number should be greater than '0'. Actual: " + an);
            AnimationNumber = an;
        }

        /// <summary>
        /// Selects this object in Designer.
        /// </summary>
        public void Select()
        {
            IGraphicsBuilder2 gba = VjcSession.Installed.Gba;
            short animNum = AnimationNumber;
            long before = Stopwatch.GetTimestamp();
            // Selection is by number, so unlike the other members this one does not depend on
            // which object is already current.
            gba.PageSelectObject(animNum);
            StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageSelectObject(System.Int16)");
        }

        /// <summary>
        /// Deletes this object from the page.
        /// </summary>
        public void Delete()
        {
            IGraphicsBuilder2 g = VjcSession.Installed.Gba;
            long before = Stopwatch.GetTimestamp();
            short an = g.AttributeAN();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeAN()");
            Contract.Assume(an == AnimationNumber);
            before = Stopwatch.GetTimestamp();
            // PageDeleteObject takes no number and removes the current object, so the current
            // number is checked first. AnimationNumber is left unchanged afterwards.
            g.PageDeleteObject();
            StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageDeleteObject()");
        }

        /// <summary>
        /// Adds genie properties or overwrites the loaded genie properties with new values
        /// for this page object.
        /// </summary>
        /// <param name="props">Dictionary with genie properties.</param>
        /// <remarks>You need to call <see cref="Page.Save"/> to write changes to the database.</remarks>
        public void SetGenieProperties(IDictionary<string, string> props)
        {
            IGraphicsBuilder2 gba = VjcSession.Installed.Gba;

            // Only properties the object already has are visited, so entries in props whose keys
            // are not among them are never written. Example: old {A:1, B:2, C:3} and props {A:1,
            // B:9} leave A untouched, write 9 to B and write an empty value to C, because a
            // missing key leaves newVal null.
            IDictionary<string, string> oldProps = GetGenieProperties();

            // Delete genie properties
            foreach (KeyValuePair<string, string> entry in oldProps)
            {
                string newVal;
                props.TryGetValue(entry.Key, out newVal);

                // Only a changed, non-null value is written here; an equal value causes no write.
                if (newVal != null && newVal != entry.Value)
                {
                    long before = Stopwatch.GetTimestamp();
                    gba.LibraryObjectPutProperty(entry.Key, newVal);
                    StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::LibraryObjectPutProperty(System.String,System.String)");
                }
                // Both a null (missing) and an empty new value reach this branch. An empty value
                // that differs from the old one is therefore written twice, once by each branch.
                if (string.IsNullOrEmpty(newVal))
                {
                    // Delete property if it shouldn't exist.
                    long before = Stopwatch.GetTimestamp();
                    gba.LibraryObjectPutProperty(entry.Key, string.Empty);
                    StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::LibraryObjectPutProperty(System.String,System.String)");
                }
            }
        }

        /// <summary>
        /// Writes every entry of props without reading the existing properties or checking the
        /// current animation number. New keys are written too, and unchanged values are rewritten.
        /// Example: {X:a, Y:null, Z:""} writes a to X and empty values to Y and Z, with Z written
        /// twice.
        /// </summary>
        public void SetSALGenieParameters(IDictionary<string, string> props)
        {
            IGraphicsBuilder2 gba = VjcSession.Installed.Gba;

            // Delete genie properties
            foreach (KeyValuePair<string, string> entry in props)
            {
                if (entry.Value != null)
                {
                    long before = Stopwatch.GetTimestamp();
                    gba.LibraryObjectPutProperty(entry.Key, entry.Value);
                    StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::LibraryObjectPutProperty(System.String,System.String)");
                }

                if (string.IsNullOrEmpty(entry.Value))
                {
                    // Delete property if it shouldn't exist.
                    long before = Stopwatch.GetTimestamp();
                    gba.LibraryObjectPutProperty(entry.Key, string.Empty);
                    StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::LibraryObjectPutProperty(System.String,System.String)");
                }
            }
        }

        /// <summary>
        /// Gets all defined genie properties for this page object.
        /// </summary>
        /// <returns>A dictionary with property value pairs.</returns>
        public IDictionary<string, string> GetGenieProperties()
        {
            // A SortedDictionary returns the keys in the default string comparer's order.
            var ret = new SortedDictionary<string, string>();

            IGraphicsBuilder2 gba = VjcSession.Installed.Gba;
            long before = Stopwatch.GetTimestamp();
            short an = gba.AttributeAN();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeAN()");
            Contract.Assume(an == AnimationNumber);

            string propName = null, propVal = null;
            // The First call starts a walk in the automation object and each Next call continues
            // it. The lambdas overwrite the captured propName and propVal on every step, and
            // IterateWrapper reports whether another pair was produced.
            bool more = GraphicsAutomation.IterateWrapper(gba, g => g.LibraryObjectFirstProperty(out propName, out propVal));
            while (more)
            {
                // Indexer assignment rather than Add means a name reported twice keeps its last
                // value instead of throwing.
                ret[propName] = propVal;
                more = GraphicsAutomation.IterateWrapper(gba, g => g.LibraryObjectNextProperty(out propName, out propVal));
            }

            return ret;
        }

        /// <summary>
        /// Sets the value of user defined data in this object.
        /// </summary>
        /// <param name="name">Property name to set.</param>
        /// <param name="value">Value of property to set.</param>
        /// <remarks>You need to call <see cref="Page.Save"/> to write changes to the database.</remarks>
        public void SetMetadata(string name, string value)
        {
            IGraphicsBuilder2 gba = VjcSession.Installed.Gba;
            long before = Stopwatch.GetTimestamp();
            short an = gba.AttributeAN();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeAN()");
            Contract.Assume(an == AnimationNumber);

            IGraphicsBuilder2 g = VjcSession.Installed.Gba;
            before = Stopwatch.GetTimestamp();
            // Writes to the current object, which is why the animation number is checked above.
            g.PropertiesAddMetadata(name, value);
            StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PropertiesAddMetadata(System.String,System.String)");
        }

        /// <summary>
        /// Gets the value of user defined data stored in this object.
        /// </summary>
        /// <param name="name">Property with value to get.</param>
        /// <returns>The metadata value defined by <param name="name"></param>,
        /// null if there isn't metadata defined with this name.</returns>
        /// <remarks>You can cache the return value until you reload the page object.</remarks>
        public string GetMetadata(string name)
        {
            IGraphicsBuilder2 gba = VjcSession.Installed.Gba;
            long before = Stopwatch.GetTimestamp();
            short an = gba.AttributeAN();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeAN()");
            Contract.Assume(an == AnimationNumber);

            before = Stopwatch.GetTimestamp();
            // The value is read in two steps: the entry is selected by name, then
            // PropertiesMetadataValue is read. That property takes no name, so the value it
            // returns depends on this selection.
            gba.PropertiesSelectMetadataByName(name);
            StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PropertiesSelectMetadataByName(System.String)");
            before = Stopwatch.GetTimestamp();
            string value = gba.PropertiesMetadataValue;
            StopwatchLogger.LogTime(before, "Call:System.String GraphicsBuilder.IGraphicsBuilder2::get_PropertiesMetadataValue()");
            return value;
        }

        /// <summary>
        /// Turns an ArgumentException from GetMetadata into false with a null value; any other
        /// exception still propagates.
        /// </summary>
        public bool TryGetMetadata(string name, out string value)
        {
            try
            {
                value = GetMetadata(name);
                return true;
            }
            catch (ArgumentException)
            {
                value = null;
                return false;
            }
        }

        /// <summary>
        /// typeReference must hold at least three '/'-separated parts, which are passed in order as
        /// the first three arguments to LibraryObjectPlaceEx. A null reference is rejected before
        /// anything on the page changes.
        /// </summary>
        public void ReplaceGenie(string typeReference)
        {
            if (typeReference == null)
            {
                throw new ArgumentNullException("typeReference");
            }

            string typeReferenceWithPipes = typeReference;
            string[] tokens = typeReferenceWithPipes.Split('/');

            string existingTypeRef = GetMetadata("_PSX_GenieRef_");
            // The stored _PSX_GenieRef_ metadata is compared case-insensitively, both as given and
            // with '/' turned into '|'. So "P/L/G" matches a stored "p|l|g" and the method returns
            // without touching the page; a missing value never matches.
            if (typeReferenceWithPipes.Equals(existingTypeRef, StringComparison.OrdinalIgnoreCase)
                || typeReferenceWithPipes.Replace('/', '|').Equals(existingTypeRef, StringComparison.OrdinalIgnoreCase))
            {
                // Noop to prevent leaving a blank gap on page where genie was moved
                return;
            }

            IGraphicsBuilder2 gbaNow = VjcSession.Installed.Gba;

            long before = Stopwatch.GetTimestamp();
            // The position is read before the delete so that the new object is placed at the same
            // spot. These raw attribute values go straight back to placement, without the window
            // conversion that Position applies.
            short x = gbaNow.AttributeX();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeX()");
            before = Stopwatch.GetTimestamp();
            short y = gbaNow.AttributeY();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeY()");
            before = Stopwatch.GetTimestamp();
            // Removes the current object; the animation number check for it already ran inside the
            // GetMetadata call above.
            gbaNow.PageDeleteObject();
            StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageDeleteObject()");

            before = Stopwatch.GetTimestamp();
            gbaNow.LibraryObjectPlaceEx(tokens[0], tokens[1], tokens[2], 1, true, x, y);
            StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::LibraryObjectPlaceEx(System.String,System.String,System.String,System.Int16,System.Boolean,System.Int16,System.Int16)");

            before = Stopwatch.GetTimestamp();
            // The placed object has its own animation number. Storing it keeps the AttributeAN
            // checks in later calls matching.
            AnimationNumber = gbaNow.AttributeAN();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeAN()");
        }

        /// <summary>
        /// Reads the current object's X and Y, then converts them in place through the by-ref
        /// arguments of PageConvertWindowCoordinates before forming the point.
        /// </summary>
        private static Point Position(IGraphicsBuilder2 gba)
        {
            IGraphicsBuilder2 g = gba;

            long before = Stopwatch.GetTimestamp();
            short x = g.AttributeX();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeX()");
            before = Stopwatch.GetTimestamp();
            short y = g.AttributeY();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeY()");
            before = Stopwatch.GetTimestamp();
            g.PageConvertWindowCoordinates(ref x, ref y);
            StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageConvertWindowCoordinates(System.Int16&,System.Int16&)");

            return new Point(x, y);
        }

        /// <summary>
        /// Applies the same conversion as Position to the extent values; Area uses the result as
        /// the rectangle's opposite corner.
        /// </summary>
        private static Point Extent(IGraphicsBuilder2 gba)
        {
            IGraphicsBuilder2 g = gba;

            long before = Stopwatch.GetTimestamp();
            short x = g.AttributeExtentX();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeExtentX()");
            before = Stopwatch.GetTimestamp();
            short y = g.AttributeExtentY();
            StopwatchLogger.LogTime(before, "Call:System.Int16 GraphicsBuilder.IGraphicsBuilder2::AttributeExtentY()");
            before = Stopwatch.GetTimestamp();
            g.PageConvertWindowCoordinates(ref x, ref y);
            StopwatchLogger.LogTime(before, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageConvertWindowCoordinates(System.Int16&,System.Int16&)");

            return new Point(x, y);
        }
    }
}
