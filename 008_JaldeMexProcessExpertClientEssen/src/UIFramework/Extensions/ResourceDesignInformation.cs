using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
   /// <summary>
   /// Pairs a resource name with the type it is designed for.
   /// </summary>
   public class ResourceDesignInformation
   {
      public ResourceDesignInformation()
      {
      }

      public ResourceDesignInformation(string name, Type typeDesigned)
      {
         this.Name = name;
         this.TypeDesigned = typeDesigned;
      }

      public string Name { get; set; }

      public Type TypeDesigned { get; set; }
   }
}
