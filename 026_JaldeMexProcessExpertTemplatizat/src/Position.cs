/*
 * Represents a two-dimensional coordinate that can instead be flagged Auto, with NaN coordinates
 * serving as a no-value starting point. Arithmetic, equality and hashing work on X, Y and Auto,
 * and GetLeftTopCorner reduces a set of positions to per-axis minima. Positions convert to and
 * from a comma-separated invariant-culture string through ToString and Parse, and to keyed storage
 * through Write and Read.
 */
namespace JaldeMex.ProcessExpert.Templatization
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;
   using System.Globalization;
   using System.Linq;
   using FoundationUtils;

   using global::System.Runtime.Serialization;

   using Data.Attribute;
   using Data.Externalization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   [Embeddable]
   public struct Position : IParsable
   {
      /// <summary>
      /// Both coordinates are NaN and Auto is false. GetLeftTopCorner returns it unchanged when no
      /// position takes part.
      /// </summary>
      public static readonly Position NaN = new Position(double.NaN, double.NaN);
      
      [Persistent]
      private double x;

      [Persistent]
      private double y;

      [Persistent]
      private bool auto;

      [Persistent]
      [SuppressMessage(
         "Microsoft.Performance",
         "CA1804:RemoveUnusedLocals",
         Justification = "OK, used in other places")]
      [DataMember]
      public double X
      {
         get
         {
            return this.x;
         }

         set
         {
            if (!this.x.Equals(value))
            {
               this.x = value;
            }
         }
      }

      [SuppressMessage(
         "Microsoft.Performance",
         "CA1804:RemoveUnusedLocals",
         Justification = "OK, used in other places")]
      [DataMember]
      [Persistent]
      public double Y
      {
         get
         {
            return this.y;
         }

         set
         {
            if (!this.y.Equals(value))
            {
               this.y = value;
            }
         }
      }

      [Persistent]
      [DataMember]
      [SuppressMessage(
         "Microsoft.Performance",
         "CA1804:RemoveUnusedLocals",
         Justification = "OK, used in other places")]
      public bool Auto
      {
         get
         {
            return this.auto;
         }

         set
         {
            if (this.auto != value)
            {
               this.auto = value;
            }
         }
      }

      public Position(double x, double y)
         : this()
      {
         this.X = x;
         this.Y = y;
         this.Auto = false;
      }

      /// <summary>
      /// Auto positions keep 0,0 as coordinates, which ToString never shows.
      /// </summary>
      public Position(bool auto)
         : this()
      {
         this.X = 0.0f;
         this.Y = 0.0f;
         this.Auto = auto;
      }

      public static bool operator ==(Position a, Position b)
      {
         return a.Equals(b);
      }

      public static bool operator !=(Position a, Position b)
      {
         return !a.Equals(b);
      }

      /// <summary>
      /// An Auto left operand is returned unchanged and b is ignored; otherwise the sum is a new
      /// non-Auto position, so (10,20) + (5,-3) gives (15,17). Only a is checked, so a non-Auto a
      /// plus an Auto b adds b's stored coordinates.
      /// </summary>
      public static Position operator +(Position a, Position b)
      {
         return a.Auto ? a : new Position(a.X + b.X, a.Y + b.Y);
      }

      public static Position Add(Position a, Position b)
      {
         return a + b;
      }

      /// <summary>
      /// Unlike +, subtraction ignores Auto on both sides and always yields a non-Auto position.
      /// </summary>
      public static Position operator -(Position a, Position b)
      {
         return new Position(a.X - b.X, a.Y - b.Y);
      }

      public static Position Subtract(Position a, Position b)
      {
         return a - b;
      }

      /// <summary>
      /// Skips Auto positions and keeps the per-axis minimum, with NaN meaning no value yet.
      /// Positions (3,8) and (5,2) give (3,2), and an empty or all-Auto collection gives
      /// Position.NaN.
      /// </summary>
      public static Position GetLeftTopCorner(IEnumerable<Position> collection)
      {
         var result = Position.NaN;
         foreach (var item in collection.Where(p => !p.Auto))
         {
            result.X = double.IsNaN(result.X) ? item.X : Math.Min(result.X, item.X);
            result.Y = double.IsNaN(result.Y) ? item.Y : Math.Min(result.Y, item.Y);
         }

         return result;
      }

      /// <summary>
      /// Compares through double.Equals, for which NaN equals NaN, so Position.NaN == Position.NaN
      /// is true even though double.NaN == double.NaN is false.
      /// </summary>
      public bool Equals(Position other)
      {
         return this.X.Equals(other.X) && this.Y.Equals(other.Y) && this.Auto.Equals(other.Auto);
      }

      public override bool Equals(object obj)
      {
         if (obj == null)
         {
            return false;
         }

         return obj is Position && this.Equals((Position)obj);
      }

      public bool IsNaN()
      {
         return double.IsNaN(this.X) || double.IsNaN(this.Y);
      }

      /// <summary>
      /// True when both coordinates lie within 1e-6 of zero. Auto is not considered, and NaN
      /// coordinates never count as empty.
      /// </summary>
      public bool IsEmpty()
      {
         return (Math.Abs(this.X) < 1e-6) && (Math.Abs(this.Y) < 1e-6);
      }

      /// <summary>
      /// Mixes the same three fields that Equals compares, using the multiplier 397, so equal
      /// positions hash alike.
      /// </summary>
      public override int GetHashCode()
      {
         return ((this.X.GetHashCode() * 397) ^ this.Y.GetHashCode()) * 397 ^ this.Auto.GetHashCode();
      }

      /// <summary>
      /// Auto positions format as an empty string, which Parse reads back as Auto. Other positions
      /// use invariant culture, so the comma always separates X from Y rather than acting as a
      /// decimal mark.
      /// </summary>
      public override string ToString()
      {
         return this.Auto ? string.Empty : string.Format(CultureInfo.InvariantCulture, "{0},{1}", this.X, this.Y);
      }

      /// <summary>
      /// Mutates this struct, so it must be called on a variable, not on a copy. Null or empty
      /// input sets Auto and leaves X and Y as they were. Otherwise the text is split at commas,
      /// the first two parts become X and Y, and Auto is left unchanged; input without a comma
      /// throws IndexOutOfRangeException.
      /// </summary>
      public void Parse(string input)
      {
         if (!string.IsNullOrEmpty(input))
         {
            var pair = input.Split(',');
            this.X = Value.Parse<double>(pair[0]);
            this.Y = Value.Parse<double>(pair[1]);
         }
         else
         {
            this.Auto = true;
         }
      }

      /// <summary>
      /// The keys X, Y and Auto must match those read back in Read.
      /// </summary>
      public void Write(IWriter writer)
      {
         writer.Write("X", this.X);
         writer.Write("Y", this.Y);
         writer.Write("Auto", this.Auto);
      }

      public void Read(IReader reader)
      {
         this.X = reader.Read<double>("X");
         this.Y = reader.Read<double>("Y");
         this.Auto = reader.Read<bool>("Auto");
      }
   }
}
