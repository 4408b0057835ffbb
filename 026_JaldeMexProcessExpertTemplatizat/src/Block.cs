/*
 * Serves as the abstract base for elements that own an ordered list of Member objects and three
 * persisted filter flags. Every creation and insertion helper ends in one of the private
 * InsertMember overloads. These build or receive the member, set its Owner to this block and place
 * it next to a reference member in Members. The pin helpers then add Direction, Type and
 * Description. Members can also be created inside a Compartment that is found or made by
 * identifier, and they still get this block as Owner. Write and Read persist the members and flags
 * under fixed keys. Rebind afterwards lets each member resolve its references against a target.
 */
namespace JaldeMex.ProcessExpert.Templatization
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;
   using System.Linq;

   using global::System.Runtime.Serialization;

   using Data;
   using Data.Attribute;
   using Data.Externalization;

   using FoundationUtils;

   using Core.ObjectContracts;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   [Persistible(Global = true)]
   public abstract class Block : Element, IBlock
   {
      /// <summary>
      /// Backing list for Members. The setter below wraps every assigned list in a new
      /// References&lt;Member&gt; tied to this block under the name Members, so this field holds
      /// that wrapper rather than the caller's list object.
      /// </summary>
      [Persistent]
      [DataMember(Name = "Members")]
      private References<Member> members;

      [Persistent]
      public System.Collections.Generic.IList<Member> Members
      {
         get
         {
            return this.members;
         }

         // A change happens only when a different object is assigned. The old wrapper is kept so
         // OnModified can report both new and previous values. Assigning the object the getter
         // returned does nothing, but any other list, even the one passed in earlier, is wrapped
         // again.
         internal set
         {
            if (!ReferenceEquals(this.members, value))
            {
               var members = this.members;
               this.members = new References<Member>(value, this, "Members", false);
               this.OnModified("Members", value, members, true);
            }
         }
      }
      
      [Persistent]
      private bool isSelectedFiltered;

      /// <summary>
      /// Persisted by Write and Read under the key Filtered, not under its own name. A change
      /// raises OnModified with the new and old value; setting the current value raises nothing.
      /// </summary>
      [DataMember]
      [Persistent]
      public bool IsSelectedFiltered
      {
         get
         {
            return this.isSelectedFiltered;
         }

         set
         {
            if (this.isSelectedFiltered != value)
            {
               var isSelectedFiltered = this.isSelectedFiltered;

               this.isSelectedFiltered = value;

               this.OnModified("IsSelectedFiltered", value, isSelectedFiltered, true);
            }
         }
      }

      /// <summary>
      /// Follows the same change pattern as IsSelectedFiltered and is persisted under the key
      /// UnboundFiltered. Its backing field is declared further down.
      /// </summary>
      [Persistent]
      [DataMember]
      public bool IsUnboundFiltered
      {
         get
         {
            return this.isUnboundFiltered;
         }

         set
         {
            if (this.isUnboundFiltered != value)
            {
               var isUnboundFiltered = this.isUnboundFiltered;

               this.isUnboundFiltered = value;

               this.OnModified("IsUnboundFiltered", value, isUnboundFiltered, true);
            }
         }
      }

      /// <summary>
      /// Persisted under the key DeferredFiltered; like the other flags, it raises OnModified only
      /// on a real change.
      /// </summary>
      [Persistent]
      [DataMember]
      public bool IsDeferredFiltered
      {
         get
         {
            return this.isDeferredFiltered;
         }

         set
         {
            if (this.isDeferredFiltered != value)
            {
               var isDeferredFiltered = this.isDeferredFiltered;

               this.isDeferredFiltered = value;

               this.OnModified("IsDeferredFiltered", value, isDeferredFiltered, true);
            }
         }
      }

      [Persistent]
      private bool isUnboundFiltered;

      [Persistent]
      private bool isDeferredFiltered;

      /// <summary>
      /// Goes through the Members setter, so even a new block starts with a References wrapper
      /// rather than a plain List. Because the field is still null at that point, OnModified is
      /// raised once.
      /// </summary>
      protected internal Block()
      {
         this.Members = new List<Member>();
      }

      /// <summary>
      /// Each member is deleted one by one before base.Delete runs for the block itself.
      /// </summary>
      public override void Delete()
      {
         this.Members.ForEach(member => member.Delete());

         base.Delete();
      }

      /// <summary>
      /// Indexes the list directly and casts, so a member of another type throws
      /// InvalidCastException instead of yielding null. Find, by contrast, filters by type.
      /// </summary>
      public T GetMember<T>(int index)
         where T : Member
      {
         return (T)this.Members[index];
      }

      /// <summary>
      /// Considers only members of type T and matches the identifier with an exact, case-sensitive
      /// ordinal comparison. Returns null when nothing matches; with duplicates, the first in list
      /// order wins.
      /// </summary>
      public T Find<T>(string identifier)
         where T : Member
      {
         return this.Members.OfType<T>().FirstOrDefault(m => string.CompareOrdinal(m.Identifier, identifier) == 0);
      }

      /// <summary>
      /// Builds a backslash-separated path from the outermost enclosing complex down to the member,
      /// pushing identifiers while walking up the Complex chain and skipping Compartment levels. A
      /// Stack enumerates the last-pushed item first, so member P inside complex B inside complex A
      /// gives A\B\P. A compartment C between B and P still yields A\B\P.
      /// </summary>
      public static string Path(Member member)
      {
         var path = new Stack<string>();

         path.Push(member.Identifier);

         for (var complex = member.Complex; complex != null; complex = complex.Complex)
         {
            if (!(complex is Compartment))
            {
               path.Push(complex.Identifier);
            }
         }

         return string.Join("\\", path);
      }

      /// <summary>
      /// The three CreateMember overloads pass no reference member and isAfter true to the shared
      /// InsertMember overloads. They differ only in how the member is obtained: a default
      /// instance, a named instance or the caller's factory.
      /// </summary>
      public T CreateMember<T>()
         where T : Member
      {
         return this.InsertMember<T>(null, true);
      }

      public T CreateMember<T>(string identifier)
         where T : Member
      {
         return this.InsertMember<T>(identifier, null, true);
      }

      public T CreateMember<T>(Func<T> creator)
         where T : Member
      {
         return this.InsertMember(creator, null, true);
      }

      /// <summary>
      /// The Before and After overloads differ only in the isAfter flag they hand to InsertMember:
      /// false for before, true for after.
      /// </summary>
      public T InsertMemberBefore<T>(Member reference)
         where T : Member
      {
         return this.InsertMember<T>(reference, false);
      }

      public T InsertMemberBefore<T>(string identifier, Member reference)
         where T : Member
      {
         return this.InsertMember<T>(identifier, reference, false);
      }

      public T InsertMemberBefore<T>(Func<T> creator, Member reference)
         where T : Member
      {
         return this.InsertMember(creator, reference, false);
      }

      public T InsertMemberAfter<T>(Member reference)
         where T : Member
      {
         return this.InsertMember<T>(reference, true);
      }

      public T InsertMemberAfter<T>(string identifier, Member reference)
         where T : Member
      {
         return this.InsertMember<T>(identifier, reference, true);
      }

      public T InsertMemberAfter<T>(Func<T> creator, Member reference)
         where T : Member
      {
         return this.InsertMember(creator, reference, true);
      }

      /// <summary>
      /// Creates T through Activator with nonPublic true, so member types with internal
      /// parameterless constructors, such as ExposedParameter and Selection, can be built here.
      /// Owner is set before the member enters the list.
      /// </summary>
      private T InsertMember<T>(Member reference, bool isAfter)
         where T : Member
      {
         var member = (T)Activator.CreateInstance(typeof(T), true);

         member.Owner = this;
         
         if (isAfter)
         {
            this.Members.InsertAfter(reference, member);
         }
         else
         {
            this.Members.InsertBefore(reference, member);
         }

         return member;
      }

      /// <summary>
      /// The identifier is assigned only after insertion, so during insertion the member still has
      /// its default identifier. A null identifier is passed through as is.
      /// </summary>
      private T InsertMember<T>(string identifier, Member reference, bool isAfter)
         where T : Member
      {
         var member = this.InsertMember<T>(reference, isAfter);

         member.Identifier = identifier;

         return member;
      }

      /// <summary>
      /// Places the member the same way as the Activator overload, but the caller's factory
      /// supplies the instance. Owner is overwritten with this block even if the factory set
      /// another.
      /// </summary>
      private T InsertMember<T>(Func<T> creator, Member reference, bool isAfter)
         where T : Member
      {
         var member = creator();

         member.Owner = this;

         if (isAfter)
         {
            this.Members.InsertAfter(reference, member);
         }
         else
         {
            this.Members.InsertBefore(reference, member);
         }

         return member;
      }

      protected void UpdateMemberIdentifier(Member member, string identifier)
      {
         member.Identifier = identifier;
      }

      /// <summary>
      /// The default allows every deletion, and derived blocks can override it. DeleteMember does
      /// not consult it, so checking it is left to callers.
      /// </summary>
      public virtual bool CanDeleteMember(Member member)
      {
         return true;
      }

      /// <summary>
      /// Removes the member from the list before calling its Delete, so the member is already
      /// detached when its own deletion runs.
      /// </summary>
      public virtual void DeleteMember(Member member)
      {
         this.Members.Remove(member);

         member.Delete();
      }

      /// <summary>
      /// The three Complex overloads let the given complex create the member through its own
      /// CreateMember. They then reassign Owner to this block, so the member reports this block as
      /// its owner rather than the complex.
      /// </summary>
      public T CreateMember<T>(Complex complex)
         where T : Member
      {
         var member = complex.CreateMember<T>();

         member.Owner = this;

         return member;
      }

      public T CreateMember<T>(Complex complex, string identifier)
         where T : Member
      {
         var member = complex.CreateMember<T>(identifier);

         member.Owner = this;

         return member;
      }

      public T CreateMember<T>(Complex complex, Func<T> creator)
         where T : Member
      {
         var member = complex.CreateMember(creator);

         member.Owner = this;

         return member;
      }

      /// <summary>
      /// Pins without a compartment go through InsertPin, which inserts a named member and then
      /// sets Direction and Type; the description overloads set Description last.
      /// </summary>
      public T CreatePin<T>(Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier) where T : Pin
      {
         return this.InsertPin<T>(direction, type, identifier, null, true);
      }

      public T CreatePin<T>(Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier, string description) where T : Pin
      {
         return this.InsertPin<T>(direction, type, identifier, description, null, true);
      }

      /// <summary>
      /// Finds or creates the named compartment and creates the pin inside it with this block as
      /// Owner. Direction and Type are set afterwards, so the pin is already inserted when they
      /// change.
      /// </summary>
      public T CreatePin<T>(string compartment, Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier) where T : Pin
      {
         var complex = this.GetOrCreateCompartment(compartment);

         var pin = this.CreateMember<T>(complex, identifier);

         pin.Direction = direction;
         pin.Type = type;

         return pin;
      }

      public T InsertPinBefore<T>(string compartment, Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier, Member reference) where T : Pin
      {
         var complex = this.GetOrCreateCompartment(compartment);

         // In the complex case the reference is looked up in the compartment, not the block, and
         // Owner is reassigned to this block, as in CreateMember(Complex, …).
         var pin = complex.InsertMemberBefore<T>(identifier, reference);

         pin.Owner = this;

         pin.Direction = direction;
         pin.Type = type;

         return pin;
      }

      public T InsertPinBefore<T>(Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier, Member reference) where T : Pin
      {
         return this.InsertPin<T>(direction, type, identifier, reference, false);
      }

      public T InsertPinBefore<T>(Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier, string description, Member reference) where T : Pin
      {
         return this.InsertPin<T>(direction, type, identifier, description, reference, false);
      }

      public T InsertPinAfter<T>(Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier, Member reference) where T : Pin
      {
         return this.InsertPin<T>(direction, type, identifier, reference, true);
      }

      public T InsertPinAfter<T>(Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier, string description, Member reference) where T : Pin
      {
         return this.InsertPin<T>(direction, type, identifier, description, reference, true);
      }

      /// <summary>
      /// Direction and Type are assigned after insertion and naming rather than through a
      /// constructor, because InsertMember builds T with its parameterless constructor.
      /// </summary>
      private T InsertPin<T>(Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier, Member reference, bool isAfter)
         where T : Pin
      {
         var pin = this.InsertMember<T>(identifier, reference, isAfter);

         pin.Direction = direction;
         pin.Type = type;

         return pin;
      }

      /// <summary>
      /// Adds Description on top of the five-argument InsertPin; the attribute only silences a
      /// parameter-count style rule.
      /// </summary>
      [SuppressMessage(
         "PESRules.PESStyleRules",
         "SE4000:MaxMethodParameters",
         Justification = "Reviewed. Suppression is OK here.")]
      private T InsertPin<T>(Core.Enums.DirectionType direction, Core.Enums.CanonicalType type, string identifier, string description, Member reference, bool isAfter) where T : Pin
      {
         var pin = this.InsertPin<T>(direction, type, identifier, reference, isAfter);

         pin.Description = description;

         return pin;
      }

      protected void UpdatePinDirection(Pin pin, Core.Enums.DirectionType direction)
      {
         pin.Direction = direction;
      }

      protected void UpdatePinType(Pin pin, Core.Enums.CanonicalType type)
      {
         pin.Type = type;
      }

      /// <summary>
      /// Searches only the direct members of this block and matches identifiers with ordinal string
      /// equality. When none match, it creates a compartment with that identifier through
      /// CreateMember&lt;Compartment&gt;.
      /// </summary>
      protected Compartment GetOrCreateCompartment(string identifier)
      {
         return this.Members.OfType<Compartment>().FirstOrDefault(c => c.Identifier == identifier) ?? this.CreateCompartment(identifier);
      }

      protected Compartment CreateCompartment(string identifier)
      {
         return this.CreateMember<Compartment>(identifier);
      }

      /// <summary>
      /// Delegates the search over the members to Helper.Collect, which decides what counts as a
      /// match for T.
      /// </summary>
      public IEnumerable<T> Collect<T>()
      {
         return Helper.Collect<T>(this.Members);
      }

      /// <summary>
      /// Snapshots the collected items into a list, runs action, and returns the snapshot items
      /// that are no longer collected afterwards. Except is deferred, so the after-state is read
      /// only when the result is enumerated, and duplicates in the snapshot appear once.
      /// </summary>
      public IEnumerable<T> CollectDeleted<T>(Action action)
      {
         var before = this.Collect<T>().ToList();

         action();

         return before.Except(this.Collect<T>());
      }

      /// <summary>
      /// Rebinds the block itself first, then each member with the same target. ExposedParameter
      /// and Selection use this pass to turn the identifier they read back into a live Target.
      /// </summary>
      internal override void Rebind(object target)
      {
         base.Rebind(target);

         foreach (var member in this.Members)
         {
            member.Rebind(target);
         }
      }

      /// <summary>
      /// Write and Read must use the same keys; IsSelectedFiltered is stored under Filtered.
      /// </summary>
      public override void Write(IWriter writer)
      {
         base.Write(writer);

         writer.Write("Members", this.Members);
         writer.Write("Filtered", this.IsSelectedFiltered);
         writer.Write("UnboundFiltered", this.IsUnboundFiltered);
         writer.Write("DeferredFiltered", this.IsDeferredFiltered);
      }

      public override void Read(IReader reader)
      {
         base.Read(reader);

         // Members are read first, and the lambda given to Fix assigns this block as each member's
         // Owner. Assigning through the setter wraps the list again.
         this.Members = reader.ReadCollection<Member>("Members").Fix(m => m.Owner = this);
         this.IsSelectedFiltered = reader.Read<bool>("Filtered");
         this.IsUnboundFiltered = reader.Read<bool>("UnboundFiltered");
         this.IsDeferredFiltered = reader.Read<bool>("DeferredFiltered");
      }
   }
}
