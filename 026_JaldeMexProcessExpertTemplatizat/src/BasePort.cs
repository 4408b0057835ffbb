/*
 * Base for templatized ports. It stores two rule settings, Always and LeftRight, and subclasses
 * supply the role, cardinality, interface and originating Port. Setters call OnModified only when
 * the value differs. Write and Read handle both rules under entries with the same names, after the
 * base block's own data.
 */
namespace JaldeMex.ProcessExpert.Templatization {

   using System.Runtime.Serialization;

   using JaldeMex.ProcessExpert.Core.Enums;
   using JaldeMex.ProcessExpert.Data.Attribute;
   using JaldeMex.ProcessExpert.Data.Externalization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   [Persistible(Global = true)]
   public abstract class BasePort : Block, IPort {

      [Persistent]
      private RuleType always;

      [Persistent]
      private RuleType leftRight;

      [DataMember]
      public abstract RoleType Role { get; internal set; }

      [DataMember]
      public abstract Cardinality Cardinality { get; internal set; }

      [DataMember]
      public abstract Interface Interface { get; internal set; }

      [DataMember]
      [Persistent]
      public RuleType Always {
         get { return this.always; }
         internal set {
            if (this.always != value) {
               var before = this.always;
               this.always = value;
               this.OnModified("Always", value, before);
            }
         }
      }

      [DataMember]
      [Persistent]
      public RuleType LeftRight {
         get { return this.leftRight; }
         internal set {
            if (this.leftRight != value) {
               var before = this.leftRight;
               this.leftRight = value;
               this.OnModified("LeftRight", value, before);
            }
         }
      }

      public abstract Port Origin { get; }

      protected internal BasePort() { }

      /// <summary>
      /// Makes a new ExposedPort that targets this port; each call returns a separate wrapper.
      /// </summary>
      public ExposedPort ToExposed() {
         return new ExposedPort { Target = this };
      }

      public override void Write(IWriter writer) {
         base.Write(writer);
         writer.Write("Always", this.Always);
         writer.Write("LeftRight", this.LeftRight);
      }

      /// <summary>
      /// Reads the entries in the same order and under the same names that Write uses, after the
      /// base block's entries.
      /// </summary>
      public override void Read(IReader reader) {
         base.Read(reader);
         this.Always = reader.Read<RuleType>("Always");
         this.LeftRight = reader.Read<RuleType>("LeftRight");
      }
   }
}
