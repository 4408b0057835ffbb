/*
 * An abstract Member that owns an ordered list of child Members, which it creates, inserts,
 * deletes and persists. Each member created through CreateMember or InsertMember gets its Complex
 * set to this object, and Read restores that back-link on the members it loads. Owner, Rebind and
 * Delete walk the list, so a change made on the container reaches each child. The base step runs
 * first for Owner and Rebind and last for Delete. Assigning Members wraps the given list in a new
 * References<Member> and does not store the list itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;
using ICollectable = JaldeMex.ProcessExpert.Systems.ICollectable;

namespace JaldeMex.ProcessExpert.Templatization
   {
   [Data.Attribute.Persistible(Global = true), System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Templatization")]
   public abstract class Complex : Member, ICollectable
      {
      [Data.Attribute.Persistent, System.Runtime.Serialization.DataMemberAttribute(Name = "Members")]
      private References<Member> members;

      [Data.Attribute.Persistent]
      private bool isExpanded;

      [Data.Attribute.Persistent]
      public IList<Member> Members
         {
         get { return members; }
         internal set
            {
            if (members != value)
               {
               IList<Member> _EValue = members;
               // The field holds this wrapper, not the list passed in, so the Members getter
               // returns the wrapper.
               members = new References<Member>(value, this, "Members", false);

               OnModified("Members", value, _EValue);
               }
            }
         }

      [Data.Attribute.Persistent, System.Runtime.Serialization.DataMember]
      public bool IsExpanded
         {
         get { return isExpanded; }
         internal set
            {
            if (isExpanded != value)
               {
               var _EValue = isExpanded;
               isExpanded = value;

               OnModified("IsExpanded", value, _EValue);
               }
            }
         }

      public override Element Owner
         {
         internal set
            {
            base.Owner = value;

            // If Members is null it is first set to an empty list, so the loop never runs on null;
            // each child then gets the same owner.
            foreach (Member _EMember in Members ?? (Members = new List<Member>()))
               {
               _EMember.Owner = value;
               }
            }
         }

      protected internal Complex()
         {
         Members = new List<Member>();
         }

      public override void Delete()
         {
         // Children are deleted before the container's own base deletion; unlike DeleteMember,
         // this does not remove them from the list.
         Members.ForEach(_EMember => _EMember.Delete());
         base.Delete();
         }

      public T CreateMember<T>() where T : Member { return InsertMember<T>(null, true); }
      public T CreateMember<T>(string identifier) where T : Member
         {
         T _EMember = CreateMember<T>();

         _EMember.Identifier = identifier;

         return _EMember;
         }
      public T CreateMember<T>(Func<T> creator) where T : Member
         {
         T _EMember = creator();
         _EMember.Complex = this;

         Members.Add(_EMember);

         return _EMember;
         }

      public T InsertMemberBefore<T>(string identifier, Member reference) where T : Member
         {
         T _EMember = InsertMember<T>(reference, false);

         _EMember.Identifier = identifier;

         return _EMember;
         }
      public T InsertMember<T>(Member reference, bool isAfter) where T : Member
         {
         // The true argument lets Activator use a non-public parameterless constructor, and
         // Complex is set before the member is placed in the list.
         T _EMember = (T)Activator.CreateInstance(typeof(T), true);
         _EMember.Complex = this;

         if (isAfter) Helper.InsertAfter<Member>(Members, reference, _EMember);
         else Helper.InsertBefore<Member>(Members, reference, _EMember);

         return _EMember;
         }

      public void DeleteMember(Member member)
         {
         Members.Remove(member); member.Delete();
         }

      public IEnumerable<T> Collect<T>()
         {
         return Helper.Collect<T>(Members);
         }

      internal override void Rebind(object target)
         {
         base.Rebind(target);

         foreach (Member _EMember in Members)
            {
            _EMember.Rebind(target);
            }
         }

      public override void Write(IWriter writer)
         {
         base.Write(writer);

         writer.Write("Members", Members);
         // The key is Expanded, not IsExpanded, and Read uses the same key.
         writer.Write("Expanded", IsExpanded);
         }

      public override void Read(IReader reader)
         {
         base.Read(reader);

         Members = Helper.Fix(reader.ReadCollection<Member>("Members"),
            _EMember => _EMember.Complex = this);
         IsExpanded = reader.Read<bool>("Expanded");
         }
      }
   }
