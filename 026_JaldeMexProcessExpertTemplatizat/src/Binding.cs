/*
 * Holds a persisted link between two IBindable objects, a source and a destination, together with
 * a BindingType. Source and Destination are stored as Reference<IBindable> wrappers. Their
 * internal setters and the BindingType setter report each real change through OnModified, passing
 * the property name, the new value and the old value. Swap and Read assign through those same
 * setters, so they raise the same notifications. Write and Read store the base Entity data first
 * and then use the keys Source, Destination and BindingType.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization
   {
   [Data.Attribute.Persistible(Global = true), System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   public class Binding : Entity
      {
      [Data.Attribute.Persistent, System.Runtime.Serialization.DataMemberAttribute(Name = "Source")]
      private Reference<IBindable> sourceReference;

      [Data.Attribute.Persistent, System.Runtime.Serialization.DataMemberAttribute(Name = "Destination")]
      private Reference<IBindable> destinationReference;

      [Data.Attribute.Persistent]
      private BindingType bindingType;

      [Data.Attribute.Persistent]
      public IBindable Source
         {
         get { return sourceReference?.Value; }
         internal set
            {
            // IBindable is an interface, so != compares references here; assigning the object
            // already held does nothing and raises no notification.
            if (sourceReference?.Value != value)
               {
               IBindable _EValue = sourceReference?.Value;
               // A null value clears the wrapper instead of wrapping null, and the getter's ?.
               // then returns null.
               sourceReference = value == null ? null : new Reference<IBindable>(value);

               OnModified("Source", value, _EValue);
               }
            }
         }

      [Data.Attribute.Persistent]
      public IBindable Destination
         {
         get { return destinationReference?.Value; }
         internal set
            {
            if (destinationReference?.Value != value)
               {
               IBindable _EValue = destinationReference?.Value;
               destinationReference = value == null ? null : new Reference<IBindable>(value);

               OnModified("Destination", value, _EValue);
               }
            }
         }

      [Data.Attribute.Persistent]
      [System.Runtime.Serialization.DataMember]
      public BindingType BindingType
         {
         get { return bindingType; }
         internal set
            {
            if (bindingType != value)
               {
               var _EValue = bindingType;
               bindingType = value;

               OnModified("BindingType", value, _EValue);
               }
            }
         }

      internal Binding() { }

      public virtual void Delete()
         {
         Evict();
         }

      public void Swap()
         {
         // Each assignment runs its setter, so a swap raises two OnModified calls; Source is set
         // first, while Destination still holds its old value.
         IBindable _EValue = Source;
         Source = Destination;
         Destination = _EValue;
         }

      public bool Match(IBindable bindable) { return Source == bindable || Destination == bindable; }
      public bool Match(IBindable bindable, bool source) { return source ? Source == bindable : Destination == bindable; }

      public override void Write(IWriter writer)
         {
         base.Write(writer);

         writer.Write("Source", Source);
         writer.Write("Destination", Destination);
         writer.Write("BindingType", BindingType);
         }

      public override void Read(IReader reader)
         {
         base.Read(reader);

         Source = reader.Read<IBindable>("Source");
         Destination = reader.Read<IBindable>("Destination");
         BindingType = reader.Read<BindingType>("BindingType");
         }
      }
   }
