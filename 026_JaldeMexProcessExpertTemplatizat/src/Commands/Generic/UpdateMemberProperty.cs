/*
 * Serializable command that updates a property of a Member within an Element. It searches the
 * aggregate by reflection for an Update<ElementType><MemberType><Property> method and invokes it
 * with the element, member and value.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System;
   using System.Globalization;
   using System.Reflection;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class UpdateMemberProperty : Command
   {
      [DataMember]
      public Element Element { get; set; }

      [DataMember]
      public Member Member { get; set; }

      [DataMember]
      public string Property { get; set; }

      [DataMember]
      public object Value { get; set; }

      public override void Handle()
      {
         var type = this.Element.GetType();
         // Element types stop before object, while member types run through object. For element
         // Foo, member Bar and property Name, UpdateFooBarName is tried first, then Bar's base
         // types up to UpdateFooObjectName, then Foo's base type.
         while (type != null && type != typeof(object))
         {
            var memberType = this.Member.GetType();
            while (memberType != null)
            {
               var updateMethod = this.Aggregate.GetType().GetMethod(
                  string.Format(CultureInfo.InvariantCulture, "Update{0}{1}{2}", type.Name, memberType.Name, this.Property),
                  BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
               if (updateMethod != null)
               {
                  try
                  {
                     updateMethod.Invoke(this.Aggregate, new[] { this.Element, this.Member, this.Value });
                  }
                  catch (TargetInvocationException exception)
                  {
                     throw exception.InnerException;
                  }

                  return;
               }

               memberType = memberType.BaseType;
            }

            type = type.BaseType;
         }

         // Reached only when no candidate method exists.
         throw new MissingMethodException();
      }
   }
}
