/*
 * Exposes a selection as a Boolean, in-and-out member of a block, optionally linked to a
 * DeferredSelection in Target. Unlike ExposedParameter, it tolerates a missing target: its
 * identifier falls back to a fixed name, Origin falls back to itself, and Rebind leaves Target
 * null when nothing matches. Persistence stores only the target's identifier, which Rebind
 * resolves after Read.
 */
namespace JaldeMex.ProcessExpert.Templatization
{
   using System.Diagnostics.CodeAnalysis;
   using System.Linq;

   using global::System.Runtime.Serialization;

   using Data.Attribute;
   using Data.Externalization;

   using FoundationUtils;

   using Core.ObjectContracts;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   [Persistible(Global = true)]
   public sealed class Selection : Member, ISelection, IExposed<DeferredSelection>
   {
      /// <summary>
      /// Uses the target's Alias when a target exists and the alias is not blank, and the fixed
      /// name $Selection otherwise.
      /// </summary>
      public override string Identifier
      {
         get
         {
            return this.Target != null && !string.IsNullOrWhiteSpace(this.Target.Alias) ? this.Target.Alias : "$Selection";
         }
      }

      /// <summary>
      /// Direction and Type are constants; assigned values go to Helper.Drain and are not kept.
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
      
      [DataMember]
      public Core.Enums.CanonicalType Type
      {
         get
         {
            return Core.Enums.CanonicalType.Boolean;
         }

         internal set
         {
            Helper.Drain(value);
         }
      }

      [Persistent]
      public DeferredSelection Target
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
      /// Follows the target's Origin; without a target, the selection is its own origin.
      /// </summary>
      public Selection Origin
      {
         get
         {
            return this.Target == null ? this : this.Target.Origin;
         }
      }

      [Persistent]
      [DataMember(Name = "Target")]
      private Data.Reference<DeferredSelection> targetReference;

      internal Selection()
      {    
      }

      internal string TargetIdentifier { get; set; }

      /// <summary>
      /// Uses FirstOrDefault, so an unmatched TargetIdentifier leaves Target null rather than
      /// throwing. The target argument must still be a Template.
      /// </summary>
      internal override void Rebind(object target)
      {
         this.Target = ((Template)target).Elements.OfType<DeferredSelection>().FirstOrDefault(m => m.Identifier == this.TargetIdentifier);
      }

      public override void Write(IWriter writer)
      {
         base.Write(writer);

         // Writes null when no target is set, and Read then stores that null in TargetIdentifier.
         writer.Write("Target", this.Target != null ? this.Target.Identifier : null);
      }

      public override void Read(IReader reader)
      {
         base.Read(reader);

         this.TargetIdentifier = reader.Read<string>("Target");
      }
   }
}
