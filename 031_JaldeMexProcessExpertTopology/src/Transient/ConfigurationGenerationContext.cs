namespace JaldeMex.ProcessExpert.Topology.Transient
{
   /// <summary>
   /// Configuration Generation Context
   /// </summary>
   public class ConfigurationGenerationContext
   {
   }
}
