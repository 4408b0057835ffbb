/*
 * Holds a persisted uint count in which uint.MaxValue, exposed as N, is shown as the text n.
 * ToString and Parse convert between that text form and the number, and Write and Read store it
 * under the key Value. Equality and hashing depend only on Value.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
   {
   [Embeddable, System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   public struct Cardinality : IParsable
      {
      /// <summary>
      /// ToString prints n for this value and Parse maps n back to it, so a count of exactly
      /// uint.MaxValue cannot be told apart from n.
      /// </summary>
      public const uint N = uint.MaxValue;

      [Persistent]
      private uint value;

      [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "OK, used in other places")]
      [Persistent, System.Runtime.Serialization.DataMember]
      public uint Value
         {
         get { return this.value; }
         private set
            {
            if (this.value != value)
               {
               this.value = value;
               }
            }
         }

      public Cardinality(uint value)
         : this()
         {
         Value = value;
         }

      public static bool operator ==(Cardinality a, Cardinality b) { return a.Equals(b); }
      public static bool operator !=(Cardinality a, Cardinality b) { return !a.Equals(b); }

      public bool Equals(Cardinality other)
         {
         return Value == other.Value;
         }

      public override bool Equals(object obj)
         {
         if (obj == null)
            {
            return false;
            }

         return obj is Cardinality && Equals((Cardinality)obj);
         }

      public override int GetHashCode()
         {
         unchecked
            {
            // The uint is reinterpreted as int with no overflow check; for Value 1 the hash is (1
            // * 397) ^ 1 = 396.
            int _EHashCode = (int)Value;
            return (_EHashCode * 397) ^ (int)Value;
            }
         }

      public override string ToString()
         {
         return Value == N ? "n" : Data.Externalization.Value.Format(Value);
         }

      public void Parse(string input)
         {
         // Any input other than n goes to Value.Parse<uint>, and its failures are not caught here.
         Value = Helper.Comparer.Equals(input, "n") ? N : Data.Externalization.Value.Parse<uint>(input);
         }

      public void Write(IWriter writer)
         {
         writer.Write("Value", Value);
         }

      public void Read(IReader reader)
         {
         Value = reader.Read<uint>("Value");
         }
      }
   }
