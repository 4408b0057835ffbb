namespace JaldeMex.ProcessExpert.Dashboard.Persistence
{
   /// <summary>
   /// This enum is used as an identifier to refer to system server persistent variables.
   /// </summary>    
   public enum PersistenceType
   {
      /// <summary>
      /// Save the general user preferences.
      /// </summary>
      UserPreferences,
   }
}
