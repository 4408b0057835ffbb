namespace JaldeMex.ProcessExpert.Executable
{
   #region Using directives

   using System.Runtime.Serialization;
   using JaldeMex.ProcessExpert.Data.Attribute;

   #endregion

   /// <summary>
   /// The base executable for a control system.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
   [Persistible]
   public abstract class ControlExecutable : Executable
   {
   }
}
