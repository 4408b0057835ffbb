namespace JaldeMex.ProcessExpert.Templatization {

   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;
   using System.Linq;
   using System.Runtime.Serialization;

   using JaldeMex.ProcessExpert.Data;
   using JaldeMex.ProcessExpert.Data.Attribute;
   using JaldeMex.ProcessExpert.Data.Externalization;

   /// <summary>
   /// Named attribute holding a list of string values; every setter change is reported through
   /// OnModified with the new and previous value.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Attribute.")]
   [Persistible(Global = true)]
   public sealed class Attribute : Entity, IAttribute {

      [Persistent]
      string identifier;

      [Persistent]
      IList<string> values;

      [DataMember]
      [Persistent]
      public string Identifier {
         get { return this.identifier; }
         internal set {
            if (this.identifier != value) {
               var before = this.identifier;
               this.identifier = value;
               this.OnModified("Identifier", value, before);
            }
         }
      }

      [DataMember]
      [Persistent]
      public IList<string> Values {
         get { return this.values; }
         internal set {
            // Compares by reference, so replacing the list with an equal copy still counts as a
            // modification, while editing the existing list in place does not.
            if (!ReferenceEquals(this.values, value)) {
               var before = this.values;
               this.values = value;
               this.OnModified("Values", value, before);
            }
         }
      }

      internal Attribute() {
         // Starts with an empty list so Write can join the values without a null check.
         this.Values = new List<string>();
      }

      public void Delete() {
         this.Evict();
      }

      public override void Write(IWriter writer) {
         base.Write(writer);
         writer.Write("Identifier", this.Identifier);
         // Values are stored as one string joined with ';', so a value that itself contains ';'
         // will not round-trip intact.
         writer.Write("Values", string.Join(";", this.Values));
      }

      public override void Read(IReader reader) {
         base.Read(reader);
         this.Identifier = reader.Read<string>("Identifier");
         // Splits on ';' as Write joins and drops empty entries, so each value reads back as it was
         // written, commas and spaces included. A missing entry gives an empty list.
         this.Values = reader.Read<string>("Values", string.Empty).Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
      }
   }
}
