/*
 * Exposes a template parameter as a member of a block by forwarding nearly every property to the
 * BaseParameter held in Target. Its internal setters pass values to Helper.Drain without storing
 * them, and every getter except Direction reads from Target, so the exposed view reflects the
 * target. Persistence keeps only the target's identifier: Read stores it in TargetIdentifier, and
 * Rebind later resolves it against a Template's elements.
 */
namespace JaldeMex.ProcessExpert.Templatization
{
   using System.Linq;

   using Data.Attribute;
   using Data.Externalization;

   using FoundationUtils;

   using global::System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   [Persistible(Global = true)]
   public sealed class ExposedParameter : Member, IExposed<BaseParameter>, IBindable
   {
      /// <summary>
      /// For a DeferredParameter, a non-blank Alias wins; otherwise the identifier of that
      /// parameter's own Target is used. Any other parameter shows its own identifier.
      /// </summary>
      public override string Identifier
      {
         get
         {
            var parameter = this.Target as DeferredParameter;
            if (parameter != null)
            {
               return string.IsNullOrWhiteSpace(parameter.Alias) ? parameter.Target.Identifier : parameter.Alias;
            }

            return this.Target.Identifier;
         }
      }

      /// <summary>
      /// Always InOut; any assigned value is discarded.
      /// </summary>
      [DataMember]
      public Core.Enums.DirectionType Direction
      {
         get
         {
            return Core.Enums.DirectionType.InOut;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      /// <summary>
      /// This and the following data members read straight from Target and discard assigned values.
      /// Serializing them therefore records the target's current values.
      /// </summary>
      [DataMember]
      public Core.Enums.CanonicalType Type
      {
         get
         {
            return this.Target.Type;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      [DataMember]
      public string Description
      {
         get
         {
            return this.Target.Description;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      [DataMember]
      public string DefaultValue
      {
         get
         {
            return this.Target.DefaultValue;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      [DataMember]
      public System.Collections.Generic.IList<Core.Enumeration> Enumerations
      {
         get
         {
            return this.Target.Enumerations;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      [DataMember]
      public string Format
      {
         get
         {
            return this.Target.Format;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      [DataMember]
      public string Validation
      {
         get
         {
            return this.Target.Validation;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      [DataMember]
      public bool IsLocked
      {
         get
         {
            return this.Target.IsLocked;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      [DataMember]
      public bool IsImplicit
      {
         get
         {
            return this.Target.IsImplicit;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      [DataMember]
      public bool IsDeferred
      {
         get
         {
            return this.Target.IsDeferred;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      /// <summary>
      /// Raises OnModified with the new and old target only when the stored reference compares
      /// unequal to the new value.
      /// </summary>
      [Persistent]
      public BaseParameter Target
      {
         get
         {
            return this.targetReference;
         }

         internal set
         {
            if (!this.targetReference.Equals(value))
            {
               var target = this.targetReference;

               this.targetReference = value;

               this.OnModified("Target", value, target, true);
            }
         }
      }

      /// <summary>
      /// Delegates to the target, so this returns the target's origin, not this exposed member.
      /// </summary>
      public Parameter Origin
      {
         get
         {
            return this.Target.Origin;
         }
      }

      [DataMember(Name = "Target")]
      [Persistent]
      private Data.Reference<BaseParameter> targetReference;

      internal ExposedParameter()
      {    
      }

      /// <summary>
      /// Holds the identifier read by Read until Rebind resolves it. Write does not use it and
      /// writes Target.Identifier instead.
      /// </summary>
      internal string TargetIdentifier { get; set; }

      /// <summary>
      /// Requires target to be a Template and uses First, so a missing parameter with that
      /// identifier throws InvalidOperationException. Unlike Block.Rebind, it does not call
      /// base.Rebind.
      /// </summary>
      internal override void Rebind(object target)
      {
         this.Target = ((Template)target).Elements.OfType<BaseParameter>().First(m => m.Identifier == this.TargetIdentifier);
      }

      public override void Write(IWriter writer)
      {
         base.Write(writer);

         // Stores the target by identifier only, so Read alone fills just TargetIdentifier and
         // Target stays unresolved until Rebind runs.
         writer.Write("Target", this.Target.Identifier);
      }

      public override void Read(IReader reader)
      {
         base.Read(reader);

         this.TargetIdentifier = reader.Read<string>("Target");
      }
   }
}
